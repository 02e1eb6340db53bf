/*
 * Destroys any object with the tag tagName that enters the trigger.
 */
using UnityEngine;

public class DestoryCollObject : MonoBehaviour
{
	public string tagName;
	
	void OnTriggerEnter (Collider Coll)
	{
		if(Coll.CompareTag(tagName)) Destroy(Coll.gameObject);
	}
}
