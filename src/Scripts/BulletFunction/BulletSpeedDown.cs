/*
 * Slows each EnemyBase it hits once, marking the enemy with RecieveCheck and attaching a
 * speed-down effect at the enemy's origin.
 */
using UnityEngine;

public class BulletSpeedDown : MonoBehaviour
{
	public GameObject effectSpeedDown;
	public float changeRatio = 0.5f;

	void HitEnemy (GameObject obj)
	{
		// The marker's presence blocks repeat slowdowns from this or any later bullet.
		if(obj.GetComponent<RecieveCheck>() == null){
			if(obj.GetComponent<EnemyBase>()){
				obj.SendMessage("SpeedDown",changeRatio,SendMessageOptions.DontRequireReceiver);
				obj.AddComponent<RecieveCheck>();
				GameObject effect = (GameObject)Instantiate(effectSpeedDown);
				effect.transform.parent = obj.transform;
				effect.transform.localPosition = Vector3.zero;
			}
		}
	}
}
