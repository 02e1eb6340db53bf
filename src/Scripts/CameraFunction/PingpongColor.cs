/*
 * Moves the renderer's colour back and forth between startColor and endColor. The direction is
 * checked only every pingpongTime seconds, so the ratio overshoots 0 or 1 and Color.Lerp holds the
 * end colour until the turn.
 */
using UnityEngine;

public class PingpongColor : MonoBehaviour
{
	private Renderer rend;
	public float pingpongRatio;
	public Color startColor = Color.white, endColor = Color.white;
	public float pingpongTime = 1f, pingpongSpeed = 0.1f;
	float toPlus = 1f;

	void Start ()
	{
		rend = gameObject.GetComponent<Renderer>();
		rend.material.color = startColor;
		InvokeRepeating("ChangeDirection",pingpongTime, pingpongTime);
	}
	
	void ChangeDirection()
	{
		if(pingpongRatio > 1f){
			toPlus = -1f;
		}else if(pingpongRatio < 0f){
			toPlus = 1;
		}
	}
	
	void Update ()
	{
		// With speed 0.1 a full sweep from 0 to 1 takes about 10 seconds.
		pingpongRatio += Time.deltaTime * pingpongSpeed * toPlus;
		
		rend.material.color = Color.Lerp(startColor,endColor,pingpongRatio);
	}
}
