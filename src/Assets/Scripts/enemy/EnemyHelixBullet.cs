/*
 * Moves a destructible enemy bullet that damages the player on contact. It has its own hp, can be
 * shot down unless invincible, and expires after destoryTime seconds when that is positive.
 */
using UnityEngine;

public class EnemyHelixBullet : MonoBehaviour {
	private Transform thisTransform;
	
	public int hp = 100;
	public int damage = 10;
	public float speed = 1f;
	public bool invincible;
	
	public float destoryTime=1f;
	public float colStart=0.5f;
	
	public GameObject explosion;
	public int soundDestroy;
	
	void Awake(){
		thisTransform = gameObject.transform;
	}
	
	void Start () {
		gameObject.GetComponent<SphereCollider>().enabled = false;
		if( destoryTime > 0 )
			Destroy( gameObject, destoryTime );
		
		Invoke("CollStart", colStart);
	}
	
	void CollStart(){
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
	
	void FixedUpdate(){
		// Moves speed units per physics step, not per second, so the rate depends on the fixed
		// timestep.
		thisTransform.Translate( Vector3.forward * speed );
	}
	
	void ApplyDamage( int n ){
		if(!invincible){
			hp -= n;
			if( hp <= 0 ){
				Instantiate( explosion, gameObject.transform.position, gameObject.transform.rotation );
				SoundManager.instanceSoundManager.PlayExplosionSound(soundDestroy);
				Destroy( gameObject );
			}
		}
	}
	
	public void ApplyDamageBomb(){
		// Dealing the full remaining hp destroys the bullet in one hit unless it is invincible.
		ApplyDamage(hp);
	}
	
	void OnTriggerEnter( Collider Coll ){
		if( Coll.CompareTag("Player") ) {
			Coll.gameObject.SendMessage("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver );
			Instantiate( explosion, gameObject.transform.position, gameObject.transform.rotation );
			
			// Invincible bullets survive the hit and keep going.
			if(!invincible)
				Destroy( gameObject );
		}
	}
}
