/*
 * Moves toward negative local z while swinging sideways between ±rangeX and spinning rotateObject;
 * local y is held at 0 on every frame.
 */
using UnityEngine;

public class EnemyZigzag : MonoBehaviour {
	
	private Transform thisTransform;
	public Transform rotateObject;
	public float colStart = 1.0f;
	public float speed = 2;
	public float speedZigzag = 2;
	public float rangeX = 30;
	public float speedRotate = 1;
	
	void Awake ()
	{
		thisTransform = transform;
	}
	
	void Start ()
	{
		GetComponent<SphereCollider>().enabled = false;
		if(Random.Range(0,2) > 0){
			rangeX *= -1;
		}
		Invoke("CollStart", colStart);
	}
	
	void CollStart ()
	{
		GetComponent<SphereCollider>().enabled = true;
	}
	
	void SpeedDown (float _ratio)
	{
		speed *= _ratio;
		speedZigzag *= _ratio;
		speedRotate *= _ratio;
		if(_ratio == 0){
			Destroy(gameObject, 30);
		}
	}
	
	void Update ()
	{
		float posX = thisTransform.localPosition.x;
		float posZ = thisTransform.localPosition.z;
		// rangeX holds the target on the current side, and when x passes it the sign flips so the
		// enemy heads back the other way.
		if(posX > rangeX){
			rangeX = -Mathf.Abs(rangeX);
		}else if(posX < -rangeX){
			rangeX = Mathf.Abs(rangeX);
		}
		// Aiming 10% past the bound makes x actually cross it and trigger the flip; with rangeX 30
		// the target is 33.
		posX = Mathf.Lerp(posX, rangeX * 1.1f, Time.deltaTime * speedZigzag);
		posZ -= Time.deltaTime * speed;
		thisTransform.localPosition = new Vector3(posX, 0, posZ);
		rotateObject.Rotate(Vector3.up, speedRotate * Time.deltaTime);
	}
}
