/*
 * A missile that flies straight until LockOnTarget supplies a target. It then turns smoothly
 * toward that target while swaying sideways. It damages whatever it touches, spawns an explosion
 * and destroys itself, or expires after destroyTime.
 */
using UnityEngine;

public class BulletGuidedMissile : MonoBehaviour
{
	private Transform thisTransform, targetObject;
	public int power = 1000;
	public float speed = 100f, rotSpeed = 10f, destroyTime = 2f;
	public GameObject explosion;
	
	private bool fire;
	private Vector3 direction;
	private float distance, _random, _random2;

	void Awake()
	{
		thisTransform = transform;
	}
	
	void Start ()
	{
		_random = Random.Range(-1f,1f);
		_random2 = Random.Range(-1f,1f);
		direction = new Vector3(_random,0,_random2);
		
		Destroy(gameObject,destroyTime);
		// _random becomes the sway amplitude (up to 10 units per second), and _random2 offsets its
		// phase so that missiles fired together do not sway in step.
		_random *= 10f;
	}
	
	void Update ()
	{
		// Once the target is destroyed this comparison turns true, and the missile keeps flying
		// straight along its last heading.
		if(targetObject != null){
			direction = targetObject.position - thisTransform.position;
			thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * rotSpeed);
			thisTransform.Translate (Vector3.forward * Time.deltaTime * speed);
			// Cos((time + phase) * 10) swings the sideways push back and forth about 1.6 times a
			// second.
			thisTransform.Translate (Vector3.left * Mathf.Cos((Time.time + _random2) * 10) * Time.deltaTime * _random);
		}else{
			thisTransform.Translate (Vector3.forward * Time.deltaTime * speed);
		}
	}
	
	void LockOnTarget(Transform tar)
	{
		targetObject = tar;
	}

	void OnTriggerEnter (Collider Coll)
	{
		if(Coll.gameObject.GetComponent<EnemyBase>()){
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(power);
		}else{
			Coll.gameObject.SendMessage("ApplyDamage",power,SendMessageOptions.DontRequireReceiver);
		}
		Instantiate (explosion,thisTransform.position,Quaternion.identity);
		Destroy(gameObject);
	}
}
