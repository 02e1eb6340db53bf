/*
 * A missile that steers toward targetPosStart, switches to targetPosEnd after changePosTime, and
 * explodes on contact. Both LockOn messages should arrive before the first Update and before the
 * switch; otherwise it heads for the zero vector.
 */
using UnityEngine;

public class BulletRadialMissile : MonoBehaviour
{
	private Transform thisTransform;
	private Vector3 targetPosStart,targetPosEnd,direction;
	public int power = 1000;
	public float speed = 100f, rotSpeed = 10f, destroyTime = 2f, changePosTime = 0.4f, explosionSize=1f;
	public GameObject explosion;
	
	void Start ()
	{
		thisTransform = transform;
		Destroy(gameObject,destroyTime);
		// With the default 0.4 seconds the missile first fans out toward its start point and then
		// curves onto the end point.
		Invoke("ChangeTargetPos", changePosTime);
	}
	
	void Update ()
	{
		direction = targetPosStart - thisTransform.localPosition;
		thisTransform.rotation = Quaternion.Lerp(thisTransform.rotation, Quaternion.LookRotation(direction), Time.deltaTime * rotSpeed);
		thisTransform.Translate (Vector3.forward * Time.deltaTime * speed);
	}
	
	void LockOnTargetStart(Vector3 _pos)
	{
		targetPosStart = _pos;
	}
	void LockOnTargetEnd(Vector3 _pos)
	{
		targetPosEnd = _pos;
	}
	
	void ChangeTargetPos()
	{
		targetPosStart = targetPosEnd;
	}

	void OnTriggerEnter (Collider Coll)
	{
		if(Coll.gameObject.GetComponent<EnemyBase>()){
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(power);
		}else{
			Coll.gameObject.SendMessage("ApplyDamage",power,SendMessageOptions.DontRequireReceiver);
		}
		GameObject _exp = (GameObject)Instantiate(explosion,thisTransform.localPosition,Quaternion.identity);
		// explosionSize multiplies the prefab's scale, so 2 doubles the blast.
		_exp.transform.localScale *= explosionSize;
		Destroy(gameObject);
	}
}
