/*
 * Copies a reference transform's world position every frame while one is set.
 */
using UnityEngine;

public class TrackingPosition : MonoBehaviour
{
	public Transform refTransform;

	void Update ()
	{
		if(refTransform) transform.position = refTransform.position;
	}
}
