/*
 * Destroys each Enemy-tagged collider that enters this trigger, spawning effectDestroy at its
 * position and playing a random explosion sound.
 */
using UnityEngine;

public class EnemyClearForInfinityGame : MonoBehaviour {
	public GameObject effectDestroy;
	int amountExplosion = 1;
	
	void Start ()
	{
		amountExplosion = SoundManager.instanceSoundManager.explosion.Length;
	}
	
	void OnTriggerEnter (Collider Coll) {
		if(Coll.CompareTag("Enemy")){
			Instantiate(effectDestroy, Coll.transform.position, Quaternion.identity);
			// Integer Random.Range excludes its maximum, so the index stays within the explosion
			// array.
			SoundManager.instanceSoundManager.PlayExplosionSound(Random.Range(0, amountExplosion));
			Destroy(Coll.gameObject);
		}
	}
}
