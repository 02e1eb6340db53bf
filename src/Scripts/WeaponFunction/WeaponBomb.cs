/*
 * A bomb blast that plays its full-power or small clip (when sound is on) and destroys itself
 * after destroyTime seconds. Until then, each collider entering it is hit: full power sends
 * ApplyDamageBomb, otherwise power goes to EnemyBase or an ApplyDamage message.
 */
using UnityEngine;

public class WeaponBomb : MonoBehaviour
{
	public int power = 1000;
	public bool fullPower;
	public float destroyTime = 0.5f;

	void Start ()
	{
		AudioSource bombAudio = SoundManager.instanceSoundManager.weaponBomb;
		bombAudio.clip = fullPower ? SoundManager.instanceSoundManager.weaponBombFullPowerClip : SoundManager.instanceSoundManager.weaponBombSmallClip;
		if(ProjectData.optionSound == (int)OPTION_ONOFF.ON){
			bombAudio.Play();
		}
		Destroy(gameObject, destroyTime);
	}

	void OnTriggerEnter (Collider Coll)
	{
		if(fullPower){
			Coll.gameObject.SendMessage("ApplyDamageBomb", SendMessageOptions.DontRequireReceiver);
		}else if(Coll.gameObject.GetComponent<EnemyBase>()){
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(power);
		}else{
			Coll.gameObject.SendMessage("ApplyDamage", power, SendMessageOptions.DontRequireReceiver);
		}
	}
}
