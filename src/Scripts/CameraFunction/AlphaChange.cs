/*
 * Fades the renderer's alpha by speed per second once startDelay has run out, stopping at 1 when
 * speed is positive or at 0 otherwise.
 */
using UnityEngine;

public class AlphaChange : MonoBehaviour
{
	public float speed;
	public float startDelay;
	private bool doBreak;
	private Renderer rend;
	private Color firstColor;

	void Start ()
	{
		rend = gameObject.GetComponent<Renderer>();
		firstColor = rend.material.color;
	}
	
	void Update ()
	{
		if(!doBreak){
			if((startDelay-=Time.deltaTime) < 0){
				// firstColor.a accumulates in place; for example, speed 0.5 takes alpha from 0 to
				// 1 in 2 seconds.
				rend.material.color = new Color(firstColor.r,firstColor.g,firstColor.b,firstColor.a += Time.deltaTime * speed);
				if(speed > 0){
					if(firstColor.a >= 1) doBreak = true;
				}else{
					if(firstColor.a <= 0) doBreak = true;
				}
			}
		}
	}
}
