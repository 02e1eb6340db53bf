/*
 * Relays events to eventReceiver: any damage sends eventName[0], and contact with a Player-tagged
 * collider sends eventName[1], so eventName needs two entries.
 */
using UnityEngine;

public class CollSendEvent : MonoBehaviour
{
	public GameObject eventReceiver;
	public string[] eventName = new string[1];

	void ApplyDamage (int i)
	{
		if(eventReceiver){
			eventReceiver.SendMessage(eventName[0], SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnTriggerEnter (Collider Coll)
	{
		if(Coll.CompareTag("Player")){
			if(eventReceiver){
				eventReceiver.SendMessage(eventName[1], SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
