/*
 * Plays one popup transition animation forward or backward. Each entry method takes a delay and
 * defers the matching play method through Invoke.
 */
using UnityEngine;

public class TransitionManager : MonoBehaviour {
	public GameObject popupTransition;
	public string aniNameStartGame;
	
	public string aniNameEtc;
	public float animationSpeed = 1;
	Animation anim;
	
	void Start()
	{
		anim = popupTransition.GetComponent<Animation>();
	}
	
	void PopupOpen(float delay)
	{
		Invoke("PlayAnimation", delay);
	}
	void popupClose(float delay)
	{
		Invoke("ReverseAnimation", delay);
	}
	void PopupGameStart(float delay)
	{
		Invoke("PlayAniGameStart", delay);
	}
	
	void PlayAnimation()
	{
		anim[aniNameEtc].speed = animationSpeed;
		// If a clip is already playing, the call only updates its speed.
		if (!anim.isPlaying)
        {
            anim.Play(aniNameEtc);
        }
	}
	
	void ReverseAnimation()
	{
		// Negative speed runs the clip backward, and starting from its end lets it close fully; if
		// the clip is already playing, only the direction flips.
		anim[aniNameEtc].speed = -animationSpeed;
		if (!anim.isPlaying)
        {
			anim[aniNameEtc].time = anim[aniNameEtc].length;
            anim.Play(aniNameEtc);
        }
	}
	
	void PlayAniGameStart(){
		anim[aniNameStartGame].speed = animationSpeed;
		if (!anim.isPlaying)
        {
            anim.Play(aniNameStartGame);
        }
	}
	
}
