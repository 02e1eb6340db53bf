/*
 * Runs the player side of a match. Start builds the fighter and wingmen chosen in ProjectData.
 * Update moves the fighter by mouse or touch drag and eases the wingmen toward their slots. The
 * class also keeps the bomb gauge, applies picked-up items and decides between a relay and game
 * over when the fighter dies. Private methods not called in this file, such as HitFighter,
 * GetItem, DestroyWingman, StartRelayGame, PauseGame and ResumeGame, can still be reached by name
 * through Unity's SendMessage. Much of the state it reads and writes is static on ProjectData,
 * shared with other scripts.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour {
	public wingman[] fighter = new wingman[1];
	public wingman[] wingmanType = new wingman[1];
	public weaponUnited[] weapon = new weaponUnited[1];
	public Vector3 startPosition = new Vector3(0, 0, 5);
	public Vector3[] wingmanPosition = new Vector3[4];
	public float dragSpeed = 0.06f;
	public float rangeX = 27f, rangeMinZ = -3f, rangeMaxZ = 45f;
	public float followSpeed = 8f;
	public GameObject shieldObject;
	public GameObject bombObject;
	public Vector3 bombPosition = new Vector3(0, 0, 30);
	public int bombGaugeMax = 1000;
	public UISlider sliderBomb;
	public UIButton buttonBomb;
	public GameObject explosionFighter;
	public GameObject enemyClear;
	public float weaponTime = 10f;
	public float relayClearTime = 0.5f;
	public float invincibleTime = 8f;
	public bool checkRent;

	private GameObject fighterObject;
	private GameObject[] wingmen;
	private GameObject shield;
	private weaponUnited currentWeapon;
	private int bombGauge;
	private bool bombFull;
	private bool dragLock;
	private Vector3 lastDragPosition;
	private int destroyedFighter;

	void Start () {
		CreateFighter();
		// The fighter is created first because CreateWingman places each wingman relative to its
		// position. wingmen gets one slot per wingmanPosition entry, so the scene's four positions
		// give four slots.
		wingmen = new GameObject[wingmanPosition.Length];
		// wingmanSelect is 1-based, hence the -1. The count is capped by the slot count, so a
		// level table value of 6 still yields only 4 wingmen when there are 4 slots.
		int level = ProjectData.wingmanLevel[ProjectData.wingmanSelect - 1];
		int amount = Mathf.Min(ProjectData.amountWingmanByLevel[level], wingmanPosition.Length);
		for(int i = 0; i < amount; i++){
			CreateWingman(i);
		}
		GameManager.instanceGameManager.SendMessage("FirstAmountWingman", amount);
		GameManager.instanceGameManager.SendMessage("CheckAmountWingman", amount);
		// Adding zero only syncs the slider and the bomb button with the starting gauge.
		ChargeBomb(0);
	}

	void CreateFighter () {
		// fighterSelect is 1-based. The messages go out in order, and StartFire comes last, after
		// the bullet type, interval, bullet count and level have been sent. The level is raised to
		// at least 1.
		wingman info = fighter[ProjectData.fighterSelect - 1];
		fighterObject = Instantiate(info.wingmanObject, startPosition, Quaternion.identity) as GameObject;
		fighterObject.SendMessage("SetPlayerController", gameObject);
		fighterObject.SendMessage("ApplyBulletType", info.bulletObject);
		fighterObject.SendMessage("ApplyIntervalBullet", info.intervalBullet);
		fighterObject.SendMessage("CreateBullet", info.amountBullet);
		fighterObject.SendMessage("LevelUpBullet", Mathf.Max(1, ProjectData.fighterLevel[ProjectData.fighterSelect - 1]));
		fighterObject.SendMessage("StartFire");
		SoundManager.instanceSoundManager.SendMessage("SetBulletSound", info.soundNo);
	}

	void CreateWingman (int slot) {
		wingman info = wingmanType[ProjectData.wingmanSelect - 1];
		// Wingmen spawn at startPosition plus their offset when there is no live fighter. Unity's
		// bool test also treats a destroyed object as absent.
		Vector3 pos = (fighterObject ? fighterObject.transform.position : startPosition) + wingmanPosition[slot];
		wingmen[slot] = Instantiate(info.wingmanObject, pos, Quaternion.identity) as GameObject;
		wingmen[slot].GetComponent<Wingman>().SetWingman(gameObject, info, Mathf.Max(1, ProjectData.wingmanLevel[ProjectData.wingmanSelect - 1]));
	}

	/// <summary>
	/// Counts occupied slots. A slot cleared by DestroyWingman or holding a destroyed object counts
	/// as empty.
	/// </summary>
	int AmountWingman () {
		int n = 0;
		for(int i = 0; i < wingmen.Length; i++){
			if(wingmen[i]) n++;
		}
		return n;
	}

	void Update () {
		if(!fighterObject){
			return;
		}
		Vector3 pointer = Input.mousePosition;
		bool pressed = Input.GetMouseButton(0);
		bool began = Input.GetMouseButtonDown(0);
		// A single touch replaces the mouse reading. Two or more touches leave the mouse values in
		// place.
		if(Input.touchCount == 1){
			Touch touch = Input.GetTouch(0);
			pointer = touch.position;
			pressed = touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled;
			began = touch.phase == TouchPhase.Began;
		}
		if(pressed && !dragLock){
			// On the press's first frame the position is only recorded, so the fighter does not
			// jump by the distance from the previous drag.
			if(!began){
				MoveFighter(pointer - lastDragPosition);
			}
			lastDragPosition = pointer;
		}
		// Wingmen keep following even while dragLock is set. At 60 fps the factor 1/60 * 8 closes
		// about 13% of the gap each frame.
		for(int i = 0; i < wingmen.Length; i++){
			if(wingmen[i]){
				Vector3 to = fighterObject.transform.position + wingmanPosition[i];
				wingmen[i].transform.position = Vector3.Lerp(wingmen[i].transform.position, to, Time.deltaTime * followSpeed);
			}
		}
	}

	void MoveFighter (Vector3 delta) {
		// Screen y maps to world z. A 100-pixel drag to the right moves 100 * 0.06 = 6 units in x,
		// and the result is then clamped to x in [-27, 27] and z in [-3, 45].
		Vector3 pos = fighterObject.transform.position + new Vector3(delta.x, 0, delta.y) * dragSpeed;
		pos.x = Mathf.Clamp(pos.x, -rangeX, rangeX);
		pos.z = Mathf.Clamp(pos.z, rangeMinZ, rangeMaxZ);
		fighterObject.transform.position = pos;
		if(delta.x != 0){
			fighterObject.SendMessage(delta.x > 0 ? "PlayAnimation" : "ReverseAnimation", SendMessageOptions.DontRequireReceiver);
		}
	}

	public void ChargeBomb (int n) {
		// The gauge is capped at bombGaugeMax, so 250 of 1000 shows as 0.25. bombFull is set only
		// on its first arrival at the cap, so the "bombFull" sound plays once until UseBomb clears
		// it.
		bombGauge = Mathf.Min(bombGauge + n, bombGaugeMax);
		sliderBomb.value = (float)bombGauge / bombGaugeMax;
		if(bombGauge >= bombGaugeMax && !bombFull){
			bombFull = true;
			SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "bombFull");
		}
		buttonBomb.isEnabled = bombFull;
	}

	public void UseBomb () {
		if(!bombFull || !fighterObject){
			return;
		}
		// The flag and the gauge are both reset before ChargeBomb(0), so the slider drops to zero
		// and the button disables. The bomb spawns at the fixed bombPosition, not at the fighter.
		bombFull = false;
		bombGauge = 0;
		ChargeBomb(0);
		GameObject bomb = Instantiate(bombObject, bombPosition, Quaternion.identity) as GameObject;
		bomb.GetComponent<WeaponBomb>().fullPower = true;
		ProjectData.countBomb++;
	}

	void HitFighter () {
		if(!fighterObject){
			return;
		}
		// Each hit removes one life. Only when lives reach zero is the fighter destroyed and
		// fighterObject cleared, which stops movement and FireWeapon.
		ProjectData._fighterLife--;
		PlaySound(SoundManager.instanceSoundManager.hitFighter);
		if(ProjectData._fighterLife > 0){
			return;
		}
		ProjectData.destoriedFighter++;
		PlaySound(SoundManager.instanceSoundManager.destroyFighter);
		if(explosionFighter){
			Instantiate(explosionFighter, fighterObject.transform.position, Quaternion.identity);
		}
		fighterObject.SendMessage("DestroyFighter");
		fighterObject = null;
		destroyedFighter++;
		// Status 4 relays to the next fighter while fewer have died than are owned. For example,
		// with 3 owned the first death gives 1 < 3 and sends ReadyRelayGame. Any other case stops
		// all fire and starts game over.
		if(ProjectData.currentStatus == 4 && destroyedFighter < OwnedFighter()){
			GameManager.instanceGameManager.SendMessage("ReadyRelayGame");
		}else{
			StopFire();
			GameManager.instanceGameManager.SendMessage("GameOverStart");
		}
	}

	int OwnedFighter () {
		int n = 0;
		// A fighter counts as owned when its level is 0 or more.
		for(int i = 0; i < ProjectData.fighterLevel.Length; i++){
			if(ProjectData.fighterLevel[i] >= 0) n++;
		}
		return n;
	}

	void StartRelayGame () {
		CreateFighter();
		dragLock = false;
		// The enemyClear copy is destroyed after relayClearTime, 0.5 s by default.
		Destroy(Instantiate(enemyClear), relayClearTime);
	}

	void DestroyWingman (GameObject obj) {
		for(int i = 0; i < wingmen.Length; i++){
			if(wingmen[i] == obj) wingmen[i] = null;
		}
		GameManager.instanceGameManager.SendMessage("CheckAmountWingman", AmountWingman());
		// Clears every slot holding that object, reports the new count and sets createWingmanItem.
		ProjectData.createWingmanItem = true;
	}

	void GetItem (int type) {
		// Type 5 is counted as a gem and returns before the general item count and sound.
		if(type == 5){
			ProjectData.countGetGem++;
			PlaySound(SoundManager.instanceSoundManager.getItemGem);
			return;
		}
		ProjectData.countGetItem++;
		PlaySound(SoundManager.instanceSoundManager.getItem);
		switch(type){
			case 1:
				StartWeapon();
				break;
			case 2:
				// Only one shield exists at a time. It is parented to the fighter so it moves with
				// it.
				if(!shield && fighterObject){
					shield = Instantiate(shieldObject, fighterObject.transform.position, Quaternion.identity) as GameObject;
					shield.transform.parent = fighterObject.transform;
				}
				break;
			case 3:
				// Fills only the first empty slot. With all slots full nothing is created, but the
				// count is still reported.
				for(int i = 0; i < wingmen.Length; i++){
					if(!wingmen[i]){
						CreateWingman(i);
						break;
					}
				}
				GameManager.instanceGameManager.SendMessage("CheckAmountWingman", AmountWingman());
				break;
			case 4:
				// Life is capped at 3.
				ProjectData._fighterLife = Mathf.Min(ProjectData._fighterLife + 1, 3);
				break;
			case 6:
				if(fighterObject){
					fighterObject.GetComponent<FighterMain>().invincible = true;
					// The pending StopInvincible is cancelled first, so a second pickup restarts
					// the full invincibleTime instead of ending at the first timer.
					CancelInvoke("StopInvincible");
					Invoke("StopInvincible", invincibleTime);
				}
				break;
			case 7:
				ChargeBomb(bombGaugeMax);
				break;
			case 8:
				GameObject[] enemy = GameObject.FindGameObjectsWithTag("Enemy");
				for(int i = 0; i < enemy.Length; i++){
					// Sends SpeedDown with 0 to every object tagged "Enemy". Receivers are
					// optional.
					enemy[i].SendMessage("SpeedDown", 0f, SendMessageOptions.DontRequireReceiver);
				}
				break;
			case 9:
				GameManager.instanceGameManager.getFighterStone++;
				break;
			case 10:
				GameManager.instanceGameManager.getWingmanStone++;
				break;
			case 11:
				ProjectData.statusCashMob = -1;
				break;
		}
	}

	void StopInvincible () {
		if(fighterObject){
			fighterObject.GetComponent<FighterMain>().invincible = false;
		}
	}

	void StartWeapon () {
		// Random.Range with ints excludes the maximum, so any index of weapon can be chosen. Both
		// pending invokes are cancelled first so an earlier weapon does not keep firing alongside
		// the new one. With interval 0.3 and weaponTime 10, about 33 missiles fire.
		currentWeapon = weapon[Random.Range(0, weapon.Length)];
		SoundManager.instanceSoundManager.SendMessage("SetWeaponSound", currentWeapon.soundNo);
		CancelInvoke("FireWeapon");
		CancelInvoke("StopWeapon");
		InvokeRepeating("FireWeapon", 0.1f, currentWeapon.interval);
		Invoke("StopWeapon", weaponTime);
	}

	void FireWeapon () {
		if(!fighterObject){
			return;
		}
		Vector3 pos = fighterObject.transform.position;
		GameObject missile = Instantiate(currentWeapon.weaponObject, pos, Quaternion.identity) as GameObject;
		// With no enemies the missile aims 60 units straight ahead. Otherwise it locks onto a
		// random one. The start point is offset up to 15 units sideways and 8 units forward.
		GameObject[] enemy = GameObject.FindGameObjectsWithTag("Enemy");
		Vector3 targetPos = pos + new Vector3(0, 0, 60);
		if(enemy.Length > 0){
			Transform target = enemy[Random.Range(0, enemy.Length)].transform;
			targetPos = target.position;
			missile.SendMessage("LockOnTarget", target, SendMessageOptions.DontRequireReceiver);
		}
		missile.SendMessage("LockOnTargetStart", pos + new Vector3(Random.Range(-15f, 15f), 0, 8), SendMessageOptions.DontRequireReceiver);
		missile.SendMessage("LockOnTargetEnd", targetPos, SendMessageOptions.DontRequireReceiver);
		PlaySound(SoundManager.instanceSoundManager.weaponAudio);
	}

	void PlaySound (AudioSource sound) {
		// Sounds play only when the sound option is ON.
		if(ProjectData.optionSound == (int)OPTION_ONOFF.ON){
			sound.Play();
		}
	}

	void StopWeapon () {
		// Cancels only the repeating FireWeapon. The fighter's and the wingmen's own fire are
		// stopped in StopFire.
		CancelInvoke("FireWeapon");
	}

	void StopFire () {
		if(fighterObject){
			fighterObject.SendMessage("StopFire");
		}
		for(int i = 0; i < wingmen.Length; i++){
			if(wingmen[i]) wingmen[i].SendMessage("StopFire");
		}
		StopWeapon();
	}

	void GameClearOutro () {
		// Locking the drag and stopping fire freezes the player's side during the clear sequence.
		dragLock = true;
		StopFire();
	}

	void PauseGame () {
		dragLock = true;
	}

	void ResumeGame () {
		dragLock = false;
	}
}
