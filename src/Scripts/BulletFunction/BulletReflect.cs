/*
 * Bounces a bullet off the enemy it hit by reflecting its heading about the flattened line from
 * the bullet to the enemy.
 */
using UnityEngine;

public class BulletReflect : MonoBehaviour
{
	private Transform thisTransform;

	void HitEnemy (GameObject obj)
	{
		Transform _this = gameObject.transform;
		
		Vector3 _normal = obj.transform.localPosition - _this.localPosition;
		_normal = new Vector3(_normal.x,0,_normal.z);
		_normal = _normal.normalized;
		
		// For example, a bullet facing +z that hits an enemy straight ahead gets the normal
		// (0,0,1), so its heading reflects to (0,0,-1).
		Vector3 _dir = Vector3.Reflect(_this.forward,_normal);
		
		// Converted to local space because BulletObjectFull translates in the bullet's own frame.
		_this.GetComponent<BulletObjectFull>().direction = Quaternion.Inverse(_this.rotation) * _dir;
	}
}
