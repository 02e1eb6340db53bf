/*
 * Schedules timed item drops for a stage. Unless currentStatus is 3, each item kind gets its own
 * self-rescheduling Invoke chain, which spawns its prefab at a random x within createRangeX at z
 * 60 or 61. Delays are shorter when currentConstellation is 2 or less, and longer when
 * currentStatus is 4. A reward-ad flag in ProjectData adds three random drops at the start and is
 * then cleared.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour {

	public GameObject itemLife;
	public GameObject itemWingman;
	public GameObject itemWeapon;
	public GameObject itemShield;
	public GameObject itemInvincible;
	public GameObject itemChargeBomb;
	public GameObject itemStopEnemy;
	public float createRangeX = 25;

	/// <summary>
	/// Cooldown gate, cleared by each CreateWingman call and set again 10 s later by
	/// OnCreateWingman.
	/// </summary>
	private bool wingmanCreate = true;

	void Start () {
		// Status 3 gets no drops at all, including the reward-ad bonus.
		if(ProjectData.currentStatus != 3){
			// Constellations above 2 get later first drops, e.g. a weapon at 18 to 25 s instead of
			// 6 to 12 s.
			if(ProjectData.currentConstellation > 2){
				Invoke("CreateWeapon",	 Random.Range(18.0f, 25.0f));
				Invoke("CreateShield",	 Random.Range(13.0f, 70.0f));
				Invoke("CreateWingman",	 Random.Range(23.0f, 90.0f));
				Invoke("CreateInvincible",	 Random.Range(35.0f, 70.0f));
				Invoke("CreateChargeBomb",	 Random.Range(40.0f, 60.0f));
				Invoke("CreateStopEnemy",	 Random.Range(23.0f, 80.0f));
				Invoke("CreateLife",	 Random.Range(70.0f, 120.0f));
			}
			else
			{
				Invoke("CreateWeapon",	 Random.Range(6.0f, 12.0f));
				Invoke("CreateShield",	 Random.Range(9.0f, 40.0f));
				Invoke("CreateWingman",	 Random.Range(10.0f, 60.0f));
				Invoke("CreateInvincible",	 Random.Range(12.0f, 45.0f));
				Invoke("CreateChargeBomb",	 Random.Range(22.0f, 50.0f));
				Invoke("CreateStopEnemy",	 Random.Range(16.0f, 38.0f));
				Invoke("CreateLife",	 Random.Range(35.0f, 80.0f));
			}
			CheckRewardAd();
		}
	}

	void CheckRewardAd()
	{
		if(ProjectData.rewardAdGameStart){
			Invoke("CreateRandom", 2);
			Invoke("CreateRandom", 2.5f);
			Invoke("CreateRandom", 3);
			// Clearing the flag limits the bonus to one game start.
			ProjectData.rewardAdGameStart = false;
		}
	}

	void CreateRandom()
	{
		Vector3 pos = new Vector3(Random.Range(-15f, 15f), 0, 61);
		// An int Range of 0 to 5 excludes 5, so the five cases are equally likely; life and
		// wingman items never come from here.
		int rand = Random.Range(0, 5);
		switch(rand)
		{
		case 0:
			GameObject itemObj = (GameObject)Instantiate(itemWeapon, pos, Quaternion.identity);
			break;
		case 1:
			itemObj = (GameObject)Instantiate(itemShield, pos, Quaternion.identity);
			break;
		case 2:
			itemObj = (GameObject)Instantiate(itemInvincible, pos, Quaternion.identity);
			break;
		case 3:
			itemObj = (GameObject)Instantiate(itemChargeBomb, pos, Quaternion.identity);
			break;
		case 4:
			itemObj = (GameObject)Instantiate(itemStopEnemy, pos, Quaternion.identity);
			break;
		}
	}

	void CreateWeapon()
	{
		Vector3 pos = new Vector3(Random.Range(-createRangeX, createRangeX), 0, 61);
		GameObject itemObj = (GameObject)Instantiate(itemWeapon, pos, Quaternion.identity);
		// Status 4 is checked first, so it overrides the constellation rule for the weapon delay.
		if(ProjectData.currentStatus == 4){
			Invoke("CreateWeapon",	 Random.Range(30.0f, 80.0f));
		}else if(ProjectData.currentConstellation > 2){
			Invoke("CreateWeapon",	 Random.Range(25.0f, 40.0f));
		}else{
			Invoke("CreateWeapon",	 Random.Range(8.0f, 12.0f));
		}
	}

	void CreateShield()
	{
		Vector3 pos = new Vector3(Random.Range(-createRangeX, createRangeX), 0, 61);
		GameObject itemObj = (GameObject)Instantiate(itemShield, pos, Quaternion.identity);
		if(ProjectData.currentStatus == 4){
			Invoke("CreateShield",	 Random.Range(40.0f, 100.0f));
		}else{
			Invoke("CreateShield",	 Random.Range(35.0f, 80.0f));
		}
	}

	void CreateWingman()
	{
		// Clears any pending call, so only one wingman chain stays scheduled.
		CancelInvoke("CreateWingman");
		// Spawns only when createWingmanItem has been set elsewhere and the 10 s cooldown has
		// passed. The flag is reset below either way, so a request made during the cooldown is
		// dropped.
		if(ProjectData.createWingmanItem && wingmanCreate){
			Vector3 pos = new Vector3(Random.Range(-createRangeX, createRangeX), 0, 61);
			GameObject itemObj = (GameObject)Instantiate(itemWingman, pos, Quaternion.identity);
		}
		if(ProjectData.currentStatus == 4){
			Invoke("CreateWingman",	 Random.Range(60.0f, 150.0f));
		}else{
			Invoke("CreateWingman",	 Random.Range(30.0f, 90.0f));
		}
		ProjectData.createWingmanItem = false;
		wingmanCreate = false;
		Invoke("OnCreateWingman", 10);
	}

	void OnCreateWingman()
	{
		wingmanCreate = true;
	}

	void CreateInvincible()
	{
		Vector3 pos = new Vector3(Random.Range(-createRangeX, createRangeX), 0, 61);
		GameObject itemObj = (GameObject)Instantiate(itemInvincible, pos, Quaternion.identity);
		if(ProjectData.currentStatus == 4){
			Invoke("CreateInvincible",	 Random.Range(60.0f, 180.0f));
		}else{
			Invoke("CreateInvincible",	 Random.Range(40.0f, 90.0f));
		}
	}

	void CreateChargeBomb()
	{
		Vector3 pos = new Vector3(Random.Range(-createRangeX, createRangeX), 0, 61);
		GameObject itemObj = (GameObject)Instantiate(itemChargeBomb, pos, Quaternion.identity);
		if(ProjectData.currentStatus == 4){
			Invoke("CreateChargeBomb",	 Random.Range(90.0f, 200.0f));
		}else{
			Invoke("CreateChargeBomb",	 Random.Range(60.0f, 90.0f));
		}
	}

	void CreateStopEnemy()
	{
		Vector3 pos = new Vector3(Random.Range(-createRangeX, createRangeX), 0, 60);
		GameObject itemObj = (GameObject)Instantiate(itemStopEnemy, pos, Quaternion.identity);
		if(ProjectData.currentStatus == 4){
			Invoke("CreateStopEnemy",	 Random.Range(80.0f, 180.0f));
		}else{
			Invoke("CreateStopEnemy",	 Random.Range(30.0f, 80.0f));
		}
	}

	void CreateLife()
	{
		// Below 3 lives a life item drops. Otherwise the turn goes to an early weapon drop, and
		// CancelInvoke first keeps the weapon chain from being scheduled twice.
		if(ProjectData._fighterLife < 3){
			Vector3 pos = new Vector3(Random.Range(-createRangeX, createRangeX), 0, 60);
			GameObject itemObj = (GameObject)Instantiate(itemLife, pos, Quaternion.identity);
		}else{
			CancelInvoke("CreateWeapon");
			CreateWeapon();
		}
		if(ProjectData.currentStatus == 4){
			Invoke("CreateLife",	 Random.Range(100.0f, 300.0f));
		}else{
			Invoke("CreateLife",	 Random.Range(60.0f, 90.0f));
		}
	}
}
