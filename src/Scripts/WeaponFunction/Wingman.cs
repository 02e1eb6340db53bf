/*
 * A wingman that fires pooled bullets and is lost to one hit. SetWingman must come first: it keeps
 * the controller, builds info.amountBullet inactive bullets at the given level and repeats Fire
 * every intervalBullet seconds. ApplyDamage stops firing, destroys the bullets and itself, and
 * tells the controller.
 */
using UnityEngine;

public class Wingman : MonoBehaviour
{
	public bool invincible;
	private GameObject playerController;
	private GameObject[] bullet;
	private bool destroyed;

	public void SetWingman (GameObject controller, wingman info, int level)
	{
		playerController = controller;
		bullet = new GameObject[info.amountBullet];
		for(int i = 0 ; i < bullet.Length ; i++){
			bullet[i] = Instantiate(info.bulletObject) as GameObject;
			bullet[i].GetComponent<BulletObjectFull>().level = level;
			bullet[i].GetComponent<BulletObjectFull>().levelUp = true;
			bullet[i].SetActive(false);
		}
		InvokeRepeating("Fire", info.intervalBullet, info.intervalBullet);
	}

	void Fire ()
	{
		for(int i = 0 ; i < bullet.Length ; i++){
			// Launches the first idle bullet from the wingman's pose; when every bullet is in
			// flight, this shot is skipped.
			if(!bullet[i].activeInHierarchy){
				bullet[i].transform.position = transform.position;
				bullet[i].transform.rotation = transform.rotation;
				bullet[i].SetActive(true);
				break;
			}
		}
	}

	void StopFire ()
	{
		CancelInvoke("Fire");
	}

	void ApplyDamage (int n)
	{
		// Destroy waits until the end of the frame, so this flag stops a second hit in the same
		// frame from repeating the teardown.
		if(invincible || destroyed){
			return;
		}
		destroyed = true;
		StopFire();
		for(int i = 0 ; i < bullet.Length ; i++){
			if(bullet[i]) bullet[i].GetComponent<BulletObjectFull>().DestroyBullet();
		}
		if(ProjectData.optionSound == (int)OPTION_ONOFF.ON){
			SoundManager.instanceSoundManager.destroywingman.Play();
		}
		Destroy(gameObject);
		playerController.SendMessage("DestroyWingman", gameObject);
	}

	void GetItem (int i)
	{
		playerController.SendMessage("GetItem", i, SendMessageOptions.DontRequireReceiver);
	}
}
