/*
 * Plays the model's "Take 001" clip forward or backward at animationSpeed; both methods do nothing
 * unless Start found an Animation on modelObject.
 */
using UnityEngine;

public class Fighter : MonoBehaviour {
	public GameObject modelObject;
	
	Animation anim;
	public float animationSpeed = 1;
	
	void Start ()
	{
		if(modelObject != null){
			anim = modelObject.GetComponent<Animation>();
		}
	}
	
	void PlayAnimation ()
	{
		if(anim){
			anim["Take 001"].speed = animationSpeed;
			if(anim.isPlaying == false){
				anim.Play();
			}
		}
	}
	
	void ReverseAnimation ()
	{
		if(anim){
			anim["Take 001"].speed = -animationSpeed;
			if(anim.isPlaying == false){
				// Reversing from idle starts at the clip's end, so the negative speed has the
				// whole clip to run back through.
				anim["Take 001"].time = anim["Take 001"].length;
				anim.Play();
			}
		}
	}
}
