/*
 * Plays a popup's position and scale tweens forward or in reverse and hides the popup when a
 * reverse play finishes; the tweens must send CompleteTween on finishing, as Scenes.Popup
 * arranges.
 */
using UnityEngine;

public class PopupTween : MonoBehaviour {

	private bool toForward = true;

	private void ReplayTween(){
		toForward = true;
		if(GetComponent<TweenPosition>()) GetComponent<TweenPosition>().PlayForward();
		if(GetComponent<TweenScale>()) GetComponent<TweenScale>().PlayForward();
	}

	private void ReverseTween(){
		toForward = false;
		if(GetComponent<TweenPosition>()) GetComponent<TweenPosition>().PlayReverse();
		if(GetComponent<TweenScale>()) GetComponent<TweenScale>().PlayReverse();
	}

	private void ResetTween(){
		if(GetComponent<TweenPosition>()) GetComponent<TweenPosition>().ResetToBeginning();
		if(GetComponent<TweenScale>()) GetComponent<TweenScale>().ResetToBeginning();
	}

	public void CompleteTween(){
		// After a forward play toForward is still true, so the finish message is ignored and the
		// popup stays shown.
		if(toForward){
			return;
		}
		this.gameObject.SetActive(false);
	}
}
