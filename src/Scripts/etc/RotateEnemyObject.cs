/*
 * Spins rotateObject around its local up axis at speedRotate degrees per second; SpeedDown scales
 * the speed.
 */
using UnityEngine;

public class RotateEnemyObject : MonoBehaviour
{
	public Transform rotateObject;
	public float speedRotate;
	
	void SpeedDown (float _ratio)
	{
		speedRotate *= _ratio;
		// For example, ratio 0.5 turns 90 into 45; reaching exactly 0 removes the object after 30
		// seconds.
		if(speedRotate == 0) Destroy(gameObject,30f);
	}
	
	void Update ()
	{
		rotateObject.Rotate(Vector3.up, speedRotate*Time.deltaTime);
	}
}
