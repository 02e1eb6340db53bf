/*
 * Moves an enemy that enters fast heading toward -z, then slows to speedSlow after timeChangeSpeed
 * seconds. Meanwhile it turns toward the player and fires bullets along its facing. TrackingPlayer
 * refreshes the aim every half second and Update applies it gradually. Turning stops once the
 * enemy's z is at or below stopTrackingPosZ.
 */
using UnityEngine;

public class EnemyHelix : MonoBehaviour {

	private Transform thisTransform;
	GameObject target;
	
	public GameObject bullet;
	Vector3 direction;
	Quaternion toRotation;
	float distance;
	
	public float startTracking=1f;
	public float stopTrackingPosZ=10f;
	
	public float fireStart=2f;
	public float fireInterval=2f;
	public float colStart=1f;
	
	float speed; 
	public float speedStart=12f;
	public float speedSlow=1f;
	public float timeChangeSpeed=2f;
	
	void Awake(){
		thisTransform = transform;
	}
	
	void SetPlayer( GameObject _obj ){
		target = _obj;
	}
	
	void Start () {
		gameObject.GetComponent<SphereCollider>().enabled = false;
		speed = speedStart;
		
		direction = new Vector3( 0, 0, -1 );
		toRotation = Quaternion.LookRotation( direction );
		
		Invoke("CollStart", colStart);
		InvokeRepeating( "TrackingPlayer", startTracking, 0.5f );
		InvokeRepeating( "Fire", fireStart, fireInterval );
	}

	void Fire(){
		Instantiate(bullet, thisTransform.position, thisTransform.rotation);
	}
	
	void CollStart(){
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
	
	void TrackingPlayer(){
		if( target ){
			direction = target.transform.position - thisTransform.position;
		}else{
			direction = new Vector3( 0, 0, -1 );
		}
		toRotation = Quaternion.LookRotation(direction);
	}
    
    void SpeedDown(float _ratio)
    {
        // Scales both the current and the target speed, so the slowdown persists after the
        // slow-down phase. With ratio 0.5, 12 and 1 become 6 and 0.5. Ratio 0 freezes the enemy,
        // stops its fire and removes it after 30 seconds.
        speed *= _ratio;
        speedSlow *= _ratio;
        if(_ratio==0)
        {
            CancelInvoke("Fire");
            Destroy(gameObject, 30f);
        }
    }
	
	void Update(){
		// 일정 시간후 느려진다.
		if( (timeChangeSpeed -= Time.deltaTime) < 0 ){
			// The lerp factor grows with speed, so faster enemies settle toward speedSlow sooner.
			speed = Mathf.Lerp( speed, speedSlow, Time.deltaTime * speed );
		}
		// 추격 방향 찾기
		if( thisTransform.position.z > stopTrackingPosZ ){
			thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, toRotation, Time.deltaTime * 0.5f * speed);
		}
		
		thisTransform.Translate(Vector3.forward * speed * Time.deltaTime);
	}
}
