/*
 * A shield that takes hits: each ApplyDamage removes one hp whatever the amount, unless
 * invincible, and the shield is destroyed at zero.
 */
using UnityEngine;

public class WeaponDefensiveShield : MonoBehaviour
{
	public int hp = 3;
	public bool invincible;

	void ApplyDamage (int n)
	{
		if(invincible){
			return;
		}
		hp--;
		if(hp > 0){
			if(ProjectData.optionSound == (int)OPTION_ONOFF.ON) SoundManager.instanceSoundManager.hitShield.Play();
		}else{
			if(ProjectData.optionSound == (int)OPTION_ONOFF.ON) SoundManager.instanceSoundManager.destoryShield.Play();
			Destroy(gameObject);
		}
	}
}
