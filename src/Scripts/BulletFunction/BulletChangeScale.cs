/*
 * Grows the object's scale every frame and resets it to fromScale when disabled, so a pooled
 * bullet starts small again on reuse.
 */
using UnityEngine;

public class BulletChangeScale : MonoBehaviour
{
	private Transform thisTransform;
	public float addScale = 1f;
	public float fromScale = 1f;
	
	void Awake ()
	{
		thisTransform = gameObject.transform;
		thisTransform.localScale = new Vector3(fromScale,fromScale,fromScale);
	}
	
	void OnDisable()
	{
		thisTransform.localScale = new Vector3(fromScale,fromScale,fromScale);
	}
	
	void Update ()
	{
		// Growth compounds: with addScale 1 at 60 frames per second the scale multiplies by about
		// 2.7 each second.
		thisTransform.localScale *= 1 + addScale * Time.deltaTime;
	}
}
