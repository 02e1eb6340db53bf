/*
 * Drives a boss that glides in, stops, and then sways side to side while its weak points take
 * damage that is pooled into one health bar. Start links each weak point back to this object and
 * schedules timed steps with Invoke: StopMove, DamageStart, the weak-point marks and the model
 * animation. Once DamageStart arms the weak points, StartPhaseMode and StopPhaseMode take turns,
 * tinting the shared material and sending ChangeInterval. ApplyDamage switches to the permanent
 * LastPhaseMode when health falls under 20%. ZeroHP counts weak points down and, after the last,
 * either forwards the message to messageReciver or awards points, spawns effects and forces a game
 * clear.
 */
using UnityEngine;

public class Boss : MonoBehaviour {
	
	#region ★ extern object
	public GameObject messageReciver;
	public GameObject progressHp;
	public GameObject enemyBomb;
	public GameObject explosion;
	public GameObject glowPlane;
	public GameObject pointMark;
	private GameObject effectPhaseMode;
	#endregion
	
	#region ★ initialize
	private Transform thisTransform;
	private Vector3 direction;
	public int hp = 1;
	/// <summary>
	/// Pooled health of all weak points, set in Start to hp times the weak-point count; ApplyDamage
	/// subtracts from it.
	/// </summary>
	private int sumHp = 1;
	/// <summary>
	/// Kept as a float so the ratio in ApplyDamage divides in floating point instead of truncating
	/// to 0.
	/// </summary>
	private float startHpForProgress = 1;
	public int bombDamage = 1000;
    public int getPoint = 21;
	
	public float stopMove = 3;
	public float aniStart = 5;
	public float damageStart = 6;
	public float speed = 2;
	float _speed;
	public float shiftValue = 5;
	public float shiftFrequency = 1;
	float shiftXto;
	/// <summary>
	/// Inspector values of shiftValue and shiftFrequency captured in Start, so each phase mode
	/// scales from the originals and StopPhaseMode restores them.
	/// </summary>
	float startShiftValue = 1;
	float startShiftFrequency = 1;
	
	public GameObject modelObject;
	
	bool damageOn;
	int amountWeakPoint;
	public GameObject[] weakPoint = new GameObject[1];
	public GameObject weakPointMark;
	public float weakDspTime = 5;
	
	float subTime;
	Vector3 fightPosition;
	
	public int soundDestroy;
	
	int phaseMode;
	Color colorPhaseMode = new Color(0.94f, 0.39f, 0.9f, 1);
	public bool speedChangePhaseMode = true;
	
	public Material materialBoss;
	public bool additiveMaterial;
	Color colorNormal;
	#endregion
	
	#region ★ check Boss Color
	/// <summary>
	/// Stores the material's starting tint so phase modes and ZeroHP can restore it; additive
	/// materials keep it in _TintColor instead of the main color.
	/// </summary>
	void CheckBossColor(){
		if(additiveMaterial)
		{
			colorNormal = materialBoss.GetColor("_TintColor");
		}
		else{colorNormal = materialBoss.color;}
	}
	#endregion
	#region ★ phase mode
	/// <summary>
	/// Phase 1 lasts 10 seconds: sway is 1.2 times wider and faster, the ChangeInterval receiver
	/// gets 0.5, and StopPhaseMode is scheduled to undo it.
	/// </summary>
	void StartPhaseMode(){
		phaseMode = 1;
		if(speedChangePhaseMode)
		{
			shiftFrequency = startShiftFrequency*1.2f;
			shiftValue = startShiftValue*1.2f;
		}
		gameObject.SendMessage("ChangeInterval", 0.5f, SendMessageOptions.DontRequireReceiver);
		if(additiveMaterial)
		{
			materialBoss.SetColor("_TintColor", colorPhaseMode);
		}
		else{materialBoss.color = colorPhaseMode;}
		effectPhaseMode.SetActive(true);
		SoundManager.instanceSoundManager.PlayEtcAudio(0);
		Invoke("StopPhaseMode", 10f);
	}
	/// <summary>
	/// Restores normal sway, interval 2 and tint, then schedules the next phase 1 after 7 to 15
	/// seconds, so the two methods loop until cancelled.
	/// </summary>
	void StopPhaseMode(){
		phaseMode = 0;
		if(speedChangePhaseMode)
		{
			shiftFrequency = startShiftFrequency;
			shiftValue = startShiftValue;
		}
		gameObject.SendMessage("ChangeInterval", 2f, SendMessageOptions.DontRequireReceiver);
		if(additiveMaterial)
		{
			materialBoss.SetColor("_TintColor", colorNormal);
		}
		else{materialBoss.color = colorNormal;}
		effectPhaseMode.SetActive(false);
		float wait = Random.Range(7f, 15f);
		Invoke("StartPhaseMode", wait);
	}
	/// <summary>
	/// Phase 2 schedules no timer, so once entered it lasts for the rest of the fight, at 1.5 times
	/// sway and interval 0.3.
	/// </summary>
	void LastPhaseMode(){
		phaseMode = 2;
		if(speedChangePhaseMode)
		{
			shiftFrequency = startShiftFrequency*1.5f;
			shiftValue = startShiftValue*1.5f;
		}
		gameObject.SendMessage("ChangeInterval", 0.3f, SendMessageOptions.DontRequireReceiver);
		if(additiveMaterial)
		{
			materialBoss.SetColor("_TintColor", colorPhaseMode);
		}
		else{materialBoss.color = colorPhaseMode;}
		effectPhaseMode.SetActive(true);
		SoundManager.instanceSoundManager.PlayEtcAudio(0);
	}
	#endregion
	
