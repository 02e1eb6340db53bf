/*
 * Holds an enemy's hit points and ends it once: all damage, including bombs and the repeating
 * damage-over-time timer, passes through ApplyDamage, and the first hit taking hp to zero or below
 * awards points, spawns the explosion, plays a sound and removes the enemy. Touching an object
 * tagged Player sends it ApplyDamage with this enemy's damage.
 */
using UnityEngine;

public class EnemyBase : MonoBehaviour {

	public int hp = 100;
	public int getPoint = 10;
	public int damage = 100;
	public bool invicible = false;
	public int dotDamage;
	public float intervalDotDamage = 0.2f;
	public GameObject explosion;
	public int soundDestroy;
	private bool destroyed = false;

	void Start () {
		// Scaled once at start and truncated to int: hp 100 with ratio 0.5 becomes 150.
		hp += (int)(hp * ProjectData.ratioEnemyHpWithStage);
	}

	public void ApplyDamage (int n) {
		if(invicible || destroyed){
			return;
		}
		hp -= n;
		if(hp <= 0){
			// Set before DestroyEnemy so later hits before removal, dot ticks included, return
			// early and the points are never counted twice.
			destroyed = true;
			DestroyEnemy();
		}
	}

	public void ApplyDamageBomb () {
		// Deals exactly the current hp, bringing it to 0 and destroying the enemy unless
		// invicible.
		ApplyDamage(hp);
	}

	void DestroyEnemy () {
		GameManager.instanceGameManager.GetPoint(getPoint);
		if(explosion){
			Instantiate(explosion, transform.position, Quaternion.identity);
		}
		SoundManager.instanceSoundManager.PlayExplosionSound(soundDestroy);
		gameObject.SendMessage("DestoryObject", SendMessageOptions.DontRequireReceiver);
		// EnemyCloneRing counts and destroys itself in its own DestoryObject
		if(GetComponent<EnemyCloneRing>() == null){
			// the gem carrier comes with the stage's items, which the enemy sum leaves out
			if(GetComponent<EnemyGem>() == null) GameManager.instanceGameManager.CountDestoryEnemy(1);
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Cancelling first keeps repeated calls from stacking timers; the first tick comes one
	/// interval after the call, 0.2 seconds by default.
	/// </summary>
	void StartDotDamage (int n) {
		dotDamage = n;
		CancelInvoke("DotDamage");
		InvokeRepeating("DotDamage", intervalDotDamage, intervalDotDamage);
	}

	void CancelDotDamage () {
		dotDamage = 0;
		CancelInvoke("DotDamage");
	}

	void DotDamage () {
		ApplyDamage(dotDamage);
	}

	void OnTriggerEnter (Collider Coll) {
		if(Coll.CompareTag("Player")){
			Coll.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
		}
	}
}
