/*
 * Drives the player's fighter: it keeps a pool of inactive bullets, fires them on a repeating
 * timer, and passes hits and item pickups on to playerController by message. ApplyBulletType and
 * ApplyIntervalBullet must run before CreateBullet and StartFire, since the pool is built from the
 * stored prefab and the timer uses the stored interval. Damage is ignored while invincible or
 * within hitTime of a hit; while invincible, anything it touches is sent a bomb hit instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class FighterMain : MonoBehaviour {
	public GameObject playerController;
	Transform thisTransform;
	
	private GameObject bullet;
	private List<GameObject> _bullet;
	private float _interval;
	private int amountBullet;
	private int countBullet;
	private int bulletLevel = 1;
	private bool hit;
	public GameObject damageEffect;
	public GameObject damageGlow;
	public float hitTime = 1.0f;
	public bool nullBulletEffect = false;
	public bool invincible = false;
	
	bool soundOn = false;
	
	void SetPlayerController (GameObject obj)
	{
		playerController = obj;
	}
	
	void Start ()
	{
		thisTransform = transform;
		// The collider is off for the first second after spawning, so nothing can hit the fighter
		// until ColliderOn runs.
		thisTransform.GetComponent<SphereCollider>().enabled = false;
		Invoke("ColliderOn", 1.0f);
		damageGlow.SetActive(false);
		if(ProjectData.optionSound == (int)OPTION_ONOFF.ON){
			soundOn = true;
		}else{
			soundOn = false;
		}
	}
	
	void ColliderOn ()
	{
		thisTransform.GetComponent<SphereCollider>().enabled = true;
	}
	
	void ApplyBulletType (GameObject obj)
	{
		bullet = obj;
	}
	
	void ApplyIntervalBullet (float f)
	{
		_interval = f;
	}
	
	void CreateBullet (int n)
	{
		// With no bullet prefab set, no pool is built and amountBullet keeps its previous value.
		if(bullet){
			amountBullet = n;
			_bullet = new List<GameObject>();
			for(int i = 0 ; i < amountBullet ; i++){
				GameObject tempBullet = Instantiate(bullet) as GameObject;
				if(nullBulletEffect == true){
					tempBullet.GetComponent<BulletObjectFull>().explosion = null;
				}
				tempBullet.SetActive(false);
				_bullet.Add(tempBullet);
			}
		}
	}
	
	void Fire() //fighter
	{
		// Each shot activates only the first inactive pooled bullet; if all amountBullet bullets
		// are in flight, no bullet is fired but the sound still plays.
		for(int i = 0 ; i < amountBullet ; i++){
			if(!_bullet[i].activeInHierarchy){
				_bullet[i].transform.localPosition = thisTransform.localPosition;
				_bullet[i].transform.localRotation = thisTransform.localRotation;
				_bullet[i].SetActive(true);
				break;
			}
		}
		if(soundOn == true){
			SoundManager.instanceSoundManager.bulletAudio.Play();
		}
	}
	void StartFire ()
	{
		// Cancelling first keeps repeated StartFire calls from stacking several Fire timers.
		CancelInvoke("Fire");
		InvokeRepeating("Fire", _interval, _interval);
	}
	
	void StopFire ()
	{
		CancelInvoke("Fire");
	}
	
	void ApplyDamage (int x)
	{
		if(invincible == true){
			return;
		}
		// hit blocks further damage until FinishHit clears it; with hitTime 1.0, a second
		// ApplyDamage within that second is ignored.
		if(hit == false){
			hit = true;
			playerController.SendMessage("HitFighter", SendMessageOptions.DontRequireReceiver);
			GameObject damageEffectInstance = Instantiate(damageEffect, thisTransform.position, thisTransform.rotation) as GameObject;
			damageEffectInstance.transform.parent = thisTransform;
			damageGlow.SetActive(true);
			Invoke("FinishHit", hitTime);
		}
	}
	
	void FinishHit ()
	{
		hit = false;
		damageGlow.SetActive(false);
	}
	
	void OnTriggerEnter (Collider Coll) {
		if(invincible == true){
			if(Coll.gameObject.GetComponent<EnemyBase>()){
				// The enemy's invincibility flag is cleared first so that the bomb damage takes
				// effect.
				Coll.gameObject.GetComponent<EnemyBase>().invicible = false;
				Coll.gameObject.GetComponent<EnemyBase>().ApplyDamageBomb();
			}else{
				Coll.gameObject.SendMessage("ApplyDamageBomb", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void GetItem (int i)
	{
		playerController.SendMessage("GetItem", i, SendMessageOptions.DontRequireReceiver);
	}
	
	public void LevelUpBullet (int lv)
	{
		bulletLevel = lv;
		countBullet = 0;
		ChangeBullet();
	}
	
	void ChangeBullet ()
	{
		for(int i = 0 ; i < amountBullet ; i++){
			if(_bullet[i].GetComponent<BulletObjectFull>()){
				_bullet[i].GetComponent<BulletObjectFull>().level = bulletLevel;
				_bullet[i].GetComponent<BulletObjectFull>().levelUp = true;
			}else{
				_bullet[i].SendMessage("LevelUpBullet", SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	
	void DestroyFighter ()
	{
		for(int i = 0 ; i < amountBullet ; i++){
			if(_bullet[i]){
				Destroy(_bullet[i]);
			}
		}
		Destroy(gameObject);
	}
	
	void DestroyOldBullet ()
	{
		// Firing is cancelled first so Fire does not reactivate bullets while the pool is being
		// torn down.
		CancelInvoke("Fire");
		for(int i = 0 ; i < amountBullet ; i++){
			if(_bullet[i]){
				_bullet[i].SetActive(true);
				_bullet[i].GetComponent<BulletObjectFull>().DestroyBullet();
			}
		}
	}
}
