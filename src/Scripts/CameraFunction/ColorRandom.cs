/*
 * Gives the renderer one random tint at start, with each channel between 0 and its range and alpha
 * fixed at setAlpha.
 */
using UnityEngine;

public class ColorRandom : MonoBehaviour
{
	private Renderer rend;
	public float rangeR = 0.5f, rangeG = 0.5f, rangeB = 0.5f, setAlpha = 0.5f;

	void Start ()
	{
		rend = gameObject.GetComponent<Renderer>();
		
		float _r = Random.Range(0f,rangeR);
		float _g = Random.Range(0f,rangeG);
		float _b = Random.Range(0f,rangeB);
		
		Color tempColor = new Color(_r,_g,_b,setAlpha);
		rend.material.SetColor("_TintColor",tempColor);
	}	
}
