/*
 * Flies forward at a randomized speed and re-aims at the player given by SetPlayer, plus a random
 * sideways offset of up to randmRangeX. Re-aiming starts near startTracking seconds and repeats
 * every 0.3 to 0.6 s. Turning only happens while local z is above stopTrackingPosZ, so past that
 * line the enemy flies straight.
 */
using UnityEngine;

public class EnemyTracker : MonoBehaviour {
	private Transform thisTransform;
	private GameObject target;
	private Quaternion toRotation;
	public float startTracking = 1.0f;
	public float stopTrackingPosZ = 6.0f;
	public float colStart = 1.0f;
	public float speed = 8.0f;
	public float rotSpeed = 1.0f;
	private Vector3 direction = new Vector3 (0,0,-1);
	public float randmRangeX = 3.0f;
	
	void Awake ()
	{
		thisTransform = transform;
	}
	
	void SetPlayer (GameObject _obj)
	{
		target = _obj;
	}
	
	// Use this for initialization
	void Start () {
		toRotation = Quaternion.LookRotation(direction);
		
		GetComponent<SphereCollider>().enabled = false;
		
		speed += Random.Range(-speed * 0.3f, speed * 0.3f);
		rotSpeed += Random.Range(-rotSpeed * 0.3f, rotSpeed * 0.3f);
		
		Invoke("CollStart", colStart);
		InvokeRepeating("TrackingPlayer", startTracking + Random.Range(-0.3f, 0.3f), Random.Range(0.3f, 0.6f));
	}
	
	void CollStart ()
	{
		GetComponent<SphereCollider>().enabled = true;
	}
	
	void TrackingPlayer ()
	{
		if (target){
			Vector3 targetRandom = new Vector3 (Random.Range(-randmRangeX, randmRangeX), 0, 0);
			direction = target.transform.localPosition + targetRandom - thisTransform.localPosition;
			toRotation = Quaternion.LookRotation(direction);
		}else{
			// Once the target is gone, re-aiming stops and the last heading is kept.
			CancelInvoke("TrackingPlayer");
		}
	}
	
	void SpeedDown (float _ratio)
	{
		speed *= _ratio;
		rotSpeed *= _ratio;
		// A ratio of 0 halts the enemy, so it is removed after 30 seconds instead.
		if(_ratio == 0){
			Destroy(gameObject, 30);
		}
	}
	// Update is called once per frame
	void Update () 
	{
		if(thisTransform.localPosition.z > stopTrackingPosZ){
			thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, toRotation, Time.deltaTime * rotSpeed);
		}
		thisTransform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
