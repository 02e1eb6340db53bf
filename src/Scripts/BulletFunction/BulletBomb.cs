/*
 * When the bullet reports a hit, spawns bombObject at the bullet's pose and gives it the bullet's
 * current damage as its power; the bullet needs a BulletObjectFull component.
 */
using UnityEngine;

public class BulletBomb : MonoBehaviour
{
	public GameObject bombObject;
	
	void HitEnemy ()
	{
		Transform _this = gameObject.transform;
		GameObject _bomb = (GameObject)Instantiate (bombObject, _this.position,_this.rotation);
		_bomb.GetComponent<WeaponBomb>().power = gameObject.GetComponent<BulletObjectFull>().damage;
	}
}
