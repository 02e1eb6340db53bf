/*
 * Flies one small enemy forward on a randomly tilted heading, then re-aims once at the player. Its
 * collider stays off until colStart. TrackingPlayer runs a single time after a randomized
 * startTracking delay, aiming at the player's position shifted by -5 to 6 on x, or straight along
 * negative z if no player was set. Update eases the rotation toward that aim at half the
 * randomized speed.
 */
using UnityEngine;

public class EnemySmall : MonoBehaviour {

	public float startTracking = 1f;
	public float colStart = 1.0f;
	public float speed = 2.0f;
	private float rotSpeed = 1.0f;
	private Transform thisTransform;
	private Vector3 direction;
	private GameObject target;
	private Quaternion toRotation;


	void Awake () {
		thisTransform = transform;
	}
	void SetPlayer (GameObject _obj) {
		target = _obj;
	}
	void Start () {
		gameObject.GetComponent<SphereCollider>().enabled = false;
		speed += Random.Range(-speed*0.3f,speed*0.3f);
		direction = new Vector3(Random.Range(-0.3f,0.4f),0,-1);
		toRotation = Quaternion.LookRotation(direction);
		rotSpeed = speed * 0.5f;

		Invoke("CollStart",colStart);
		startTracking += Random.Range(-0.4f,0.7f);
		Invoke("TrackingPlayer",startTracking);
	}

	void CollStart(){
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
	void TrackingPlayer () {
		if(target){
			Vector3 vec = new Vector3(Random.Range(-5f,6f),0,0);
			direction = target.transform.position + vec - thisTransform.position;
		}else{
			direction = new Vector3(0,0,-1);
		}
		toRotation = Quaternion.LookRotation(direction);
	}
	void SpeedDown (float _ratio) {
		speed *= _ratio;
		rotSpeed *= _ratio;
		if(_ratio == 0f){
			Destroy(gameObject,30f);
		}
	}
	void Update () {
		thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, toRotation, Time.deltaTime * rotSpeed);
		thisTransform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
