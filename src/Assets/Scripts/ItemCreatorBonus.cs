/*
 * Runs a bonus phase in which the spawner jumps to random x positions at z 100. It drops gems from
 * createPos while the count set by SetAmountGem stays positive, and spawns shrunken meteors at
 * random intervals. At zero, both stop and ReadyGameClear goes to the GameManager 2 s later.
 */
using UnityEngine;

public class ItemCreatorBonus : MonoBehaviour {

	public float rangePosX = 20;
	public float createTick = 0.2f;
	public float speedMoving = 1;

	private Transform thisTransform;
	private int amountGem = 0;
	private int amountWingmanStone = 0;
	private int amountFighterStone = 0;
	public Transform createPos;
	private float posX;
	public GameObject itemBonusGem;
	public GameObject enemyMeteor;

	// Use this for initialization
	void Start () {
		thisTransform = transform;
		Invoke("RandomPos", 1);
		Invoke("CreateGem", 1.2f);
		Invoke("RandomCreateEnemy", 3);
	}

	void RandomCreateEnemy()
	{
		// Meteors reach 5 units past the spawner's range, e.g. -25 to 25 for rangePosX 20.
		float rpx = Random.Range(-rangePosX-5, rangePosX+5);
		Vector3 randPos = new Vector3(rpx, 0, 100);
		GameObject enemyObj = (GameObject)Instantiate(enemyMeteor, randPos, thisTransform.rotation);
		enemyObj.transform.localScale *= 0.7f;
		float randTick = Random.Range(0.2f, 1.2f);
		Invoke("RandomCreateEnemy", randTick);
	}

	/// <summary>
	/// Must run within 1.2 s of Start, or the first CreateGem sees zero and ends the phase at once.
	/// </summary>
	void SetAmountGem(int n){
		amountGem = n;
		GameManager.instanceGameManager.SendMessage("AddAmountGem", amountGem);
	}

	void RandomPos()
	{
		posX = Random.Range(-rangePosX, rangePosX);
		thisTransform.position = new Vector3(posX, 0, 100);
		CancelInvoke("RandomPos");
		float randTick = Random.Range(0.3f, 2.0f);
		Invoke("RandomPos", randTick);
	}

	void CreateGem(){
		if(amountGem > 0){
			int rand = Random.Range(0, 10);
			// An int Range of 0 to 10 excludes 10, so 8 of 10 outcomes drop a gem and use up one
			// of the count.
			if(rand < 8) {
				amountGem--;
				Vector3 randPos = new Vector3(createPos.position.x + Random.Range(-1,1.0f), createPos.position.y, createPos.position.z);
				Instantiate(itemBonusGem, randPos, Quaternion.identity);
			}
			// Arguments are swapped, so the next tick falls between half of createTick and
			// createTick, e.g. 0.1 to 0.2 s.
			float tick = Random.Range(createTick, createTick*0.5f);
			Invoke("CreateGem", tick);
		}else
		{
			CancelInvoke("CreateGem");
			CancelInvoke("RandomCreateEnemy");
			Invoke("ReadyGameClear", 2);
		}
	}

	void ReadyGameClear()
	{
		GameManager.instanceGameManager.SendMessage("ReadyGameClear", SendMessageOptions.DontRequireReceiver);
	}

}
