/*
 * After startDelay, either flickers the tint to a random point between the two colours every
 * frame, or eases the tint toward finishColor.
 */
using UnityEngine;

public class ColorChange : MonoBehaviour
{
	public Color startColor, finishColor;
	public float speed, startDelay;
	public bool random;
	private Renderer rend;
	private bool doChange = false;

	void Start ()
	{
		rend = gameObject.GetComponent<Renderer>();
		Invoke("ChangeStart", startDelay);
	}
	
	void ChangeStart ()
	{
		doChange = true;
	}
	
	void Update ()
	{
		if(doChange){
			if(random){
				float _temp = Random.Range(0f,1f);
				Color _tempColor = Color.Lerp(startColor, finishColor, _temp);
				rend.material.SetColor("_TintColor",_tempColor);
			}else{
				// startColor is overwritten each frame, so the gap shrinks by deltaTime*speed of
				// what remains; at 60 fps with speed 1, that is 1/60 per frame.
				startColor = Color.Lerp(startColor, finishColor, Time.deltaTime*speed);
				rend.material.SetColor("_TintColor",startColor);
			}
		}
	}
}
