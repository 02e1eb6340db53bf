/*
 * Runs a spinning boss: it drifts forward until damageStart, then rotates in place and shifts its
 * tint toward explosionColor as its EnemyBase hp drops. From attackStart on, Attack fires from
 * every bulletPos in a loop that reschedules itself.
 */
using UnityEngine;

public class BossA : MonoBehaviour {
	#region ★ initialize
	private Transform thisTransform;
	private Vector3 direction;
	
	public float damageStart = 6;
	public float speed = 2;
	public float rotateSpeed = 5;
	public float attackStart = 9;
	
	private bool damage;
	
	public GameObject bullet;
	public Transform[] bulletPos = new Transform[1];
	public GameObject effectHit;
	
	public GameObject changeColorObject;
	Color firstColor;
	public Color explosionColor = Color.white;
	Renderer rend;
	
	int startHp;
	float ratioColorChange = 1;
	#endregion
	#region ★ awake & start
	void Awake()
	{
		thisTransform = transform;
	}
	void Start () {
		direction = new Vector3(0, 0, 1);
		Invoke("DamageStart", damageStart);
		Invoke("Attack", attackStart);
		// Picks a spin direction at random, then scales its size by 1 to 1.3.
		if(Random.Range(-1f, 1f) > 0f)
		{
			rotateSpeed *= (-1);
		}
		rotateSpeed *= Random.Range(1f, 1.3f);
		effectHit.SetActive(false);
		
		rend = changeColorObject.GetComponent<Renderer>();
		firstColor = rend.material.color;
		
		startHp = gameObject.GetComponent<EnemyBase>().hp;
		InvokeRepeating("CheckHp", 0.1f, 0.1f);
	}
	#endregion
	#region ★ check boss hp
	void CheckHp(){
		int nowHp = gameObject.GetComponent<EnemyBase>().hp;
		// The float cast keeps the ratio fractional; 40 of 100 hp gives 0.4, which Update turns
		// into a colour 40% of the way from explosionColor to firstColor.
		ratioColorChange = (float)nowHp/startHp;
	}
	#endregion
	#region ★ DamageStart
	void DamageStart(){damage = true;}
	#endregion
	#region ★ attack
	void Attack(){
		for(int i=0; i < bulletPos.Length; i++)
		{
			Instantiate(bullet, bulletPos[i].position, bulletPos[i].rotation);
		}
		// Reschedules itself with a random 0.1 to 1.2 second gap, so firing repeats as long as
		// this component runs.
		Invoke("Attack", Random.Range(0.1f, 1.2f));
	}
	#endregion
	#region ★ update
	void Update () {
		if(!damage)
		{
			thisTransform.Translate(direction*speed*Time.deltaTime);
		}
		else{
			thisTransform.Rotate(0,rotateSpeed*Time.deltaTime, 0);
			rend.material.color = Color.Lerp(explosionColor, firstColor, ratioColorChange);
		}
	}
	#endregion
	
	#region ★ effect hit
	/// <summary>
	/// The hit effect shows only once DamageStart has run; the damage amount is not used.
	/// </summary>
	void ApplyDamage(int i){
		if(damage)
		{
			effectHit.SetActive(true);
		}
	}
	#endregion
}
