/*
 * Sends eventName with sendValueInt to any collider tagged collTag that enters the trigger.
 */
using UnityEngine;

public class CollSendMessage : MonoBehaviour
{
	public string eventName = string.Empty;
	public int sendValueInt;
	public string collTag = string.Empty;

	void OnTriggerEnter (Collider Coll)
	{
		if(Coll.CompareTag(collTag)){
			Coll.SendMessage(eventName, sendValueInt, SendMessageOptions.DontRequireReceiver);
		}
	}
}
