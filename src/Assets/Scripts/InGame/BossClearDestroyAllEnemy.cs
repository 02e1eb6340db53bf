/*
 * Spawns a short-lived trigger that clears enemies it touches: EnemyBase objects are shrunk to
 * zero scale and dealt power damage, and others receive ApplyDamage by message.
 */
using UnityEngine;

public class BossClearDestroyAllEnemy : MonoBehaviour {
	public int power = 100000;
    public float destoryTime = 0.55f;
	
	void Start () {
		Destroy(gameObject, destoryTime);
	}
	
	void OnTriggerEnter(Collider Coll)
    {
        if(Coll.gameObject.GetComponent<EnemyBase>())
		{
			Coll.gameObject.transform.localScale *= 0f;
        	Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(power);
		}
		else
		{
			Coll.gameObject.SendMessage("ApplyDamage", power, SendMessageOptions.DontRequireReceiver);
		}
    }
}
