/*
 * Moves one enemy straight along its local forward axis, with its collider off for the first
 * colStart seconds. SpeedDown scales the speed, and a ratio of 0 destroys the object after 30
 * seconds.
 */
using UnityEngine;

public class EnemyStraight : MonoBehaviour {

	public float colStart = 1.0f;
	public float speed = 2.0f;
	private Transform thisTransform;
	
	
	void Awake () {
		thisTransform = transform;
	}
	void Start () {
		gameObject.GetComponent<SphereCollider>().enabled = false;
		Invoke("CollStart",colStart);
	}
	void CollStart(){
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
	void SpeedDown (float _ratio) {
		speed *= _ratio;
		if(_ratio == 0f){
			Destroy(gameObject,30f);
		}
	}
	void Update () {
		thisTransform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
