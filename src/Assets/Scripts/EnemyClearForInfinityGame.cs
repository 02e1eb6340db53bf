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
			GameObject tempObj = Instantiate(effectDestroy, Coll.transform.position, Quaternion.identity) as GameObject;
			int num = Random.Range(0, amountExplosion);
			SoundManager.instanceSoundManager.PlayExplosionSound(num);
			Destroy(Coll.gameObject);
		}
	}
}
