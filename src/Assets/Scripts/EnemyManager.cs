/*
 * Drives enemy and item spawning for a level from CSV tables under DataTable. Start branches on
 * ProjectData.currentStatus. Status 3 spawns one bonus-item creator. Status 4 loads enemyInfo and
 * starts three self-rescheduling Invoke chains whose delays are random and scale with time. Any
 * other status loads per-enemy HP and the selected stage's rows, then spawns them one row per
 * Invoke. Each spawned creator is set up only through SendMessage with DontRequireReceiver, so a
 * misspelled message name fails silently. The scheduled methods are reached by string name through
 * Invoke and CancelInvoke, so renaming one breaks its chain without a compile error.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {

	/// <summary>
	/// Start reads this when it computes every first delay, so it only takes effect if SetIntroTime
	/// runs before Start; until then it holds the default 0.
	/// </summary>
	private float introTime;
	private string[] enemyType;
	private int[] enemyNo;
	private int[] enemyAmount;
	private float[] createInterval;
	private float[] createPosX;
	private float[] rangeX;
	private float[] targetPosX;

	/// <summary>
	/// Index of the stage row to spawn next; CreateEnemyCreator advances it until it reaches
	/// totalAmount, which is the last row index.
	/// </summary>
	private int createNo;
	private int totalAmount;
	private float playTime;

	//for infinity mode -------------
	private int[] enemyAmountMin;
	private int[] enemyAmountMax;
	private int[] createNoForInfinity;
	//for infinity mode -------------

	public GameObject eCreatorTracker;
	public GameObject eCreatorFighter;
	public GameObject eCreatorShooter;
	public GameObject eCreatorBomb;
	public GameObject eCreatorRotate;
	public GameObject eCreatorStopShooter;
	public GameObject eCreatorUnique;
	public GameObject eCreatorBoss;
	public GameObject eCreatorMiddleBoss;
	public GameObject eCreatorItem;
	public GameObject eCreatorItemBonus;

	private bool createEnemy = true;
	public float ratioEnemyHpByStage = 0.03f;
	/// <summary>
	/// Subtracted from the level time inside the logarithm that sets the endless-spawn delay;
	/// AddTiming raises it.
	/// </summary>
	public float infinityCreateTiming;

	/// <summary>
	/// Parallel arrays filled by GetDataEnemyStatus, one entry per statusEnemy row; hpEnemyData
	/// holds the column for the selected constellation.
	/// </summary>
	private int[] indexEnemyData;
	private string[] typeEnemyData;
	private int[] noEnemyData;
	private int[] hpEnemyData;

	public float intervalCreateStone = 120f;

	void Start () {
		if(ProjectData.currentStatus != 3){
			if(ProjectData.currentStatus == 4){
				GetEnemyInfo();
				Invoke("CreateEnemyInfinityMode",introTime + Random.Range(2.0f,4.0f));
				Invoke("CreateBombInfinityMode",introTime + Random.Range(8.0f,15.0f));
				Invoke("CreateStone",intervalCreateStone + Random.Range(-15.0f,15.0f));
			}else{
				GetDataEnemyStatus();
				GetStageData(ProjectData.selectConstellation,ProjectData.selectStage);
				Invoke("CreateEnemyCreator",introTime + createInterval[createNo]);

				// This runs after GetStageData because the delay bound below uses the
				// ProjectData.playTime that GetStageData writes. Setting statusCashMob to -2 fails
				// the == 0 test, so later runs do not schedule this again. Example: a playTime of
				// 100 gives a delay between 5 and 80 seconds.
				if(ProjectData.statusCashMob == 0 && ProjectData.cashMobConstellationNo == ProjectData.selectConstellation && ProjectData.cashMobStageNo == ProjectData.selectStage){
					ProjectData.statusCashMob = -2;
					float timeRange = ProjectData.playTime * 0.8f;
					Invoke("CreateCashMob",Random.Range(5.0f,timeRange));
				}
				// Stage 1 gives 0; stage 5 gives 0.03 × 4 = 0.12 with the default ratio.
				ProjectData.ratioEnemyHpWithStage = ratioEnemyHpByStage * (ProjectData.selectStage-1);
			}
		}else{
			GetBonusStageData(ProjectData.selectConstellation);
		}
	}
	/// <summary>
	/// Each chain reschedules itself from inside its own method, so these cancels are what stop
	/// spawning; cancelling a name that has nothing pending does nothing.
	/// </summary>
	void CancelInvokeEnemyCreate(){
		CancelInvoke("CreateEnemyCreator");
		CancelInvoke("CreateEnemyInfinityMode");
		CancelInvoke("CreateBombInfinityMode");
		CancelInvoke("CreateStone");
		CancelInvoke("CreateCashMob");
	}
	void SetIntroTime(float f){
		introTime = f;
	}
	/// <summary>
	/// The casts unbox, so CSVReader must return each column as exactly int or string or the cast
	/// throws. The HP column is named after the selected constellation: constellation 2 reads
	/// column con2.
	/// </summary>
	void GetDataEnemyStatus(){
		string fileName = "DataTable/statusEnemy";
		List<Dictionary<string,object>> dataEndGame = CSVReader.Read(fileName);
		indexEnemyData = new int[dataEndGame.Count];
		typeEnemyData = new string[dataEndGame.Count];
		noEnemyData = new int[dataEndGame.Count];
		hpEnemyData = new int[dataEndGame.Count];
		string con = "con" + ProjectData.selectConstellation;
		for(int i=0; i<dataEndGame.Count; i++){
			indexEnemyData[i] = (int)(dataEndGame[i]["index"]);
			typeEnemyData[i] = (string)(dataEndGame[i]["type"]);
			noEnemyData[i] = (int)(dataEndGame[i]["no"]);
			hpEnemyData[i] = (int)(dataEndGame[i][con]);
		}
	}
	void GetBonusStageData(int m){
		// The file number is one below the constellation: constellation 3 reads
		// DataTable/stage2bonus. Only the first row's amount is used.
		string fileName = "DataTable/"+"stage"+(m-1).ToString()+"bonus";
		List<Dictionary<string,object>> dataStageBonus = CSVReader.Read(fileName);
		Vector3 pos = new Vector3(0f,0f,100f);
		GameObject eG = Instantiate(eCreatorItemBonus,pos,transform.rotation)as GameObject;
		int amountGem = (int)(dataStageBonus[0]["amount"]);
		eG.SendMessage("SetAmountGem",amountGem,SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Loads DataTable/stage{m}_{n} (stage2_5 for m 2 and n 5) into parallel arrays indexed by row.
	/// totalAmount is the last row index, not the row count. playTime adds up every interval, which
	/// is the whole schedule, since each interval is the gap after the previous spawn. Item rows
	/// add time but are left out of the enemy total sent to GameManager.
	/// </summary>
	void GetStageData(int m,int n){
		string fileName = "DataTable/" + "stage" + m.ToString()+"_"+n.ToString();
		List<Dictionary<string,object>> dataStage1_1 = CSVReader.Read(fileName);
		totalAmount = dataStage1_1.Count-1;
		enemyType = new string[dataStage1_1.Count];
		enemyNo = new int[dataStage1_1.Count];
		enemyAmount = new int[dataStage1_1.Count];
		createInterval = new float[dataStage1_1.Count];
		createPosX = new float[dataStage1_1.Count];
		rangeX = new float[dataStage1_1.Count];
		targetPosX = new float[dataStage1_1.Count];
		int totalEnemyCount = 0;
		for(int i=0; i<dataStage1_1.Count; i++){
			enemyType[i] = (string)(dataStage1_1[i]["type"]);
			enemyNo[i] = (int)(dataStage1_1[i]["no"]);
			enemyAmount[i] = (int)(dataStage1_1[i]["amount"]);
			createInterval[i] = (float)(dataStage1_1[i]["interval"]);
			createPosX[i] = (float)(dataStage1_1[i]["posX"]);
			rangeX[i] = (float)(dataStage1_1[i]["rangeX"]);
			targetPosX[i] = (float)(dataStage1_1[i]["targetX"]);
			playTime += createInterval[i];
			if(enemyType[i] != "item"){
				totalEnemyCount += enemyAmount[i];
			}
		}
		ProjectData.playTime = playTime + introTime;
		GameManager.instanceGameManager.SendMessage("SetEnemySum",totalEnemyCount,SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Spawns the creator for row createNo, then schedules itself for the next row after that row's
	/// interval; row 0's interval is instead added to introTime in Start. Boss and middle-boss rows
	/// spawn at z 70 instead of 61 and show the boss popup. Boss, middle-boss and item rows skip
	/// the HP assignment. The last row flags its creator as lastCreator and ends the chain.
	/// </summary>
	void CreateEnemyCreator () {
		Vector3 pos = new Vector3(createPosX[createNo],0.0f,61.0f);
		GameObject eC = null;
		bool firstIsEnemy = true;
		switch(enemyType[createNo]){
			case "tracker":
				eC = Instantiate(eCreatorTracker,pos,transform.rotation)as GameObject;
				break;
			case "fighter":
				eC = Instantiate(eCreatorFighter,pos,transform.rotation)as GameObject;
				break;
			case "shooter":
				eC = Instantiate(eCreatorShooter,pos,transform.rotation)as GameObject;
				break;
			case "bomb":
				eC = Instantiate(eCreatorBomb,pos,transform.rotation)as GameObject;
				break;
			case "rotate":
				eC = Instantiate(eCreatorRotate,pos,transform.rotation)as GameObject;
				break;
			case "sShooter":
				eC = Instantiate(eCreatorStopShooter,pos,transform.rotation)as GameObject;
				break;
			case "unique":
				eC = Instantiate(eCreatorUnique,pos,transform.rotation)as GameObject;
				break;
			case "boss":
				firstIsEnemy = false;
				pos = new Vector3(createPosX[createNo],0.0f,70.0f);
				eC = Instantiate(eCreatorBoss,pos,transform.rotation)as GameObject;
				GameManager.instanceGameManager.SendMessage("PopupAppearBoss");
				break;
			case "middleBoss":
				firstIsEnemy = false;
				pos = new Vector3(createPosX[createNo],0.0f,70.0f);
				eC = Instantiate(eCreatorMiddleBoss,pos,transform.rotation)as GameObject;
				GameManager.instanceGameManager.SendMessage("PopupAppearBoss");
				break;
			case "item":
				firstIsEnemy = false;
				eC = Instantiate(eCreatorItem,pos,transform.rotation)as GameObject;
				break;
		}
		if(firstIsEnemy){
			// no ends one past the index of the first statusEnemy row whose type matches, and
			// enemyNo is then added, so the row read is that index plus enemyNo. Example: a first
			// match at index 4 with enemyNo 2 gives no = 5 + 2 = 7 and reads hpEnemyData[6]. If no
			// type matches, no ends at the row count.
			int no = 0;
			for(int i=0; i<typeEnemyData.Length; i++){
				no++;
				if(enemyType[createNo] == typeEnemyData[i]){
					break;
				}
			}
			no += enemyNo[createNo];
			eC.GetComponent<EnemyCreator>().tempEnemyHP = hpEnemyData[no-1];
		}
		eC.SendMessage("EnemyType",enemyNo[createNo],SendMessageOptions.DontRequireReceiver);
		eC.SendMessage("AmountEnemy",enemyAmount[createNo],SendMessageOptions.DontRequireReceiver);
		eC.SendMessage("SetRandomRangeX", rangeX[createNo],SendMessageOptions.DontRequireReceiver);
		eC.SendMessage("SetTargetPos", targetPosX[createNo],SendMessageOptions.DontRequireReceiver);
		if(createNo < totalAmount){
			createNo++;
			Invoke("CreateEnemyCreator",createInterval[createNo]);
		}else{
			eC.GetComponent<EnemyCreator>().lastCreator = true;
			CancelInvoke("CreateEnemyCreator");
		}
	}

	/// <summary>
	/// Fills the same enemyType, enemyNo and rangeX arrays the stage path uses, here one entry per
	/// enemyInfo row. It also fills the amount bounds and the createNo keys that
	/// CreateEnemyInfinityMode searches.
	/// </summary>
	void GetEnemyInfo(){
		string fileName = "DataTable/" + "enemyInfo";
		List<Dictionary<string,object>> dataInformation = CSVReader.Read(fileName);
		enemyType = new string[dataInformation.Count];
		enemyNo = new int[dataInformation.Count];
		enemyAmountMin = new int[dataInformation.Count];
		enemyAmountMax = new int[dataInformation.Count];
		rangeX = new float[dataInformation.Count];
		createNoForInfinity = new int[dataInformation.Count];
		for(int i=0; i<dataInformation.Count; i++){
			enemyType[i] = (string)(dataInformation[i]["type"]);
			enemyNo[i] = (int)(dataInformation[i]["index"]);
			enemyAmountMin[i] = (int)(dataInformation[i]["amountMin"]);
			enemyAmountMax[i] = (int)(dataInformation[i]["amountMax"]);
			rangeX[i] = (float)(dataInformation[i]["rangeX"]);
			createNoForInfinity[i] = (int)(dataInformation[i]["createNo"]);
		}
	}

	/// <summary>
	/// Picks a createNo key i whose upper bound grows with level time t. While the row count
	/// exceeds floor(0.03 t), i is drawn from 2 to floor(0.03 t) + 3 and redrawn over the whole
	/// range if it overshoots. Example: t = 100 gives a floor of 3, so i is 2 to 6. After 60
	/// seconds a 10% roll opens the whole range. Integer Random.Range excludes its maximum, so i
	/// never reaches the row count.
	/// </summary>
	void CreateEnemyInfinityMode(){
		if(createEnemy){
			float posX = Random.Range(-27.0f,27.0f);
			Vector3 pos = new Vector3(posX,0.0f,61.0f);
			int i = 1;
			if(enemyNo.Length > (int)(Time.timeSinceLevelLoad * 0.03f)){
				i = Random.Range(2,(int)(Time.timeSinceLevelLoad * 0.03f)+4);
				if(i >= enemyNo.Length){
					i = Random.Range(2,enemyNo.Length);
				}
			}else{
				i = Random.Range(2,enemyNo.Length);
			}
			if(Time.timeSinceLevelLoad > 60f && Random.Range(0,100) < 10){
				i = Random.Range(2,enemyNo.Length);
			}
		
			// k is the row whose createNo equals i; if none matches, k stays at row 5.
			int k = 5;
			for(int j=0; j<createNoForInfinity.Length; j++){
				if(i == createNoForInfinity[j]){
					k = j;
					break;
				}
			}
			GameObject eC = null;
			// Unknown type strings fall back to the fighter creator, so every branch leaves eC
			// set.
			switch(enemyType[k]){
				case "tracker":
					eC = Instantiate(eCreatorTracker,pos,transform.rotation)as GameObject;
					break;
				case "fighter":
					eC = Instantiate(eCreatorFighter,pos,transform.rotation)as GameObject;
					break;
				case "shooter":
					eC = Instantiate(eCreatorShooter,pos,transform.rotation)as GameObject;
					break;
				case "bomb":
					eC = Instantiate(eCreatorBomb,pos,transform.rotation)as GameObject;
					break;
				case "rotate":
					eC = Instantiate(eCreatorRotate,pos,transform.rotation)as GameObject;
					break;
				case "sShooter":
					eC = Instantiate(eCreatorStopShooter,pos,transform.rotation)as GameObject;
					break;
				case "unique":
					eC = Instantiate(eCreatorUnique,pos,transform.rotation)as GameObject;
					break;
				default:
					eC = Instantiate(eCreatorFighter,pos,transform.rotation)as GameObject;
					break;
			}
			eC.SendMessage("EnemyType",enemyNo[k],SendMessageOptions.DontRequireReceiver);

			// This local hides the rangeX field, so the row's spread below is read through
			// this.rangeX.
			float rangeX = Random.Range(-35f,35f);
			eC.SendMessage("SetTargetPos",rangeX,SendMessageOptions.DontRequireReceiver);
			// The +1 is needed because integer Random.Range excludes its maximum; it makes
			// amountMax reachable.
			int cAmount = Random.Range(enemyAmountMin[k],enemyAmountMax[k]+1);
			eC.SendMessage("AmountEnemy",cAmount,SendMessageOptions.DontRequireReceiver);
			eC.SendMessage("SetRandomRangeX",this.rangeX[k],SendMessageOptions.DontRequireReceiver);
			// Gives about a 5% chance per spawn of an extra item creator of type 0.
			if(Random.Range(0,100) < 5){
				float posItemX = Random.Range(-23f,23f);
				Vector3 posItem = new Vector3(posItemX,0.0f,61.0f);
				GameObject eI = Instantiate(eCreatorItem,posItem,transform.rotation)as GameObject;
				eI.SendMessage("EnemyType",0,SendMessageOptions.DontRequireReceiver);
				eI.SendMessage("AmountEnemy",1,SendMessageOptions.DontRequireReceiver);
			}
		}
		// The call is rescheduled even when createEnemy is false, so the chain keeps running. The
		// delay shrinks logarithmically: with t minus infinityCreateTiming at 100, ln is about 4.6
		// and rangeTiming about 4.2, so the next call lands between 0.42 and 4.2 seconds.
		float rangeTiming = 8.8f - Mathf.Log(Time.timeSinceLevelLoad - infinityCreateTiming);
		float cInterval = Random.Range(rangeTiming*0.1f,rangeTiming);
		Invoke("CreateEnemyInfinityMode",cInterval);
	}
	void CreateBombInfinityMode(){
		if(createEnemy){
			float posX = Random.Range(-27.0f,27.0f);
			Vector3 pos = new Vector3(posX,0.0f,61.0f);
			GameObject eB = Instantiate(eCreatorBomb,pos,transform.rotation)as GameObject;
			eB.SendMessage("EnemyType",0,SendMessageOptions.DontRequireReceiver);
			eB.SendMessage("AmountEnemy",1,SendMessageOptions.DontRequireReceiver);
		}
		// The delay grows with level time: at t = 100 it is 10 + 2 plus -5 to 6, so 7 to 18
		// seconds.
		Invoke("CreateBombInfinityMode",Random.Range(-5.0f,6.0f) + 10f + Time.timeSinceLevelLoad * 0.02f);
	}
	void CreateStone(){
		// i is 1 or 2, since the integer maximum 3 is excluded.
		int i = Random.Range(1,3);
		float posX = Random.Range(-23f,23f);
		Vector3 posItem = new Vector3(posX,0.0f,61.0f);
		GameObject eI = Instantiate(eCreatorItem,posItem,transform.rotation)as GameObject;
		eI.SendMessage("EnemyType",i,SendMessageOptions.DontRequireReceiver);
		eI.SendMessage("AmountEnemy",1,SendMessageOptions.DontRequireReceiver);
		// Repeats until CancelInvokeEnemyCreate; with the default 120 each gap is 108 to 133
		// seconds.
		Invoke("CreateStone",intervalCreateStone + Random.Range(-12.0f,13.0f));
	}
	/// <summary>
	/// Start schedules this once; it sends item type 3 and does not reschedule itself.
	/// </summary>
	void CreateCashMob(){
		float posX = Random.Range(-23f,23f);
		Vector3 posItem = new Vector3(posX,0.0f,61.0f);
		GameObject eI = Instantiate(eCreatorItem,posItem,transform.rotation)as GameObject;
		eI.SendMessage("EnemyType",3,SendMessageOptions.DontRequireReceiver);
		eI.SendMessage("AmountEnemy",1,SendMessageOptions.DontRequireReceiver);
	}
	/// <summary>
	/// Sets the log offset to 70% of the current time, so right after this call the logarithm sees
	/// 0.3 t instead of t. Example at t = 200: ln 60 ≈ 4.09 gives rangeTiming ≈ 4.7, against about
	/// 3.5 when the offset is 0, which lengthens the gaps.
	/// </summary>
	void AddTiming(){
		infinityCreateTiming = Time.timeSinceLevelLoad * 0.7f;
	}
}
