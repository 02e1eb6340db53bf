/*
 * Damages a Player-tagged collider on trigger contact, then ignores all trigger contacts for
 * damageAgain seconds; with destorySelf set, it destroys itself on its first counted contact of
 * any kind.
 */
using UnityEngine;

public class EnemyWeapon : MonoBehaviour {
	public GameObject explosion;
	public int damage = 100;
	public bool destorySelf = false;
	public float damageAgain = 1.0f;
	private float _damageAgain = 1.0f;
	
	void DamageAgain ()
	{
		_damageAgain = damageAgain;
	}
	
	void OnTriggerEnter (Collider Coll)
	{
		if(_damageAgain > 0){
			Invoke("DamageAgain", damageAgain);
			_damageAgain = 0;
			if (Coll.CompareTag("Player") == true){
				Coll.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
				Instantiate(explosion, Coll.transform.position, Quaternion.identity);
				if(destorySelf == true){
					Destroy(gameObject);
				}
			}else if(destorySelf == true){
				Destroy(gameObject);
			}
		}
	}
}
