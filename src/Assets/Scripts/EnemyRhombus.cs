/*
 * Steers one launched enemy toward the player. It stays still until AttackStart, which turns on
 * its collider and starts re-aiming at the player every 0.3 to 0.6 seconds. Update turns toward
 * the latest aim only while local z is above stopTrackingPosZ, then flies straight on its current
 * heading. SpeedDown scales both speeds, and a ratio of 0 also destroys the object after 30
 * seconds.
 */
using UnityEngine;

public class EnemyRhombus : MonoBehaviour {

	public float startTracking = 1f;
	public float stopTrackingPosZ = 6f;
	public float speed = 8f;
	public float rotSpeed = 1.0f;
	private Transform thisTransform;
	private Vector3 targetPos;
	private Vector3 direction = new Vector3(0f,0f,-1f);
	private GameObject target;
	private Quaternion toRotation;
	private bool attackStart;

	void Awake () {
		thisTransform = gameObject.transform;
	}
	void SetPlayer (GameObject _obj) {
		target = _obj;
	}
	void SetTargetPosX (float posX) {
		targetPos = new Vector3(posX,0f,0f);
	}
	void Start () {
		// Until the first TrackingPlayer runs, the aim points straight along negative z.
		toRotation = Quaternion.LookRotation(direction);
		speed += Random.Range(-speed*0.3f,speed*0.3f);
		rotSpeed += Random.Range(-rotSpeed*0.3f,rotSpeed*0.3f);
	}
	void SpeedDown (float _ratio) {
		speed *= _ratio;
		rotSpeed *= _ratio;
		if(_ratio == 0f){
			Destroy(gameObject,30f);
		}
	}
	void Update () {
		if(attackStart){
			if(thisTransform.localPosition.z > stopTrackingPosZ){
				thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, toRotation, Time.deltaTime * rotSpeed);
			}
			thisTransform.Translate(Vector3.forward * speed * Time.deltaTime);
		}
	}
	void AttackStart () {
		attackStart = true;
		gameObject.GetComponent<SphereCollider>().enabled = true;
		InvokeRepeating("TrackingPlayer",startTracking + Random.Range(-0.3f,0.3f),Random.Range(0.3f,0.6f));
	}
	void TrackingPlayer () {
		if(target){
			direction = target.transform.localPosition - thisTransform.localPosition;
			toRotation = Quaternion.LookRotation(direction);
		}else{
			CancelInvoke("TrackingPlayer");
		}
	}
}
