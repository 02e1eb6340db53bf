/*
 * A pickup that moves along its local -z axis and destroys itself after destoryTime seconds. When
 * a Player without a WeaponDefensiveShield touches it, it sends GetItem with itemType, shows an
 * effect and destroys itself.
 */
using UnityEngine;

public class Item : MonoBehaviour {

	public int itemType = 1;
	public float speed = 1;
	public float destoryTime = 20;
	public GameObject effect;
	private Vector3 direction = new Vector3(0, 0, -1);
	/// <summary>
	/// Stops a second pickup while the pending Destroy has not yet run.
	/// </summary>
	private bool get = false;
	private Transform thisTransform;
	
	void Start () {
		thisTransform = transform;
		Destroy(gameObject, destoryTime);
	}

	void Update () {
		thisTransform.Translate(direction * speed * Time.deltaTime);
	}

	void OnTriggerEnter(Collider Coll)
	{
		if(get == false && Coll.CompareTag("Player") && Coll.gameObject.GetComponent<WeaponDefensiveShield>() == false)
		{
			get = true;
			Coll.gameObject.SendMessage("GetItem", itemType, SendMessageOptions.DontRequireReceiver);
			if(effect)
			{
				Instantiate(effect, Coll.transform.position, Quaternion.identity);
			}else
			{
				// With no effect prefab, the child Ring is moved onto the player so it outlives
				// this object's Destroy, and is removed after 0.4 s.
				effect = thisTransform.Find("Ring").gameObject;
				effect.transform.parent = Coll.gameObject.transform;
				effect.transform.localPosition = Vector3.zero;
				effect.GetComponent<TweenScale>().enabled=true;
				Destroy(effect, 0.4f);
			}
			Destroy(gameObject);
		}
	}
}
