/*
 * A gem pickup whose child mesh spins at a random rate. With exp set, it bursts in a random
 * horizontal direction at a jittered start speed and slows down, then drifts along local -z at
 * endSpeed. Without exp, it drifts from the start. A Player without a WeaponDefensiveShield
 * collects it through GetItem.
 */
using UnityEngine;

public class ItemGem : MonoBehaviour {

	public int itemType = 5;
	public float startSpeed = 80;
	public float endSpeed = 13;
	private float speed = 10;
	public float destoryTime = 18;
	public GameObject effect;
	private Vector3 direction;
	public bool exp = true;
	private Vector3 rotateValue;
	private GameObject mesh;
	private Transform thisTransform;
	private bool get = false;
	
	void Start () {
		thisTransform = transform;
		if (exp) {
			direction	= new Vector3(Random.Range(-1f,1),0,Random.Range(-1f,1));
		}else{
			ChangeDirection();
		}
		rotateValue = new Vector3(Random.Range(-100f,100f),Random.Range(-100f,100f),Random.Range(-100f,100f));
		// With exp set, speed still holds 10 here, so the default startSpeed of 80 becomes 76 to
		// 84.
		startSpeed += Random.Range(-speed*0.4f,speed*0.4f);
		if (exp) speed = startSpeed;
		mesh = thisTransform.Find("mesh").gameObject;
		Destroy(gameObject, destoryTime);
	}

	void Update () {
		if (exp) {
			// Eases toward zero by deltaTime*10 each frame. Below 3, ChangeDirection clears exp,
			// so this runs only during the burst.
			speed = Mathf.Lerp(speed, 0, Time.deltaTime*10);
			if(speed < 3) ChangeDirection();
		}
		thisTransform.Translate(direction*speed*Time.deltaTime);
		mesh.transform.Rotate(rotateValue*Time.deltaTime*3);
	}

	void ChangeDirection()
	{
		direction = new Vector3(0,0,-1);
		speed = endSpeed;
		exp = false;
	}

	void OnTriggerEnter(Collider Coll)
	{
		if(get == false && Coll.CompareTag("Player") && Coll.gameObject.GetComponent<WeaponDefensiveShield>() == false)
		{
			get = true;
			Coll.gameObject.SendMessage("GetItem",itemType);
			Instantiate(effect, Coll.transform.position, Quaternion.identity);
			Destroy(gameObject);
		}
	}
}
