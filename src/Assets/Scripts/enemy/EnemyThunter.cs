/*
 * Moves a two-part enemy forward and spins rotateObject, with the thunder object tied to both
 * halves. Every 0.15 s CheckStatus checks both halves: once either one is gone, thunder is
 * removed, and 0.1 s later the surviving half is sent lethal damage and this root is destroyed. A
 * RecieveCheck component on either half cuts speed and spin to 30% of their starting values.
 */
using UnityEngine;

public class EnemyThunter : MonoBehaviour {
	private Transform thisTransform;
	public Transform rotateObject;
	private Quaternion toRotation;
	public GameObject objectFirst;
	public GameObject objectSecond;
	public GameObject thunder;
	
	private int distoryCount;
	
	public GameObject explosion;
	
	public int damage = 100;
	public float speed = 8.0f;
	private float firstSpeed = 1.0f;
	public float rotSpeed = 1.0f;
	private float firstRotSpeed = 1.0f;
	public float colliderStart = 0.5f;
	
	private int hp;
	
	void Awake ()
	{
		thisTransform = transform;
	}
	
	void SetHp(int n)
	{
		hp = n;
		objectFirst.GetComponent<EnemyBase>().hp = hp;
		objectSecond.GetComponent<EnemyBase>().hp = hp;
	}
	
	// Use this for initialization
	void Start () {
		// Speed varies by up to ±30%, so 8 becomes something from 5.6 to 10.4; firstSpeed keeps it
		// as the base for SpeedDown.
		speed += Random.Range(-speed * 0.3f, speed * 0.3f);
		firstSpeed = speed;
		if(Random.Range(0,2) > 0){
			// Random.Range(0,2) returns 0 or 1, so the spin direction is reversed half the time.
			rotSpeed *= -1.0f;
		}
		rotSpeed += Random.Range(-rotSpeed * 0.3f, rotSpeed * 0.3f);
		firstRotSpeed = rotSpeed;
		
		Invoke("CollStart", colliderStart);
		InvokeRepeating("CheckStatus", 0.15f, 0.15f);
	}
	
	void CollStart ()
	{
		objectFirst.GetComponent<SphereCollider>().enabled = true;
		objectSecond.GetComponent<SphereCollider>().enabled = true;
	}
	
	void CheckStatus ()
	{
		if(!objectFirst){
			CancelInvoke("CheckStatus");
			Destroy(thunder);
			Invoke("DestoryRemainder", 0.1f);
		}else if(objectFirst.GetComponent<RecieveCheck>() != null){
			SpeedDown();
		}
		if(!objectSecond){
			CancelInvoke("CheckStatus");
			Destroy(thunder);
			Invoke("DestoryRemainder", 0.1f);
		}else if(objectSecond.GetComponent<RecieveCheck>() != null){
			SpeedDown();
		}
	}
	
	void DestoryRemainder ()
	{
		if(objectSecond){
			objectSecond.SendMessage("ApplyDamage", 999999, SendMessageOptions.DontRequireReceiver);
		}
		if(objectFirst){
			objectFirst.SendMessage("ApplyDamage", 999999, SendMessageOptions.DontRequireReceiver);
		}
		Destroy(gameObject);
	}
	
	void SpeedDown ()
	{
		speed = firstSpeed * 0.3f;
		rotSpeed = firstRotSpeed * 0.3f;
	}
	
	// Update is called once per frame
	void Update () {
		thisTransform.Translate(Vector3.forward * speed * Time.deltaTime);
		rotateObject.Rotate(0, Time.deltaTime * rotSpeed, 0);
	}
	
	void OnTriggerEnter (Collider Coll)
	{
		if (Coll.CompareTag("Player") == true){
			Coll.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);	//ダメージ
			Instantiate(explosion, gameObject.transform.position, gameObject.transform.rotation); //爆発エフェクト
		}
	}
}
