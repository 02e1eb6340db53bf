/*
 * Widens the camera's vertical field of view on screens taller than baseHeight to baseWidth.
 */
using UnityEngine;

public class CameraPovForScreenRatio : MonoBehaviour
{
	public Camera mainCamera;
	public float baseWidth = 1080f;
	public float baseHeight = 1920f;

	void Awake ()
	{
		float w = Screen.width;
		float h = Screen.height;
		float ratio = h/w;
		
		float ratioBase = baseHeight/baseWidth;
		
		if(ratio > ratioBase){	//9:16보다 길쭉한 화면일경우
			// For example, 1080 by 2340 gives a ratio of about 2.167, so about 9.3 degrees are
			// added.
			mainCamera.fieldOfView += (ratio - 1.778f)*24f;
		}
	}
}
