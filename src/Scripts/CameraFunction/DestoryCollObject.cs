using UnityEngine;

public class DestoryCollObject : MonoBehaviour
{
	public string tagName;
	
	void OnTriggerEnter (Collider Coll)
	{
		Destroy(Coll.gameObject);
	}
}
