/*
 * Switches on a child weapon object on a timer. It fires either on a fixed repeat or, with
 * randomFire, at random gaps with an optional warning effect and sound before firing. Both
 * schedules are cancelled after stopFire seconds.
 */
using UnityEngine;
using System.Collections;

public class EnemyFireChildWeapon : MonoBehaviour {

	public GameObject weapon;
	public bool randomFire;
    public GameObject preEffect;
    public float waitTimePreEffect;
	
	public int soundReady;
	public int soundFire;
	
	public float fireStart=1f;
	public float fireInterval=1f;
	public float stopFire=20f;

	void Start () {
		if(randomFire)
			Invoke("Fire", fireStart);
		else
			InvokeRepeating("FireRepeat", fireStart, fireInterval);
		Invoke("StopFire", stopFire);
	}
	
	void Fire(){
        if (preEffect == null)
        {
            // Fires only when the weapon has gone inactive again, so this branch never restarts an
            // active weapon.
            if (!weapon.activeSelf)
            {
                weapon.SetActive(true);
                SoundManager.instanceSoundManager.PlayEtcAudio(soundFire);
            }
        }
        else
        {
            StartCoroutine("FireWithEffect");
        }
		// The next attempt comes after a random delay between 1.2 seconds and fireInterval.
		float _time = Random.Range( 1.2f, fireInterval );
		Invoke("Fire", _time);
	}

    IEnumerator FireWithEffect()
    {
        if (!weapon.activeSelf)
        {
            preEffect.SetActive(true);
            SoundManager.instanceSoundManager.PlayEtcAudio(soundReady);
            yield return new WaitForSeconds(waitTimePreEffect);
            weapon.SetActive(true);
            SoundManager.instanceSoundManager.PlayEtcAudio(soundFire);
        }
    }
	
	void FireRepeat(){
		if(gameObject)
			weapon.SetActive(true);
		else
			StopFire();
	}
	
	void StopFire(){
		CancelInvoke("FireRepeat");
		CancelInvoke("Fire");
	}
}