	#region ★ awake & start
	void Awake()
	{
		thisTransform = transform;
	}
	void Start () {
		// Each weak point must carry a BossWeakPoint component; this gives it a reference back to
		// the boss.
		for(int i=0; i < weakPoint.Length; i++)
		{
			weakPoint[i].GetComponent<BossWeakPoint>().bossMain = gameObject;
		}
		CheckBossColor();
		
		// Expects a child named effectPhaseMode; it stays hidden until a phase mode starts.
		effectPhaseMode = thisTransform.Find("effectPhaseMode").gameObject;
		effectPhaseMode.SetActive(false);
		
		amountWeakPoint = weakPoint.Length;
		// Example: hp 100 with 3 weak points gives sumHp 300, which is also the full-bar value.
		sumHp = hp*amountWeakPoint;
		startHpForProgress = sumHp;
		_speed = speed;
		
		direction = new Vector3(0, 0, 1);
		startShiftValue = shiftValue;
		startShiftFrequency = shiftFrequency;
		Invoke("StopMove", stopMove);
		Invoke("DamageStart", damageStart);
		
		Invoke("WeakPointMarkOn", weakDspTime);
		if(modelObject)
		{
			modelObject.GetComponent<Animation>().Stop();
			Invoke("AniPlay", aniStart);
		}
	}
	/// <summary>
	/// Setting the target speed to 0 makes Update ease _speed down instead of halting at once.
	/// </summary>
	void StopMove(){
		speed = 0;
	}
	void AniPlay(){
		modelObject.GetComponent<Animation>().Play();
	}
	#endregion
	
