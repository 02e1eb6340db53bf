/*
 * Generates random stage data as CSV text in a UILabel. GetEnemyInfo loads per-enemy limits from
 * the enemyInfo table at Start. MakeStageData writes the header, resets the weighting state and
 * calls CreateStage. CreateStage picks weighted enemy types, finds their table rows, rolls counts
 * and positions, and appends one line per spawn through CreateLine. It puts item lines at spaced
 * times and stops once the accumulated time passes playTime.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One weighted pick entry: enemyType indexes enemyTypeName, enemyNo offsets into that type's table
/// rows, and createRatio is its share of the random weight.
/// </summary>
[System.Serializable]
public class ToolStageMaker
{
    public int enemyType;
    public int enemyNo;
    public int createRatio;
}

public class ToolStageCreator : MonoBehaviour {
	public float intervalMin;
    public float intervalMax = 3f;
    public float playTime = 10;
    public float createRangeX = 25;
	
	public float ratioTrackingFighter = 50;
    public int amountItemGem = 5;
	
    public string[] enemyTypeName = new string[9];
    private string[] enemyType;
    private int[] enemyNo;
    private int[] enemyAmount;
    private float[] createInterval;
    private float[] createPosX;
    private float[] rangeX;
    private float[] targetPosX;
    private int[] enemyAmountMin;
    private int[] enemyAmountMax;

    private int[] createNoForInfinity;
    public ToolStageMaker[] enemy = new ToolStageMaker[1];
	
	private float timeTick;
	private float ratioSum = 0;
	private float ratioMin = 0, ratioMax = 0, ratioRandom = 0;
	
	private int countLine;
	
	public UILabel log;
	private string type = "type", no = "no", amount = "amount", interval = "interval", posX = "posX", rangeXrangeXname = "rangeX", targetX = "targetX";
	private bool createEnemy = true;
	
	void Start()
	{
		GetEnemyInfo();
	}
	
	void GetEnemyInfo()
	{
		string TableName = "DataTable/enemyInfo";
        List<Dictionary<string, object>> data = CSVReader.Read(TableName);
        enemyType = new string[data.Count];
        enemyNo = new int[data.Count];
        enemyAmountMin = new int[data.Count];
        enemyAmountMax = new int[data.Count];
        rangeX = new float[data.Count];
        createNoForInfinity = new int[data.Count];

        for (int i = 0; i < data.Count; i++)
        {
            // These are unboxing casts, so the reader must return exactly these types; a mismatch
            // throws InvalidCastException.
            enemyType[i] = ((string)(data[i]["type"]));
            enemyNo[i] = ((int)(data[i]["index"]));
            enemyAmountMin[i] = ((int)(data[i]["amountMin"]));
            enemyAmountMax[i] = ((int)(data[i]["amountMax"]));
            rangeX[i] = ((float)(data[i]["rangeX"]));
            createNoForInfinity[i] = ((int)(data[i]["createNo"]));
        }
	}
	
	public void MakeStageData()
	{
		log.text = type+","+no+","+amount+","+interval
			+","+posX+","+rangeXrangeXname+","+ targetX+","+playTime.ToString()+"\n";
		
		// ratioSum must be reset because CreateStage adds every createRatio to it; otherwise each
		// new run would keep inflating the total weight.
		ratioSum = 0;
		ratioMin = 0;
		ratioMax = 0;
		ratioRandom = 0;
		
		CreateStage();
	}
	#region ★ SettingEnemy
	void CreateStage()
	{
		timeTick = UnityEngine.Random.Range(1f, 2f);
		
		int amountItemInterval = 1;
		// Item slots divide playTime evenly: 10 s and 5 gems give one slot every 1.67 s.
		float intervalPerAmountItem = playTime/(amountItemGem + 1);
		
		for(int i=0; i < enemy.Length; i++)
		{
			ratioSum += enemy[i].createRatio;
		}
		
		// 600 caps the number of lines; normally the loop ends when timeTick passes playTime.
		for(int i =0; i < 600; i++) //ensure while not infinity loop
		{
			countLine ++;
			ratioRandom = UnityEngine.Random.Range(0, ratioSum);
			int typeNo = CaculateType();
			
			
			string selectedEnemyType = enemyTypeName[enemy[typeNo].enemyType];
			Debug.Log(selectedEnemyType);
			int selectedEnemyNo = enemy[typeNo].enemyNo;
				
			int getEnemyNumber = 0;
			// Finds the 1-based position of the first table row with the chosen type, then adds
			// enemyNo, so rows of one type must be contiguous. Example: rows a,a,b,b with type b
			// and enemyNo 1 give 3+1 = 4, which is index 3.
			for(int j=0; j < enemyType.Length; j++)
			{
				getEnemyNumber ++;
				if(selectedEnemyType == enemyType[j])
				{
					break;
				}
			}
			getEnemyNumber += selectedEnemyNo;
			Debug.Log("Enemy No: "+getEnemyNumber+" / "+selectedEnemyNo);
			// Integer Random.Range excludes its upper bound, hence the +1 to include amountMax.
			int createNumber = UnityEngine.Random.Range(enemyAmountMin[getEnemyNumber-1], enemyAmountMax[getEnemyNumber-1] + 1);
			
			float createInterval = UnityEngine.Random.Range(intervalMin, intervalMax);
			float randomPosX = UnityEngine.Random.Range(-createRangeX*0.8f, createRangeX*0.81f);
			float randomTargetX = UnityEngine.Random.Range(-createRangeX, createRangeX);
			float createPosX = 0;
			// Integer roll 0 to 9: 7, 8 or 9 (30%) uses the narrower random X; otherwise the
			// full-range target X is used.
			if(UnityEngine.Random.Range(0, 10) > 6)
			{
				createPosX = randomPosX;
			}
			else
			{
				createPosX = randomTargetX;
			}
			
			float enemyRangeX = rangeX[getEnemyNumber-1];
			float targetPosX = 35;
			// With probability (100 - ratioTrackingFighter)% the fixed target 35 is replaced by a
			// random X placed on the side opposite createPosX.
			if(UnityEngine.Random.Range(0f, 100f) > ratioTrackingFighter)
			{
				targetPosX = UnityEngine.Random.Range(0, createRangeX);
				if(createPosX > 0)
				{
					targetPosX = targetPosX * (-1);
				}
			}
			
			
			// Item slot n is due once timeTick passes n slot lengths, jittered by up to 80% of a
			// slot either way; while gems remain, that step writes an item line instead of an
			// enemy line.
			if(timeTick > intervalPerAmountItem*amountItemInterval + (UnityEngine.Random.Range(-intervalPerAmountItem*0.8f, intervalPerAmountItem*0.8f)))
			{
				
				if(amountItemGem >= amountItemInterval)
				{
					CreateLine(countLine, "item", 0, 1, createInterval, createPosX, 1, createPosX);
				}
				amountItemInterval++;
				
				
			}
			else
			{
				CreateLine(countLine, selectedEnemyType, selectedEnemyNo, createNumber, createInterval, createPosX, enemyRangeX, targetPosX);
			}
			
			
			// Time advances by the interval written on this line, so the intervals add up to
			// roughly playTime.
			timeTick += createInterval;
			if(timeTick > playTime)
			{
				break;
			}
		}
	}
	#endregion
	
	#region ★ enemy type caculator
	/// <summary>
	/// Walks cumulative bounds: weights 30, 50, 20 and a roll of 45 give bounds (30, 80) at index
	/// 1. The bounds are exclusive, so a roll exactly on a boundary, or no match, returns 0.
	/// </summary>
	int CaculateType()
	{
		int enemyTypeNo = 0;
		for(int i=0; i < enemy.Length; i++)
		{
			if(i == 0)
			{
				ratioMin = 0;
				ratioMax = enemy[i].createRatio;
			}
			else
			{
				ratioMin += enemy[i-1].createRatio;
				ratioMax += enemy[i].createRatio;
			}
			if(ratioRandom > ratioMin && ratioRandom < ratioMax)
			{
				enemyTypeNo = i;
				break;
			}
			else
			{
				enemyTypeNo = 0;
			}
		}
		return enemyTypeNo;
	}
	#endregion
	
	#region ★ create text
	/// <summary>
	/// Appends one CSV row: type, number and amount, then interval, X, rangeX (passed as _posZ) and
	/// target X with two decimals, plus a trailing comma.
	/// </summary>
	void CreateLine(int _index, string _type, int _no, int _amount, float _interval, float _posX, float _posZ, float _targetX)
	{
		log.text = log.text +_type
			+","+ _no.ToString()
			+","+ _amount.ToString()
			+","+ _interval.ToString("n2")
			+","+ _posX.ToString("n2")
			+","+ _posZ.ToString("n2")
			+","+ _targetX.ToString("n2")+",\n";
	}
	#endregion
}
