/*
 * Runs one in-game scene. It sets up the camera, HUD and popups for the mode in
 * ProjectData.currentStatus: 3 is the bonus stage, 4 is infinity, and any other value is a normal
 * stage. During play it tracks score, stage progress and the share of enemies destroyed. It then
 * drives the clear, game-over, pause and lobby flows. Other objects reach it through the static
 * instance and SendMessage. Most timing runs on Invoke, InvokeRepeating and coroutines, which
 * follow Time.timeScale, so the end-of-game paths set the scale back to 1 before they schedule
 * anything.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System;
using System.Globalization;
public class GameManager : MonoBehaviour
{


    /// <summary>
    /// Set in Awake, so each newly loaded GameManager overwrites it and it refers to the latest
    /// one.
    /// </summary>
    public static GameManager instanceGameManager = null;

    public GameObject languageManager;
	public Material bossMaterial;
	public Color bossColorWithBloom;
	public Color bossColorNotBloom;
	public GameObject lightObject;

    /// <summary>
    /// Screen height divided by width, stored by ChangeCameraFov and reused in Start to rebuild the
    /// bonus-stage field of view.
    /// </summary>
    float ratioWH;

    void Awake()
    {
        instanceGameManager = this;
        ChangeCameraFov();

        Application.targetFrameRate = 60;
        Time.timeScale = 1;
        // The same introTime later sets how long DisplayIntro keeps the intro popup alive, so the
        // enemy manager and the intro share one duration; DontRequireReceiver keeps the call
        // silent if nothing handles it.
        enemyManager.SendMessage("SetIntroTime", introTime, SendMessageOptions.DontRequireReceiver);

		if (ProjectData.rewardAd) {
		}


		// 보스의 블룸 이펙트
		if (ProjectData.optionBloomLight > 0) {
			// With bloom on, the boss material gets the bloom colour; with it off, the Bloom
			// component is disabled, a separate light object is spawned and the boss gets the
			// non-bloom colour.
			cameraMain.GetComponent<Bloom>().enabled = true;
			bossMaterial.color = bossColorWithBloom;
		} else {
			cameraMain.GetComponent<Bloom>().enabled = false;
			Instantiate(lightObject);
			bossMaterial.color = bossColorNotBloom;
		}
    }

    public GameObject playerControl;
    public GameObject enemyManager;
    public GameObject lbStageName;
    /// <summary>
    /// score is the running in-game score; addScore holds the end-of-run bonus, which
    /// DisplayClearData shows and SaveInfinityData recomputes.
    /// </summary>
    int score = 0, addScore;
    public UILabel scoreLabel;
    int totalGem;
    /// <summary>
    /// firstAmountWingman is the wingman count reported at the start and amountWingman the latest
    /// count; their difference decides star B in GameClear.
    /// </summary>
    int firstAmountWingman, amountWingman;

    int starSum;
    public int getFighterStone;
    public int getWingmanStone;

    public GameObject cameraMain;
    Vector3 cameraPos;
    public GameObject popupGameClear;
	public GameObject rank1;
	public GameObject rank2;
	public GameObject rank3;
	public GameObject effectNewRecord;
    public GameObject popupGameClearInfinityAndBonus;
    public UILabel lbPlaytime;
    public UILabel lbBeforeScoreInfinity;
    public UILabel lbAmountLestFighter;
    public GameObject popupIntro;
    public UILabel lbIntroTitle;
    public GameObject popupAppearBoss;
    public GameObject popupGameOver;
    public GameObject popupPause;
    public GameObject popupHelp;
    public GameObject popupCollider;
    public GameObject transitionManager;
    public GameObject objectNormalGame;
    public GameObject objectBonusGame;

    public float introTime = 3f;

    public GameObject backgroundPanel;
    Renderer backgroundRenderer;
    public Texture[] backgroundImage = new Texture[1];
    public GameObject backgroundWarpPanel;
    Renderer backgroundWarpRenderer;

    public UISlider sliderProgress;
    float progressRatio = 1f;
    public GameObject effectGameOver;

    public UILabel labelLog;

    /// <summary>
    /// While true, Update ignores the Escape key; it is set while a clear or game over is being
    /// scheduled or the scene is leaving, and cleared once the result popup is ready.
    /// </summary>
    bool backkyeLock = false;

    /// <summary>
    /// amountTakenFighter is the number of owned fighters, filled only by GetDataInfinityGame and
    /// used as the length of the inventory arrays.
    /// </summary>
    int amountTakenFighter;
    int amountDestroyFighter;
    /// <summary>
    /// Parallel arrays indexed by inventory slot: takenFighterNo holds 1-based fighter numbers,
    /// destroyFighter whether that fighter has already been lost in this infinity run.
    /// </summary>
    int[] takenFighterNo;
    bool[] destroyFighter;
    public GameObject inventoryFighter;
    GameObject[] _inventoryFighter;
    public GameObject inventorySelectionFighter;
    public GameObject popupSelectFighter;
    int selectInventoryFighter;

    public UISlider uiSliderDestroyEnemy;
    public UILabel uiLabelDestroyEnemy;
    /// <summary>
    /// Formatted with one decimal in the invariant culture, so it always uses a dot, parses back
    /// with Convert.ToSingle in SaveNormalGameResult and can be compared with the literal "100.0".
    /// </summary>
    string stringDestroyRatio = string.Empty;
    public GameObject statusStar;
    public GameObject statusGift;
    /// <summary>
    /// Destroyed share in percent that Update eases the slider toward and GameClear tests against
    /// 70 for star C.
    /// </summary>
    float toValueDestroyEnemy;
    int enemySum;
    /// <summary>
    /// onStatusStar lets the 70 % sound play only once; onStatusGift freezes StatusDestroyEnemy
    /// after 100 % is reached.
    /// </summary>
    bool onStatusStar = false, onStatusGift = false;

    /// <summary>
    /// Each is 0 or 1 depending on whether GameClear awarded that star, and each is written into
    /// the saved stage record.
    /// </summary>
    int starA, starB, starC;
    public GameObject inforRuleOfStar;
    public GameObject popupNetworkkNotReachable;

    /// <summary>
    /// Widens the vertical field of view on screens taller than about 16:9, adding 26 degrees per
    /// unit of height/width ratio above 1.778.
    /// </summary>
    void ChangeCameraFov()
    {
        float viewportWidth = Screen.width;
        float viewportHeight = Screen.height;
        ratioWH = viewportHeight / viewportWidth;
        if (ratioWH > 1.778f)
        {
            // Example: 1080 by 2340 gives 2340 / 1080 ≈ 2.167, which is 0.389 over the threshold
            // and adds about 10.1 degrees; 1080 by 1920 gives 1.7778, just under 1.778, so nothing
            // changes.
            cameraMain.GetComponent<Camera>().fieldOfView += (ratioWH - 1.778f) * 26;
        }
    }

	/// <summary>
	/// Moves the SphereCollider centre of every Player-tagged object that has one to (0, 50, 0);
	/// tempNoInvincible puts those centres back at the origin, and objects without a SphereCollider
	/// are skipped.
	/// </summary>
	public void tempInvincible(){
		
		GameObject[] playerOjbject = GameObject.FindGameObjectsWithTag("Player");
		for(int i=0; i<playerOjbject.Length; i++){
			if(playerOjbject[i].GetComponent<SphereCollider>()){
				playerOjbject[i].GetComponent<SphereCollider>().center = new Vector3(0,50,0);
			}
		}
	}

	public void tempNoInvincible(){
		
		GameObject[] playerOjbject = GameObject.FindGameObjectsWithTag("Player");
		for(int i=0; i<playerOjbject.Length; i++){
			if(playerOjbject[i].GetComponent<SphereCollider>()){
				playerOjbject[i].GetComponent<SphereCollider>().center = new Vector3(0,0,0);
			}
		}
	}

    void Start()
    {
        System.GC.Collect();
        AdMobManager.instanceAdmobManager.gameManager = this.gameObject;
        ProjectData.countPlayGame++;
        ProjectData.gameClear = false;
        // Every run starts with three lives; GameClear awards star A only if all three remain, and
        // ReadyRelayGame refills them for each new fighter.
        ProjectData._fighterLife = 3;


        // Zeroes the per-run counters in ProjectData, so the gem, bomb and kill tallies start from
        // nothing.
        ResetRewardData();
        scoreLabel.text = score.ToString();

        transitionManager.SetActive(true);
        transitionManager.SendMessage("PopupGameStart", 0.2f, SendMessageOptions.DontRequireReceiver);

        popupAppearBoss.SetActive(false);
        popupGameClear.SetActive(false);
        // Result buttons stay hidden until DisplayClearData reveals them at the end of its
        // sequence.
        popupGameClear.transform.Find("ButtonHome").gameObject.SetActive(false);
        popupGameClear.transform.Find("ButtonRewardAd").gameObject.SetActive(false);
        popupGameClearInfinityAndBonus.SetActive(false);
        Invoke("DisplayIntro", 1);

        sliderProgress.alpha = 0f;
        uiSliderDestroyEnemy.alpha = 0f;
		
		effectNewRecord.SetActive(false);
        popupGameOver.SetActive(false);
        popupPause.SetActive(false);
        popupHelp.SetActive(false);
        popupCollider.SetActive(false);
        popupSelectFighter.SetActive(false);

        effectGameOver.SetActive(false);


        // Builds a label such as "STAGE 2-5"; the same string is the PlayerPrefs key that
        // SaveNormalGameResult reads and writes.
        string stageNoString = "STAGE " + ProjectData.selectConstellation.ToString() + "-" + ProjectData.selectStage.ToString();

        // IF bonus stage
        if (ProjectData.currentStatus == 3)
        {
            stageNoString = "BONUS STAGE";
            lbStageName.GetComponent<UILabel>().text = stageNoString;

            // Bonus stage: the score label becomes fully transparent, the normal-game objects are
            // destroyed and the progress updates are cancelled, so neither slider moves.
            scoreLabel.color = new Color(0, 0, 0, 0);
            Destroy(objectNormalGame);
            objectBonusGame.SetActive(true);
            CancelInvoke("ProgressGamePlay");

			// The field of view is assigned outright rather than added to, so the widening Awake
			// already applied is not counted twice: a ratio of 2.167 gives 60 + 10.1 = 70.1.
			if(ratioWH > 1.778f){
				cameraMain.GetComponent<Camera>().fieldOfView = 60 + ((ratioWH - 1.778f) * 26);
			} else{
				cameraMain.GetComponent<Camera>().fieldOfView = 60;
			}
			cameraMain.GetComponent<Camera>().far = 3000;

            uiSliderDestroyEnemy.alpha = 0f;

            
            backgroundWarpRenderer = backgroundWarpPanel.GetComponent<Renderer>();
            // backgroundImage is indexed by selectConstellation − 1, so constellation numbers
            // start at 1 and must not exceed the array length.
            backgroundWarpRenderer.material.mainTexture = backgroundImage[ProjectData.selectConstellation - 1];
        }
        // IF Infinity Game
        else if (ProjectData.currentStatus == 4)
        {
            // Infinity game: the fighter inventory is built first, today's short date is stored in
            // ProjectData and PlayerPrefs, and one infinity-mode play is used up.
            GetDataInfinityGame();

            stageNoString = "INFINITY GAME";
            lbStageName.GetComponent<UILabel>().text = stageNoString;

            objectNormalGame.SetActive(true);
            ProjectData.dateInfinity = System.DateTime.Now.ToShortDateString();
            PlayerPrefs.SetString("dateInfinity", System.DateTime.Now.ToShortDateString());
            ProjectData.countInfinityMode--;

            
            // First autosave after 60 seconds, then every 10; GameOverInfinity and GotoLobby
            // cancel it.
            InvokeRepeating("SaveInfinityData", 60, 10);

            CancelInvoke("ProgressGamePlay");
            sliderProgress.value = 1;
            sliderProgress.alpha = 0;

            Destroy(objectBonusGame);

            // Random.Range with int arguments excludes the upper bound, so the index always falls
            // inside the texture array.
            int randNum = UnityEngine.Random.Range(0, backgroundImage.Length);
            backgroundRenderer = backgroundPanel.GetComponent<Renderer>();
            backgroundRenderer.material.mainTexture = backgroundImage[randNum];
        }
        // IF Normal Game
        else
        {
            lbStageName.GetComponent<UILabel>().text = stageNoString;
            objectNormalGame.SetActive(true);
            Destroy(objectBonusGame);
            sliderProgress.value = 0;
            sliderProgress.alpha = 1;
            uiSliderDestroyEnemy.value = 0;
            uiSliderDestroyEnemy.alpha = 1;

            uiSliderDestroyEnemy.value = 0;
            uiLabelDestroyEnemy.text = "0.0";

            statusStar.transform.localScale = Vector3.zero;
            statusGift.transform.localScale = Vector3.zero;


            // When a previous run already reached 100 %, the gift icon is drawn black with its
            // effect hidden, and DisplayClearData will not pay the gift reward again.
            if (ProjectData.beforeDestroyRatio == "100.0")
            {
                statusGift.GetComponent<UITexture>().color = Color.black;
                statusGift.transform.Find("effect").gameObject.transform.localScale = Vector3.zero;
            }


            // Every 0.3 s ProgressGamePlay advances the stage slider and refreshes the destroy
            // ratio, until GameClear or GameOver cancels it.
            InvokeRepeating("ProgressGamePlay", 0.3f, 0.3f);

            backgroundRenderer = backgroundPanel.GetComponent<Renderer>();
            backgroundRenderer.material.mainTexture = backgroundImage[ProjectData.selectConstellation - 1];
        }

        lbIntroTitle.text = stageNoString;

        SoundManager.instanceSoundManager.bulletAudio.volume = 0.5f;
        SoundManager.instanceSoundManager.weaponAudio.volume = 0.6f;


        // progressRatio keeps its initial 1 until this runs 0.2 s in, which is before the first
        // ProgressGamePlay tick at 0.3 s, so that tick already uses 1 / playTime.
        Invoke("SetProgressRatio", 0.2f);
        SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "start");
    }

    void SetProgressRatio()
    {
        // Turns seconds since load into a 0–1 fraction: with playTime 120, 60 s in gives 0.5.
        progressRatio = 1f / ProjectData.playTime;
    }

    void Update()
    {
        float toValue = toValueDestroyEnemy * 0.01f;
        // Each frame closes a share of the gap equal to deltaTime × 10; at 60 fps that is a sixth,
        // so jumps in the ratio show as a short slide.
        uiSliderDestroyEnemy.value = Mathf.Lerp(uiSliderDestroyEnemy.value, toValue, Time.deltaTime * 10f);

        // GetKey is true on every frame the key is held, so _forEscTime spaces reactions 0.5 s
        // apart; realtimeSinceStartup keeps counting while timeScale is 0, which lets Escape also
        // close the pause popup.
        if (Input.GetKey(KeyCode.Escape) && !backkyeLock)
        {
            //일시정지, 도움말 on, off
            if (!popupGameOver.activeSelf && !popupGameClear.activeSelf && !popupGameClearInfinityAndBonus.activeSelf && !popupSelectFighter.activeSelf && !popupHelp.activeSelf && !popupPause.activeSelf)
            {
                if (_forEscTime < Time.realtimeSinceStartup)
                {
                    _forEscTime = Time.realtimeSinceStartup + 0.5f;
                    PauseToggle();
                }
            }
            else
            {
                // With a popup open, each active popup gets its own action: pause resumes, help
                // closes, game over and the infinity/bonus result go to the lobby, and the normal
                // clear result saves first; the fighter selection popup ignores Escape.
                if (_forEscTime < Time.realtimeSinceStartup)
                {
                    _forEscTime = Time.realtimeSinceStartup + 0.5f;
                    if (popupPause.activeSelf)
                    {
                        PauseToggle();
                    }
                    if (popupHelp.activeSelf)
                    {
                        ClosePopupHelp();
                    }
                    if (popupGameOver.activeSelf)
                    {
                        GotoLobby();
                    }
                    if (popupGameClear.activeSelf)
                    {

                        GotoLobbyNormalGame();
                    }
                    if (popupGameClearInfinityAndBonus.activeSelf)
                    {
                        GotoLobby();
                    }
                    if (popupSelectFighter.activeSelf)
                    {

                    }
                }
            }
        }
    }
	/// <summary>
	/// Starts at 2, so Escape is ignored until two seconds of real time have passed since the
	/// application started.
	/// </summary>
	float _forEscTime = 2;

    #region Infinity Game

    /// <summary>
    /// Two passes over fighterLevel: the first counts owned fighters (level 0 or more) to size the
    /// arrays, the second stores their 1-based numbers; levels {2, -1, 0, 1} give three fighters
    /// and takenFighterNo {1, 3, 4}.
    /// </summary>
    void GetDataInfinityGame()
    {
        for (int i = 0; i < ProjectData.fighterLevel.Length; i++)
        { 
            if (ProjectData.fighterLevel[i] >= 0)
            {
                amountTakenFighter++;
            }
        }

        int inventoryIndex = 0;

        takenFighterNo = new int[amountTakenFighter];
        destroyFighter = new bool[amountTakenFighter];

        for (int i = 0; i < ProjectData.fighterLevel.Length; i++)
        {
            if (ProjectData.fighterLevel[i] >= 0)
            {
                takenFighterNo[inventoryIndex] = i + 1;
                destroyFighter[inventoryIndex] = false;
                inventoryIndex++;
            }
        }


        // The popup is enabled at zero scale so the slot copies can be parented under it without
        // showing, then disabled again at the end.
        popupSelectFighter.SetActive(true);
        popupSelectFighter.transform.localScale = Vector3.zero;

        _inventoryFighter = new GameObject[amountTakenFighter];

        for (int i = 0; i < amountTakenFighter; i++)
        {
            _inventoryFighter[i] = Instantiate(inventoryFighter);
            _inventoryFighter[i].transform.parent = inventoryFighter.transform.parent.transform;
            _inventoryFighter[i].transform.localScale = inventoryFighter.transform.localScale;
            // Slots fill a grid six wide with 140-unit spacing: slot 7 lands at x = 140, y = −140.
            float xPos = (i % 6) * 140;
            float yPos = (i / 6) * -140;
            _inventoryFighter[i].transform.localPosition = new Vector3(xPos, yPos, 0);

            string weaponIconName = "iconWeapon" + takenFighterNo[i].ToString();
            _inventoryFighter[i].transform.Find("icon").GetComponent<UISprite>().spriteName = weaponIconName;

            // A fighter at level 0 gets its status label set to "1".
            if (ProjectData.fighterLevel[takenFighterNo[i] - 1] == 0)
            {
                _inventoryFighter[i].transform.Find("labelStatus").GetComponent<UILabel>().text = "1";
            }
            // Each slot receives its inventory index, not its fighter number; SelectWeaponNo maps
            // the index back through takenFighterNo.
            _inventoryFighter[i].SendMessage("SetWeaponNo", i);
        }

        inventoryFighter.SetActive(false);
        popupSelectFighter.SetActive(false);
    }

    /// <summary>
    /// Runs when the current fighter is lost in infinity mode: lives refill, the lost fighter's
    /// slot is marked destroyed and selected, every destroyed slot shows its mark, the enemy
    /// manager gets AddTiming, and time slows while the selection popup is open.
    /// </summary>
    void ReadyRelayGame()
    {
        ProjectData._fighterLife = 3;

        for (int i = 0; i < amountTakenFighter; i++)
        {
            if (takenFighterNo[i] == ProjectData.fighterSelect)
            {
                destroyFighter[i] = true;
                // Selecting the lost slot means StartRelayGame refuses to start until a slot that
                // is not marked destroyed is chosen.
                SelectWeaponNo(i);
            }
        }

        for (int i = 0; i < amountTakenFighter; i++)
        {
            if (destroyFighter[i])
            {
                _inventoryFighter[i].transform.Find("DestoriedMark").gameObject.SetActive(true);
            }
        }


        enemyManager.SendMessage("AddTiming", SendMessageOptions.DontRequireReceiver);

        PopupOpenSelectFighter();
        InvokeRepeating("TimescaleToSlow", 0.1f, 0.1f);
    }

    /// <summary>
    /// Lowers the scale by 0.05 every 0.1 s until it is at or below 0.2, then stops; from 1 that
    /// takes about sixteen steps, and because InvokeRepeating follows the scale, the later steps
    /// come further apart in real time.
    /// </summary>
    void TimescaleToSlow()
    {
        if (Time.timeScale > 0.2f)
        {
            Time.timeScale -= 0.05f;
        }
        else
        {
            CancelInvoke("TimescaleToSlow");
        }
    }

    void SelectWeaponNo(int n)
    {
        // Stores the slot index and its fighter number, and moves the selection frame onto that
        // slot.
        selectInventoryFighter = n;
        ProjectData.fighterSelect = takenFighterNo[n];
        inventorySelectionFighter.transform.localPosition = _inventoryFighter[n].transform.localPosition;

    }

    public void StartRelayGame()
    {

        // Starts only if the chosen fighter is owned and its slot is not marked destroyed;
        // otherwise the press does nothing, and normal time is restored before the player resumes.
        if (ProjectData.fighterLevel[ProjectData.fighterSelect - 1] >= 0 && !destroyFighter[selectInventoryFighter])
        {
            Time.timeScale = 1;
            CancelInvoke("TimescaleToSlow");
            playerControl.SendMessage("StartRelayGame", SendMessageOptions.DontRequireReceiver);
            playerControl.SendMessage("ResetTween", SendMessageOptions.DontRequireReceiver);
            playerControl.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
            PopupCloseSelectFighter();
        }
    }

    public void PopupOpenSelectFighter()
    {
        popupSelectFighter.SetActive(true);
        popupSelectFighter.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
        popupCollider.SetActive(true);

    }

    public void PopupCloseSelectFighter()
    {
        popupSelectFighter.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
        popupCollider.SetActive(false);
    }

    #endregion

    void ProgressGamePlay()
    {
        float progressValue = Time.timeSinceLevelLoad * progressRatio;
        if (progressValue < 1)
        {
            sliderProgress.value = progressValue;
        }
        else
        {
            sliderProgress.value = 1f;
        }

        StatusDestroyEnemy();
    }

    /// <summary>
    /// Adds n to the score, shows it with thousands separators and, outside the bonus stage, passes
    /// the same amount to the player's bomb charge.
    /// </summary>
    public void GetPoint(int n)
    {
        score = score + n;
        scoreLabel.text = score.ToString("n0");
        if (ProjectData.currentStatus != 3)
        {
            playerControl.GetComponent<PlayerController>().ChargeBomb(n);
        }
    }

    public void CountDestoryEnemy(int n)
    {
        // Kills accumulate in ProjectData, where StatusDestroyEnemy and GameClear read them;
        // ResetRewardData zeroes the count at the start of each run.
        ProjectData.destroiedEnemy += n;
    }

    void SetEnemySum(int n)
    {
        // enemySum is the denominator of the destroy ratio; SetEnemySum replaces it and
        // AddEnemySum extends it.
        enemySum = n;
    }

    void AddEnemySum(int n)
    {
        enemySum += n;
    }

    /// <summary>
    /// Recomputes the destroyed share, shows the star from 70 % and the gift at 100 %, and updates
    /// the label the slider belongs to.
    /// </summary>
    void StatusDestroyEnemy()
    {
        // After 100 % is reached, the ratio, label and icons stay frozen, so later kills cannot
        // push the value past 100 or replay the sound.
        if (onStatusGift)
        {
            return;
        }
        // Example: 35 kills out of 50 enemies gives 70.0, which shows the star and plays
        // "destroy70" once; 50 out of 50 gives 100, which also shows the gift and plays
        // "destroy100".
        toValueDestroyEnemy = (ProjectData.destroiedEnemy * 100f) / enemySum;
        stringDestroyRatio = toValueDestroyEnemy.ToString("n1", CultureInfo.InvariantCulture);
        if (toValueDestroyEnemy < 70)
        {
            statusStar.transform.localScale = Vector3.zero;
        }
        else
        {
            statusStar.transform.localScale = Vector3.one;
            statusStar.transform.Find("effect").gameObject.SetActive(true);
            if (!onStatusStar)
            {
                onStatusStar = true;
                SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "destroy70");
            }
            if (toValueDestroyEnemy < 100)
            {
                statusGift.transform.localScale = Vector3.zero;
            }
            else
            {
                onStatusGift = true;
                toValueDestroyEnemy = 100f;
                stringDestroyRatio = "100.0";
                statusGift.transform.localScale = Vector3.one;
                statusGift.transform.Find("effect").gameObject.SetActive(true);
                SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "destroy100");
            }
        }
        uiLabelDestroyEnemy.text = stringDestroyRatio;
    }

    void ReadyGameClear()
    {
        // Checks for the clear every 2 s, starting 2 s after this call.
        InvokeRepeating("CheckGameClear", 2, 2);
    }

    void CheckGameClear()
    {
        // The clear waits until no object tagged Enemy remains, then schedules GameClear 1.2 s
        // later, locks Escape and turns on the blocking collider.
        GameObject[] enemyObject = GameObject.FindGameObjectsWithTag("Enemy");
        if (enemyObject.Length > 0)
        {
            return;
        }
        CancelInvoke("CheckGameClear");
        Invoke("GameClear", 1.2f);
        backkyeLock = true;
        // 원점클릭 방지 온
        popupCollider.SetActive(true);
    }

    /// <summary>
    /// Skips the enemy check: 2 s later DoForceGameClear schedules GameClear after another 1.2 s,
    /// so the result arrives 3.2 s after this call.
    /// </summary>
    void ForceGameClear()
    {
        CancelInvoke("CheckGameClear");
        backkyeLock = true;
        Invoke("DoForceGameClear", 2);
    }

    void DoForceGameClear()
    {
        Invoke("GameClear", 1.2f);
        popupCollider.SetActive(true);
    }

    void AddAmountGem(int n)
    {
        // Running total of gems offered in the stage; the result popups show the count collected
        // over this total.
        totalGem += n;
    }

    void FirstAmountWingman(int n)
    {
        firstAmountWingman = n;
    }

    void CheckAmountWingman(int n)
    {
        amountWingman = n;
    }

    void GameClear()
    {
		
		// Resets the scale first, so the Invokes and WaitForSeconds in the result sequence run at
		// normal speed even after a slowdown.
		Time.timeScale = 1;
		
		// Nothing is awarded when no lives remain; only the progress updates are cancelled.
		if (ProjectData._fighterLife > 0) {
			ProjectData.gameClear = true;
			ProjectData.removeEnemies += Convert.ToUInt32 (ProjectData.destroiedEnemy);
		
		
			if (ProjectData.currentStatus < 3) {
				if (ProjectData._fighterLife >= 3) {
					starSum++;
					starA = 1;
					inforRuleOfStar.transform.Find ("checkA").gameObject.SetActive (true);
				}

				// Star B example: 5 wingmen at the start and 3 left means 2 lost, which still
				// earns the star; losing 3 does not.
				int deadCount = firstAmountWingman - amountWingman;
				if (deadCount <= 2) {
					starSum++;
					starB = 1;
					inforRuleOfStar.transform.Find ("checkB").gameObject.SetActive (true);
				}
				if (toValueDestroyEnemy >= 70) {
					starSum++;
					starC = 1;
					inforRuleOfStar.transform.Find ("checkC").gameObject.SetActive (true);
				}



				// Each star adds the base score once more: 10,000 points with two stars gives
				// addScore 20,000 and a final score of 30,000.
				addScore = score * starSum;

				score += addScore;

				ProjectData.scoreSum += Convert.ToUInt32 (score);

				// "[555555]" is an NGUI colour tag, so the "/total" part is drawn in grey.
				popupGameClear.transform.Find ("Label_GetGem").gameObject.GetComponent<UILabel> ().text = ProjectData.countGetGem.ToString () + "[555555]/" + totalGem.ToString ();

				if (score > ProjectData.beforeScore) {
					effectNewRecord.SetActive (true);
					Invoke ("SoundNewRecord", 2.8f);
				}

                popupGameClear.SetActive(true);
				Invoke ("EffectGameClear", 0.2f);

                StartCoroutine("DisplayClearData");

				if (ProjectData.statusCashMob > 0) {
					ProjectData.statusCashMob--;
				}
				
			} else {
				// Status 3 or above goes to the bonus result; no stars or score multiplier apply
				// there.
				ClearBonusGame ();
			}
            playerControl.SendMessage("GameClearOutro");
            SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "gameClear");
        }
        CancelInvoke("ProgressGamePlay");
    }

    /// <summary>
    /// Reveals the result step by step with WaitForSeconds at the scale GameClear set to 1: about
    /// 3.4 s in all, or 4.4 s when the gift is paid, with Escape locked until the home button
    /// appears.
    /// </summary>
    IEnumerator DisplayClearData()
    {
        popupGameClear.transform.Find("Label_DestroyEnemy").gameObject.GetComponent<UILabel>().text = stringDestroyRatio + "%";
        // The 30-cash gift is paid only when this run reached 100 %, the saved best was not
        // already "100.0", and the formatted ratio is exactly "100.0".
        if (onStatusGift && ProjectData.beforeDestroyRatio != "100.0" && stringDestroyRatio == "100.0")
        {
            SaveAsset("cash", 30);
            yield return new WaitForSeconds(1.0f);
            statusGift.GetComponent<TweenPosition>().enabled = true;
        }

        yield return new WaitForSeconds(1.0f);
        if (starA == 1)
        {
            rank1.SetActive(true);
            SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "star");
        }

        yield return new WaitForSeconds(0.3f);
        if (starB == 1)
        {
            rank2.SetActive(true);
            SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "star");
        }

        yield return new WaitForSeconds(0.3f);
        if (starC == 1)
        {
            rank3.SetActive(true);
            SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "star");
        }

        yield return new WaitForSeconds(0.3f);
        popupGameClear.transform.Find("Label_AddScore").gameObject.GetComponent<UILabel>().text = "x " + starSum.ToString();

        yield return new WaitForSeconds(0.2f);
        UILabel labelAddScore = popupGameClear.transform.Find("Label_AddScore").gameObject.GetComponent<UILabel>();
        // The label's second line shows the bonus points under the "x N" multiplier.
        labelAddScore.text = labelAddScore.text + "\n" + addScore.ToString("n0");

        yield return new WaitForSeconds(0.3f);
        popupGameClear.transform.Find("Label_Score").gameObject.SetActive(true);
        popupGameClear.transform.Find("Label_Score").gameObject.GetComponent<UILabel>().text = score.ToString("n0");
        SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "score");

        yield return new WaitForSeconds(0.9f);
		popupGameClear.transform.Find("ButtonRewardAd").gameObject.SetActive(true);
		
        yield return new WaitForSeconds(0.1f);
		popupGameClear.transform.Find("ButtonHome").gameObject.SetActive(true);
		

        backkyeLock = false;
    }

	//신기록 효과
    void SoundNewRecord()
    {
        SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "meteor");
    }
	//기스이팩이나옴
    public void DisplayGetRewardGift()
    {
        // Shows the gift reward inside the clear popup, hides the gift icon and plays the reward
        // sound.
        popupGameClear.transform.Find("rewardDestroyAll").gameObject.SetActive(true);
        statusGift.SetActive(false);
        SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "getReward");
    }

	//정상 클리어 되었을 때 데이터 저장
    void SaveNormalGameResult()
    {
        // A byte key is derived by hashing a fixed string with MD5; each method here that writes
        // through SecurityPlayerPrefs repeats the same derivation.
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] vs = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));

        if (ProjectData.currentStatus < 3)	// Normal Game
        {
            // Stage records hold seven '&'-separated fields: date, best score, star A, star B,
            // star C, the all-stars flag, and the best destroy ratio.
            string keyStageNo = "STAGE " + ProjectData.selectConstellation.ToString() + "-" + ProjectData.selectStage.ToString();
            string resultSaveScore = string.Empty;
            // 스테이지 최고 점수 갱신
            if (score > ProjectData.beforeScore)
            {
                ProjectData.beforeScore = 99999999;
                // A new best score rebuilds the whole record with today's date and this run's
                // stars.
                string getStar = "0";
                float beforeRatio = 0;
                switch (ProjectData.currentStatus)
                {
                    // First clear: all stars count toward the total, and the all-stars flag is set
                    // when three are earned.
                    case 1:				//First Clear
                        if (starSum >= 3)
                        {
                            getStar = "1";
                        }
                        ProjectData.starSum += starSum;
                        break;
                    case 2:				//Score Challeng
                        // Score challenge: the saved record is split and the star total changes by
                        // the difference, so saved stars 1, 0, 1 with three stars now add 3 − 2 =
                        // 1; this path expects a saved record with at least seven fields.
                        string[] beforeSaveStageResult;
                        beforeSaveStageResult = PlayerPrefs.GetString(keyStageNo).Split('&');
                        int beforeStarA = Convert.ToInt16(beforeSaveStageResult[2]);
                        int beforeStarB = Convert.ToInt16(beforeSaveStageResult[3]);
                        int beforeStarC = Convert.ToInt16(beforeSaveStageResult[4]);

                        ProjectData.starSum += (starSum - (beforeStarA + beforeStarB + beforeStarC));

                        // Once set, the all-stars flag keeps its saved value.
                        if (starSum >= 3 && beforeSaveStageResult[5] == "0")
                        {
                            getStar = "1";
                        }
                        else
                        {
                            getStar = beforeSaveStageResult[5];
                        }
                        beforeRatio = Convert.ToSingle(beforeSaveStageResult[6], CultureInfo.InvariantCulture);
                        break;
                }


                // The better ratio is kept: a saved 85.5 and 72.0 this run store 85.5.
                float ratio = Convert.ToSingle(stringDestroyRatio, CultureInfo.InvariantCulture);
                float ratioFinal = Mathf.Max(beforeRatio, ratio);
                resultSaveScore = DateTime.Now.ToShortDateString() + "&" + score.ToString() + "&" + starA.ToString() + "&" + starB.ToString() + "&" + starC.ToString() + "&" + getStar + "&" + ratioFinal.ToString("n1", CultureInfo.InvariantCulture);
                SecurityPlayerPrefs.SetString("starSum", ProjectData.starSum.ToString(), vs);

                if(ProjectData.currentStatus == 1 && ProjectData.selectConstellation == 1)
                {
                    IGAWBootstrap.IGWManager.AdbrixFirstChapterClear(ProjectData.selectStage);
                }
            }
            else
            {
                // No new best score: the first six saved fields stay as they are, and only the
                // ratio may rise.
                string[] beforeSaveStageResult;
                beforeSaveStageResult = PlayerPrefs.GetString(keyStageNo).Split('&');
                float beforeRatio = Convert.ToSingle(beforeSaveStageResult[6], CultureInfo.InvariantCulture);
                float ratio = Convert.ToSingle(stringDestroyRatio, CultureInfo.InvariantCulture);
                float ratioFinal = Mathf.Max(beforeRatio, ratio);
                resultSaveScore = beforeSaveStageResult[0] + "&" + beforeSaveStageResult[1] + "&" + beforeSaveStageResult[2] + "&" + beforeSaveStageResult[3] + "&" + beforeSaveStageResult[4] + "&" + beforeSaveStageResult[5] + "&" + ratioFinal.ToString("n1", CultureInfo.InvariantCulture);
            }
            PlayerPrefs.SetString(keyStageNo, resultSaveScore);
            // Gems, the score total and the kill total are saved on every normal clear, whether or
            // not the best score changed.
            SaveAsset("gem", ProjectData.countGetGem);
            SecurityPlayerPrefs.SetString("scoreSum", ProjectData.scoreSum.ToString(), vs);
            SecurityPlayerPrefs.SetString("removeEnemies", ProjectData.removeEnemies.ToString(), vs);
        }
    }

	//상점에서 썼다가 어디갔다 돌아오면 변동 된 재화 정보들 플레이어 프리프스에 저장
    void SaveAsset(string type, int value)
    {
        // Adds the amount to the matching ProjectData total and writes the new total through
        // SecurityPlayerPrefs; a type other than "gem", "fStone", "wStone" or "cash" changes
        // nothing.
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] vs = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));

        switch (type)
        {
            case "gem":
                ProjectData.gemSum += value;
                SecurityPlayerPrefs.SetString("gemSum", ProjectData.gemSum.ToString(), vs);
                break;
            case "fStone":
                ProjectData.fStoneSum += value;
                SecurityPlayerPrefs.SetString("fStoneSum", ProjectData.fStoneSum.ToString(), vs);
                break;
            case "wStone":
                ProjectData.wStoneSum += value;
                SecurityPlayerPrefs.SetString("wStoneSum", ProjectData.wStoneSum.ToString(), vs);
                break;
            case "cash":
                ProjectData.cashSum += value;
                SecurityPlayerPrefs.SetString("cashSum", ProjectData.cashSum.ToString(), vs);
                break;
        }
    }

    void ClearBonusGame()
    {
        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] vs = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));

        // Bonus result: the gem label moves to (0, −40) and shows collected over offered, the gems
        // are saved at once, and the infinity-only parts and the score label are hidden.
        popupGameClearInfinityAndBonus.transform.Find("Label_GetGem").gameObject.transform.localPosition = new Vector3(0, -40, 0);
        popupGameClearInfinityAndBonus.transform.Find("Label_GetGem").gameObject.GetComponent<UILabel>().text = ProjectData.countGetGem.ToString() + "[555555]/" + totalGem.ToString();
		SaveAsset("gem", ProjectData.countGetGem);

		popupGameClearInfinityAndBonus.transform.Find("InfinityMode").gameObject.SetActive(false);
        popupGameClearInfinityAndBonus.transform.Find("Label_Score").gameObject.SetActive(false);
        popupGameClearInfinityAndBonus.SetActive(true);
        popupCollider.SetActive(true);
    }

    void EffectGameClear()
    {
        // Spawns a random effect and its paired glow at a random spot (x from −28 to 28, z from −3
        // to 65), then reschedules itself 0.08 to 0.5 s later until GoRobby cancels it; the glow
        // array shares the index, so it needs at least as many entries as effectGameClear.
        int randNo = UnityEngine.Random.Range(0, effectGameClear.Length);
        Vector3 randomPosition = new Vector3(UnityEngine.Random.Range(-28f, 28f), 0, UnityEngine.Random.Range(-3f, 65f));
        UnityEngine.Object clone = Instantiate(effectGameClear[randNo], randomPosition, Quaternion.identity);
        UnityEngine.Object clone2 = Instantiate(effGlowGameClear[randNo], randomPosition, Quaternion.identity);
        Invoke("EffectGameClear", UnityEngine.Random.Range(0.08f, 0.5f));
    }

    public GameObject[] effectGameClear = new GameObject[3];
    public GameObject[] effGlowGameClear = new GameObject[3];

    void GameOverStart()
    {
        // Locks Escape, restores normal time and blocks clicks, then shows the game-over result
        // one second later.
        backkyeLock = true;
        Time.timeScale = 1;
        // 원점클릭 방지 온
        popupCollider.SetActive(true);
        Invoke("GameOver", 1.0f);
    }

    public void GameOver()
    {
		
		
		backkyeLock = false;

        // IF Normal Game
        if (ProjectData.currentStatus != 4)
        {
			// Normal and bonus runs get the regular game-over popup, which also sends the player
			// to the lobby by itself after 20 s.
			ProjectData.gameClear = false;
            effectGameOver.SetActive(true);
            popupGameOver.SetActive(true);
            ResetRewardData();
            CancelInvoke("ProgressGamePlay");
            CancelInvoke("CheckGameClear");
            Invoke("GotoLobby", 20);


            // cash mob
            if (ProjectData.statusCashMob > 0 && sliderProgress.value > 0.5f)
            {
                ProjectData.statusCashMob--;
            }
            if (ProjectData.statusCashMob == -1)
            {
                ProjectData.statusCashMob = -2;
            }

            // Adjust ButtonHome Position
            float adjustX = popupGameOver.transform.Find("ButtonRestart").gameObject.transform.localPosition.x * -1;
            float adjustY = popupGameOver.transform.Find("ButtonRestart").gameObject.transform.localPosition.y;
            // Rented-fighter runs and the bonus stage offer no restart, so home is centred and
            // restart hidden; otherwise home mirrors restart, so restart at x = 150 puts home at x
            // = −150.
            if (playerControl.GetComponent<PlayerController>().checkRent || ProjectData.currentStatus == 3)
            {
                popupGameOver.transform.Find("ButtonHome").gameObject.transform.localPosition = new Vector3(0, adjustY, 0);
                popupGameOver.transform.Find("ButtonRestart").gameObject.SetActive(false);
            }
            else
            {
                popupGameOver.transform.Find("ButtonHome").gameObject.transform.localPosition = new Vector3(adjustX, adjustY, 0);
                popupGameOver.transform.Find("ButtonRestart").gameObject.SetActive(true);
            }

            CancelInvoke("ProgressGamePlay");
            SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "gameOver");
        }
        //Infinity Game
        else
        {
            if (sliderProgress.value > 0.5f)
            {
                amountDestroyFighter++;
            }

            GameOverInfinity();
            SoundManager.instanceSoundManager.SendMessage("UiSoundGameResult", "gameOver");
        }
    }

    #region Button

	public void RestartGame()
    {
        // Both buttons are disabled so a second press cannot schedule another reload; the scene
        // reloads 1 s later, after the transition starts closing.
        AdmobControl();
        Time.timeScale = 1;
        transitionManager.SendMessage("popupClose", 0f, SendMessageOptions.DontRequireReceiver);
        Invoke("Restart", 1);
        popupGameOver.transform.Find("ButtonHome").gameObject.GetComponent<UIButton>().isEnabled = false;
        popupGameOver.transform.Find("ButtonRestart").gameObject.GetComponent<UIButton>().isEnabled = false;
        SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "startButton");
    }

    void Restart()
    {
        Application.LoadLevel("3_inGame");
    }

    /// <summary>
    /// Ends an infinity run: stops the autosave, shows the previous best and the play time, records
    /// a new best if there is one, saves this run's gems and stones, and reveals the popup through
    /// DisplayInfinityClearData.
    /// </summary>
    void GameOverInfinity()
    {
        CancelInvoke("SaveInfinityData");

        MD5 md5 = new MD5CryptoServiceProvider();
        byte[] vs = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));
        popupGameClearInfinityAndBonus.transform.Find("InfinityMode").gameObject.SetActive(true);


        lbBeforeScoreInfinity.text = ProjectData.beforeScore.ToString("n0");
        ProjectData.playTimeInfinity = (int)Time.timeSinceLevelLoad;
        // Example: 125 s of play shows "02:05".
        float minute = Mathf.Floor(ProjectData.playTimeInfinity / 60f);
        float seconds = Mathf.RoundToInt(ProjectData.playTimeInfinity % 60f);
        string getPlaytime = string.Format("{0:00}", minute) + ":" + string.Format("{0:00}", seconds);
        lbPlaytime.text = getPlaytime;

        if (score > ProjectData.beforeScore)
        {
            // A new best is shown in place of the old one and stored as the infinity high score
            // together with the play time, and the clear effects play.
            lbBeforeScoreInfinity.text = score.ToString("n0");
            ProjectData.highScoreInfinity = (uint)score;
            SecurityPlayerPrefs.SetString("highScoreInfinity", ProjectData.highScoreInfinity.ToString(), vs);
            PlayerPrefs.SetInt("playTimeInfinity", ProjectData.playTimeInfinity);
            ProjectData.newRecordInfinity = true;
            effectNewRecord.SetActive(true);
			Invoke ("EffectGameClear", 0.2f);
        }

        // Gems, fighter stones and wingman stones from this run are shown and added to the saved
        // totals.
        popupGameClearInfinityAndBonus.transform.Find("Label_GetGem").gameObject.GetComponent<UILabel>().text = ProjectData.countGetGem.ToString();
        SaveAsset("gem", ProjectData.countGetGem);
        popupGameClearInfinityAndBonus.transform.Find("InfinityMode/Label_GetFighterStone").gameObject.GetComponent<UILabel>().text = getFighterStone.ToString();
        SaveAsset("fStone", getFighterStone);
        popupGameClearInfinityAndBonus.transform.Find("InfinityMode/Label_GetWingmanStone").gameObject.GetComponent<UILabel>().text = getWingmanStone.ToString();
        SaveAsset("wStone", getWingmanStone);

        popupGameClearInfinityAndBonus.transform.Find("Button_Home").gameObject.SetActive(false);
        popupGameClearInfinityAndBonus.SetActive(true);
		popupCollider.SetActive (true);
		effectGameOver.SetActive (true);

        StartCoroutine("DisplayInfinityClearData");

    }

    /// <summary>
    /// The score appears 0.9 s after the popup and the home button 1 s after that.
    /// </summary>
    IEnumerator DisplayInfinityClearData()
    {
        yield return new WaitForSeconds(0.9f);
        popupGameClearInfinityAndBonus.transform.Find("Label_Score").gameObject.SetActive(true);
        popupGameClearInfinityAndBonus.transform.Find("Label_Score").gameObject.GetComponent<UILabel>().text = score.ToString("n0");

        yield return new WaitForSeconds(1.0f);
        popupGameClearInfinityAndBonus.transform.Find("Button_Home").gameObject.SetActive(true);
    }

    /// <summary>
    /// Periodic and final save of infinity progress: the projected score is score + score ×
    /// toValueDestroyEnemy, stored as the high score only if it beats ProjectData.beforeScore;
    /// 1,000 points with a value of 2 projects 3,000.
    /// </summary>
    void SaveInfinityData()
    {
        ProjectData.playTimeInfinity = (int)Time.timeSinceLevelLoad;

        // For display Lobby or Gameover Result
        float posRatio = toValueDestroyEnemy;
        addScore = (int)(score * posRatio);
        int tempVS = score + addScore;
        if (tempVS > ProjectData.beforeScore)
        {
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] vs = md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));

            ProjectData.highScoreInfinity = (uint)tempVS;
            SecurityPlayerPrefs.SetString("highScoreInfinity", ProjectData.highScoreInfinity.ToString(), vs);
            PlayerPrefs.SetInt("playTimeInfinity", ProjectData.playTimeInfinity);
        }
    }

    #endregion

    #region Bouttons

    public void OpenPopupHelp()
    {
        // Freezes time while help is shown.
        Time.timeScale = 0;
        popupHelp.SetActive(true);
    }

    public void ClosePopupHelp()
    {
        // With the scale back at 1, the PauseToggle call takes its pausing branch, so closing help
        // returns to the pause popup with time stopped again.
        Time.timeScale = 1;
        popupHelp.SetActive(false);
        PauseToggle();
    }

    public void GotoLobbyNormalGame()
    {
        // Saves before leaving, so the stage record and any doubled gem count are written.
        SaveNormalGameResult();
        GotoLobby();
    }

    public void GotoLobbyFromPause()
    {
        // Leaving from pause drops this run's counters before the lobby loads.
        ResetRewardData();
        GotoLobby();
    }

    void ResetRewardData()
    {
        ProjectData.countGetGem = 0;
        ProjectData.countBomb = 0;
        ProjectData.destroiedEnemy = 0;
        ProjectData.destoriedBoss = 0;
        ProjectData.destoriedFighter = 0;
        ProjectData.countGetItem = 0;
    }

	//VideoReward
	public void WatchVideoRewardAd()
	{
        AdMobManager.instanceAdmobManager.ShowRewardBasedVideoAd();
	}

    void VideoRewardOpend()
    {
        // Disables the reward button once the ad opens, so it cannot be started twice.
        popupGameClear.transform.Find("ButtonRewardAd").gameObject.GetComponent<UIButton>().isEnabled = false;
    }

    void CompleteVideoRewarded()
    {
        // Doubles the gems collected this run and redraws the label; the doubled count is what
        // SaveNormalGameResult later adds to the saved total.
        ProjectData.countGetGem *= 2;
        popupGameClear.transform.Find("Label_GetGem").gameObject.GetComponent<UILabel>().text = ProjectData.countGetGem.ToString() + "[555555]/" + totalGem.ToString();
        popupGameClear.transform.Find("effectDoubleGem").gameObject.SetActive(true);
        SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "getReward");
    }

    /// <summary>
    /// Sets the scale to 1 so the delayed GoRobby runs on time, saves infinity data at once, shows
    /// the star rules after a cleared normal stage, stops players, enemies and bosses, and leaves
    /// after 1.8 s when the rules are shown or 0.6 s otherwise.
    /// </summary>
    public void GotoLobby()
    {
        AdmobControl();
        Time.timeScale = 1;
        backkyeLock = true;

        if (ProjectData.currentStatus == 4)
        {
            CancelInvoke("SaveInfinityData");
            CancelInvoke("TimescaleToSlow");
            SaveInfinityData();
        }
        else if (ProjectData.currentStatus != 3 && ProjectData.gameClear)
        {
            inforRuleOfStar.SetActive(true);
        }

        playerControl.SendMessage("SetBaseColor", SendMessageOptions.DontRequireReceiver);
        enemyManager.SendMessage("CancelInvokeEnemyCreate");

        // Every Player-tagged object with a SphereCollider stops firing and has its collider
        // disabled before the scene closes.
        GameObject[] playerObject = GameObject.FindGameObjectsWithTag("Player");
        for (int i = 0; i < playerObject.Length; i++)
        {
            if (playerObject[i].GetComponent<SphereCollider>())
            {
                playerObject[i].SendMessage("StopFire", SendMessageOptions.DontRequireReceiver);
                playerObject[i].GetComponent<SphereCollider>().enabled = false;
            }
        }
        GameObject[] bossObject = GameObject.FindGameObjectsWithTag("Boss");
        for (int i = 0; i < bossObject.Length; i++)
        {
            bossObject[i].SendMessage("NormalColor", SendMessageOptions.DontRequireReceiver);
        }

        transitionManager.SendMessage("popupClose", 0f, SendMessageOptions.DontRequireReceiver);

        if (inforRuleOfStar.activeSelf)
        {
            Invoke("GoRobby", 1.8f);
        }
        else
        {
            Invoke("GoRobby", 0.6f);
        }

        popupGameOver.transform.Find("ButtonHome").gameObject.GetComponent<UIButton>().isEnabled = false;
        popupGameOver.transform.Find("ButtonRestart").gameObject.GetComponent<UIButton>().isEnabled = false;
        SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene", "lobby");
    }

    void GoRobby()
    {
        // The effect loop is cancelled before this object is destroyed and the lobby scene is
        // loaded.
        CancelInvoke("EffectGameClear");
        Destroy(this.gameObject);
        Application.LoadLevel("2_Lobby");
    }

    #endregion

    void DisplayIntro()
    {
        popupIntro.SetActive(true);
        SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "intro");
        // The intro popup is destroyed introTime seconds after it appears, the same delay sent to
        // the enemy manager in Awake.
        Destroy(popupIntro, introTime);
    }

    void PopupAppearBoss()
    {
        // The boss warning appears only when the stage is more than 90 % through.
        if (sliderProgress.value > 0.9f)
        {
            popupAppearBoss.SetActive(true);
            SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "raidBoss");
        }
    }

    public void AdmobControl()
    {
        // Random.Range(0, 3) picks 0, 1 or 2 before the ad manager checks its value.
        ProjectData.admobRandom = UnityEngine.Random.Range(0, 3);

        AdMobManager.instanceAdmobManager.CheckAdmobValue();
    }

    public int amountPauseTip = 2;

    public void PauseToggle()
    {
        // Any scale above 0.5 counts as running, so at the 0.2 relay slowdown a call takes the
        // resume branch and sets 1; pausing stops time, shows one random tip from displayTip0 to
        // displayTip(amountPauseTip − 1) and blocks clicks, and resuming hides every tip.
        if (Time.timeScale > 0.5f)
        {
            Time.timeScale = 0;
            playerControl.SendMessage("PauseGame", SendMessageOptions.DontRequireReceiver);
            popupPause.SetActive(true);
            string objectName = "displayTip" + UnityEngine.Random.Range(0, amountPauseTip).ToString();
            popupPause.transform.Find(objectName).gameObject.SetActive(true);
            popupPause.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
            popupCollider.SetActive(true);
        }
        else
        {
            Time.timeScale = 1;
            playerControl.SendMessage("ResumeGame", SendMessageOptions.DontRequireReceiver);
            for (int i = 0; i < amountPauseTip; i++)
            {
                popupPause.transform.Find("displayTip" + i.ToString()).gameObject.SetActive(false);
            }
            popupPause.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
            popupCollider.SetActive(false);
        }
        SoundManager.instanceSoundManager.SendMessage("UiSoundGamePlaying", "pause");
    }

    void NetworkNotReachable()
    {
        popupNetworkkNotReachable.SetActive(true);
        popupNetworkkNotReachable.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
        // The network popup closes itself 2 s later in scaled time.
        Invoke("ClosePopupReward", 2f);
    }

    void ClosePopupReward()
    {
        popupNetworkkNotReachable.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Going to the background pauses only when no popup is open, so an open result or menu is
        // left as it is; coming back triggers a garbage collection.
        if (pauseStatus)
        {
            if (!popupGameOver.activeSelf && !popupGameClear.activeSelf && !popupGameClearInfinityAndBonus.activeSelf && !popupSelectFighter.activeSelf && !popupHelp.activeSelf && !popupPause.activeSelf)
            {
                PauseToggle();
            }
        }
        else
        {
            System.GC.Collect();
        }
    }

    //TEMP DEBBUGG
    public void TempTimeScaleUp()
    {
        // These helpers step the scale by 0.2 or reset it to 1.
        Time.timeScale += 0.2f;
    }

    public void TempTimeScaleDown()
    {
        Time.timeScale -= 0.2f;
    }

    public void TempTimeScaleOne()
    {
        Time.timeScale = 1;
    }

}