	#region ★ damageStart
	/// <summary>
	/// Copies hp and bombDamage onto each weak point and enables its colliders, then freezes the
	/// current position as the centre of the sway and starts the phase cycle.
	/// </summary>
	void DamageStart(){
		damageOn = true;
		// Measuring from this moment starts the sine in Update at phase 0, so the sway begins at
		// the centre.
		subTime = Time.timeSinceLevelLoad;
		fightPosition = thisTransform.position;
		for(int i=0; i < weakPoint.Length; i++)
		{
			weakPoint[i].GetComponent<BossWeakPoint>().hp = hp;
			weakPoint[i].GetComponent<BossWeakPoint>().bombDamage = bombDamage;
			
			if(weakPoint[i].GetComponent<SphereCollider>())
			{
				weakPoint[i].GetComponent<SphereCollider>().enabled = true;
			}
			if(weakPoint[i].GetComponent<BoxCollider>())
			{
				weakPoint[i].GetComponent<BoxCollider>().enabled = true;
			}
		}
		float wait = Random.Range(8f, 15f);
		Invoke("StartPhaseMode", wait);
	}
	#endregion
	#region ★ WeakPointMarkOn
	void WeakPointMarkOn(){
		for(int i=0; i < weakPoint.Length; i++)
		{
			GameObject newMark = Instantiate(weakPointMark, weakPoint[i].transform.position, Quaternion.identity) as GameObject;
			newMark.GetComponent<TrackingPosition>().refTransform = weakPoint[i].transform;
			Destroy(newMark, 2.7f);
		}
	}
	#endregion
	
	
	#region ★ applyDamage & ZeroHp
	/// <summary>
	/// Bar height is sumHp over the starting total; for example 59 of 300 gives 0.197, under 0.2,
	/// which triggers the last phase. The check sits inside the progressHp test, so without a bar
	/// the last phase never starts.
	/// </summary>
	public void ApplyDamage(int n){
		sumHp -= n;
		if(progressHp)
		{
			float ratio = sumHp/startHpForProgress;
			progressHp.transform.localScale = new Vector3(1, ratio, 1);
			if(ratio < 0.2f)
			{
				if(phaseMode == 1)
				{
					// StopPhaseMode resets the tint and schedules a new StartPhaseMode, so the
					// cancels must come after it.
					StopPhaseMode();
					CancelInvoke("StartPhaseMode");
					CancelInvoke("StopPhaseMode");
					LastPhaseMode();
				}
				else if(phaseMode == 0)
				{
					CancelInvoke("StartPhaseMode");
					CancelInvoke("StopPhaseMode");
					LastPhaseMode();
				}
			}
		}
	}
	/// <summary>
	/// Each call lowers the weak-point count; only when it reaches 0 does the boss restore its tint
	/// and finish.
	/// </summary>
	void ZeroHP(){
		amountWeakPoint -= 1;
		if(amountWeakPoint <= 0)
		{
			if(additiveMaterial)
			{
				materialBoss.SetColor("_TintColor", colorNormal);
			}
			else{materialBoss.color = colorNormal;}
			SoundManager.instanceSoundManager.PlayExplosionSoundLarge(soundDestroy);
			// With a receiver set, the boss passes its defeat on and is not destroyed here;
			// otherwise it scores, spawns the bomb and effects, removes the remaining weak points
			// and forces the game clear.
			if(messageReciver){messageReciver.SendMessage("ZeroHP", SendMessageOptions.DontRequireReceiver);}
			else{
				ProjectData.destoriedBoss += 1;
				GameManager.instanceGameManager.GetPoint(getPoint);
        		GameManager.instanceGameManager.CountDestoryEnemy(1);

	            Instantiate(enemyBomb, new Vector3(0,0,40), Quaternion.identity);
	            Instantiate(explosion, thisTransform.position, Quaternion.identity);
				Instantiate(glowPlane, thisTransform.position, Quaternion.identity);
				Instantiate(pointMark, thisTransform.position, Quaternion.identity);
				
				for(int i=0; i < weakPoint.Length; i++)
				{
					if(weakPoint[i]){Destroy(weakPoint[i]);}
				}
				
				GameManager.instanceGameManager.SendMessage("ForceGameClear");
				Destroy(gameObject);
			}
		}
	}
	#endregion
	
	/// <summary>
	/// Before DamageStart the boss moves along local +Z while _speed eases toward speed. Afterwards
	/// x follows shiftValue times sin(shiftFrequency times seconds since DamageStart), smoothed by
	/// Lerp. Example: with shiftValue 5 and frequency 1, after about 1.57 s the target offset is 5.
	/// </summary>
	void Update () {
		if(!damageOn)
		{
			_speed = Mathf.Lerp(_speed, speed, Time.deltaTime);
			thisTransform.Translate(direction*_speed*Time.deltaTime);
		}
		else{
			float newValueX = shiftValue*Mathf.Sin(shiftFrequency*(Time.timeSinceLevelLoad - subTime));
			
			shiftXto = Mathf.Lerp(shiftXto, newValueX, Time.deltaTime*3);
			thisTransform.position = fightPosition + new Vector3(shiftXto, 0, 0);
		}
	}
	#region ★ NormalColor
	/// <summary>
	/// Same tint restore as in StopPhaseMode, without touching timers or sway.
	/// </summary>
	void NormalColor(){
		if(additiveMaterial)
		{
			materialBoss.SetColor("_TintColor", colorNormal);
		}
		else{materialBoss.color = colorNormal;}
	}
	#endregion
}
