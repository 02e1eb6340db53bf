/*
 * A damageable boss part that forwards the damage it takes to bossMain. When its hp runs out, it
 * sends its final damage and ZeroHP to bossMain, explodes and destroys itself. destoryOnce stops
 * later hits from counting after the part is dying.
 */
using UnityEngine;

public class BossWeakPoint : MonoBehaviour
{
	private Transform thisTransform;
	public int hp = 1,bombDamage = 1000;
	public GameObject bossMain, explosion, effectHit;
	public int soundHit;
	public int soundDestroy;
	
	private bool destoryOnce = true;
	
	void Start ()
	{
		thisTransform = gameObject.transform;
	}
		
	public void ApplyDamage (int n)
	{
		if(destoryOnce){
			hp -= n;
			if(hp <= 0){
				destoryOnce = false;
				// hp+n is the hp left before this hit, so only the damage actually absorbed is
				// forwarded. For example, with hp 30 and a hit of 100, hp becomes -70 and 30 is
				// sent.
				DestoryGameObject(hp+n);
			}else{
				bossMain.SendMessage("ApplyDamage",n,SendMessageOptions.DontRequireReceiver);
				Instantiate(effectHit,thisTransform.position,Quaternion.identity);
				SoundManager.instanceSoundManager.PlayHitSound(soundHit);
			}
		}
	}
	
	/// <summary>
	/// Bomb hits deal the fixed bombDamage and, unlike normal hits, show no hit effect and play no
	/// sound.
	/// </summary>
	public void ApplyDamageBomb ()
	{
		if(destoryOnce){
			hp -= bombDamage;
			if(hp <= 0){
				destoryOnce = false;
				DestoryGameObject(hp+bombDamage);
			}else{
				bossMain.SendMessage("ApplyDamage",bombDamage,SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void DestoryGameObject(int _lastDamage)
	{
		bossMain.SendMessage("ApplyDamage", _lastDamage, SendMessageOptions.DontRequireReceiver);
		bossMain.SendMessage("ZeroHP",SendMessageOptions.DontRequireReceiver);
		Instantiate (explosion, thisTransform.position,Quaternion.identity);
		SoundManager.instanceSoundManager.PlayExplosionSound(soundDestroy);
		
		Destroy(gameObject);
	}
}
