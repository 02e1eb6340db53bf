/*
 * Drives a multi-part boss. It eases from fromPosition toward toPosition and shows one entry of
 * parts at a time. When that part reports ZeroHP, the boss hides it, turns the pivot 90 degrees
 * and shows the next part. After the last part falls, it scores, keeps spawning explosions, and
 * backs away before forcing a game clear. The moving field selects what Update does: 0 approaches,
 * 1 and 99 hold still, 2 retreats, and 3 stops.
 */
using UnityEngine;

public class BossFinal : MonoBehaviour
{
	private Transform thisTransform;
	public Vector3 fromPosition = new Vector3(0.0f,0.0f,105.0f), toPosition = new Vector3(0.0f,0.0f,85.0f);
	public float speed = 2f;
	public int getPoint = 5000;
	public GameObject[] parts = new GameObject[1];
	public GameObject pivot,explosion,enemyBomb;
	
	/// <summary>
	/// amountParts counts the destroyed parts, and it also serves as the index of the part
	/// currently shown.
	/// </summary>
	private int moving,amountParts;
	public int soundDestroy = 0;
	
	void Awake()
	{
		thisTransform = transform;
		thisTransform.position = fromPosition;
	}
	
	void ZeroHP()
	{
		// This assumes amountParts still indexes a live part, so ZeroHP must arrive exactly once
		// per part.
		parts[amountParts].SendMessage("StopAttack",SendMessageOptions.DontRequireReceiver);
		parts[amountParts].SetActive(false);
		amountParts++;
		if(amountParts < parts.Length)
		{
			Invoke("RotatePivot",3f);
		}else{
			
			GameManager.instanceGameManager.GetPoint(getPoint);
			GameManager.instanceGameManager.CountDestoryEnemy(1);   //보스 파괴시 적 잡은수증가
			ProjectData.destoriedBoss++;
			DestoryBossFinal();
			Invoke("BossFallbackStart",2f);
			SoundManager.instanceSoundManager.PlayExplosionSound(soundDestroy);
		}
	}
	
	void RotatePivot()
	{
		moving = 1;
		// Each turn goes 90 degrees further: after the first part falls (amountParts 1) the tween
		// runs from 0 to -90, and after the second from -90 to -180.
		pivot.GetComponent<TweenRotation>().from.y = -90f*amountParts + 90f;
		pivot.GetComponent<TweenRotation>().to.y = -90f*amountParts;
		pivot.GetComponent<TweenRotation>().ResetToBeginning();
		pivot.GetComponent<TweenRotation>().PlayForward();
	}
	
	void DestoryBossFinal()
	{
		float changeX = Random.Range(-40f,40f);
		float changeZ = Random.Range(-40f,-20f);
		Instantiate(explosion,thisTransform.position + new Vector3(changeX,0,changeZ),Quaternion.identity);
		Instantiate(enemyBomb, new Vector3(0,0,40),Quaternion.identity);
		float _r = Random.Range(0.2f,1.2f);
		// Reschedules itself every 0.2 to 1.2 seconds, and nothing shown cancels it, so explosions
		// and bombs keep coming during the retreat.
		Invoke("DestoryBossFinal",_r);
	}
	
	void BossFallbackStart()
	{
		moving = 2;
		GameManager.instanceGameManager.SendMessage("ForceGameClear");
	}
	
	public void CompletePivotRotation()
	{
		// With no parts destroyed yet this shows the first part; after that it shows the next part
		// only while any remain.
		if(amountParts > 0)
		{
			if(amountParts < parts.Length)
			{
				moving = 99;
				parts[amountParts].SetActive(true);
			}
		}else{
			moving = 99;
			parts[0].SetActive(true);
		}
	}
	
	void Update()
	{
		switch(moving)
		{
		case 0:
			// speed falls by 0.05 per second, so the default 2 drops to 1 after 20 seconds, and
			// the approach slows as the boss nears toPosition.
			speed -= Time.deltaTime*0.05f;
			thisTransform.position = Vector3.Lerp(thisTransform.position, toPosition, Time.deltaTime*speed);
			break;
		case 1:
			break;
		case 2:
			thisTransform.Translate(Vector3.back*Time.deltaTime*8f);
			if(thisTransform.position.z > 120f) moving = 3;
			break;
		case 3:
			break;
		}
	}
}
