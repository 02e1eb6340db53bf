/*
 * Moves forward, spins in place between turnStart and turnStop seconds, and otherwise eases its
 * heading toward the point set by SetTargetPosX. TrackingPlayer aims only once, at startTracking
 * shifted by -0.6 to +0.7 s. With random set, _speed starts at zero and eases up toward speed;
 * otherwise it starts at speed.
 */
using UnityEngine;

public class EnemyTurn : MonoBehaviour {
	private Transform thisTransform;
	private float _speed;
	public bool random = false;
	private Vector3 targetPos;
	private Quaternion toRotation;
	public float startTracking = 1.0f;
	public float colStart = 1.0f;
	public float speed = 2.0f;
	private float fromSpeed = 1.0f;
	public float randomSpeed = 1.0f;
	private Vector3 direction = new Vector3 (0,0,-1);
	public float turnStart = 1.0f;
	public float turnStop = 2.0f;
	public float turnSpeed = 1.0f;
	private bool turn;
	
	void Awake ()
	{
		thisTransform = transform;
	}
	
	void SetTargetPosX (float posX)
	{
		targetPos = new Vector3(posX, 0, 0);
	}
	
	// Use this for initialization
	void Start () {
		GetComponent<SphereCollider>().enabled = false;
		toRotation = Quaternion.LookRotation(direction);
		Invoke("CollStart", colStart);
		startTracking += Random.Range(-0.6f, 0.7f);
		Invoke("TrackingPlayer", startTracking);
		if(random == true){
			fromSpeed = speed;
		}else{
			_speed = speed;
		}
		Invoke("TurnStart", turnStart);
		Invoke("TurnStop", turnStop);
	}
	
	void SpeedDown (float _ratio)
	{
		fromSpeed *= _ratio;
		randomSpeed *= _ratio;
		_speed *= _ratio;
		speed *= _ratio;
		turnSpeed *= _ratio;
		if(_ratio == 0){
			Destroy(gameObject, 30);
		}
	}
	
	void Update () 
	{
		if(turn == true){
			thisTransform.Rotate(0, turnSpeed * Time.deltaTime, 0);
		}else{
			thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, toRotation, Time.deltaTime * 0.1f * turnSpeed);
		}
		if(random == true){
			_speed = Mathf.Lerp(_speed, speed, Time.deltaTime * 20.0f);
		}
		thisTransform.Translate(Vector3.forward * _speed * Time.deltaTime);
	}
	
	void CollStart ()
	{
		GetComponent<SphereCollider>().enabled = true;
	}
	
	void TrackingPlayer ()
	{
		direction = targetPos - thisTransform.position;
		toRotation = Quaternion.LookRotation(direction);
	}
	
	void TurnStart ()
	{
		if(thisTransform.position.x < 0){
			// Enemies left of x = 0 turn the other way, which mirrors the turn on each side.
			turnSpeed *= -1;
		}
		turn = true;
	}
	void TurnStop ()
	{
		// Zeroing turnSpeed also stops the Lerp toward toRotation in Update, because its rate is
		// scaled by turnSpeed, so the heading stays fixed after TurnStop.
		turnSpeed = 0;
		turn = false;
	}
}
