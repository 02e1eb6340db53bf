/*
 * Shows one stage's record in a popup: name, date, score, up to three rank marks, a destroy ratio,
 * and a reward whose status picks between a greyed icon, a claim button or an invisible icon. The
 * setters fill in the UI piece by piece. ReplayTween animates the popup in and ReverseTween
 * animates it out. CompleteTween ignores the end of a forward play, but after a reverse play it
 * resets every label, mark, reward icon and panel height to blank defaults and deactivates the
 * popup. GetReward passes the claim to stageManager and spawns an effect.
 */
using UnityEngine;

public class PopupDetailStage : MonoBehaviour {

	public GameObject stageManager;
	private string rewardType = string.Empty;
	private int stageNo;
	private int rewardAmount;
	public GameObject effectGetReward;
	public UILabel lbStageName;
	public UILabel lbPlayDate;
	public UILabel lbScore;
	public GameObject destroyRatio;
	public UISprite rank1;
	public UISprite rank2;
	public UISprite rank3;
	public Color firstColor;
	public Color rewardFailedColor;
	public GameObject popupCollider;

	/// <summary>
	/// Records which way the last tween was played, so CompleteTween can tell an opening finish
	/// (ignored) from a closing one (full reset).
	/// </summary>
	private bool toForward = true;

	private void SetStageNo(int n){
		this.stageNo = n;
	}

	private void SetStageName(string s){
		lbStageName.text = s;
	}

	private void SetPlayDate(string s){
		lbPlayDate.text = s;
	}

	private void SetScore(int i){
		// "n0" adds group separators and no decimals, e.g. 1234567 shows as "1,234,567" under a
		// comma-grouping culture.
		lbScore.text = i.ToString("n0");
	}

	private void SetStarA(int n){
		// Any positive count turns this mark white; zero or less leaves the colour ResetRankMark
		// gave it (firstColor).
		if(n > 0) rank1.color = Color.white;
	}

	private void SetStarB(int n){
		if(n > 0) rank2.color = Color.white;
	}

	private void SetStarC(int n){
		if(n > 0) rank3.color = Color.white;
	}

	private void SetRewardType(string type){
		rewardType = type;
		// The type string must equal a child object's name, such as "gem", "fStone", "wStone" or
		// "cash"; any other value makes Find return null and the call throws.
		transform.Find(type).gameObject.SetActive(true);
    }

	private void SetRewardAmount(int n){
		rewardAmount = n;
		transform.Find("amountReward").GetComponent<UILabel>().text = n.ToString();
	}

	private void SetRewardStatus(int n){
		// The claim button is hidden first so that only status 1 shows it: 0 tints the icons and
		// greys the amount, and 2 makes them fully transparent, because Vector4.zero converts to a
		// colour with zero alpha; any other value only hides the button.
		transform.Find("buttonGetReward").gameObject.SetActive(false);
		switch(n){
			case 0:
				transform.Find("gem").GetComponent<UISprite>().color = rewardFailedColor;
				transform.Find("fStone").GetComponent<UISprite>().color = rewardFailedColor;
				transform.Find("wStone").GetComponent<UISprite>().color = rewardFailedColor;
				transform.Find("cash").GetComponent<UISprite>().color = rewardFailedColor;
				transform.Find("amountReward").GetComponent<UILabel>().color = Color.grey;
				break;
			case 1:
				transform.Find("buttonGetReward").gameObject.SetActive(true);
				break;
			case 2:
				transform.Find("gem").GetComponent<UISprite>().color = Vector4.zero;
				transform.Find("fStone").GetComponent<UISprite>().color = Vector4.zero;
				transform.Find("wStone").GetComponent<UISprite>().color = Vector4.zero;
				transform.Find("cash").GetComponent<UISprite>().color = Vector4.zero;
				transform.Find("amountReward").GetComponent<UILabel>().color = Vector4.zero;
				break;
		}
	}

	private void SetDestroyRatio(string _r){
		destroyRatio.SetActive(true);
        destroyRatio.GetComponent<UILabel>().text = _r + "%";
	}

	public void GetReward(){
		// The popup is closed and the reward for this popup's stageNo is requested before the
		// effect plays; both messages are dropped silently if stageManager has no such method.
		stageManager.SendMessage("ClosePopupDetailStage", SendMessageOptions.DontRequireReceiver);
		stageManager.SendMessage("GetRewardForStar", stageNo, SendMessageOptions.DontRequireReceiver);
		// The effect appears at the TweenPosition's from value in the popup's parent space, which
		// is where the opening tween starts.
		Vector3 startPos = this.GetComponent<TweenPosition>().from;
       	GameObject anim = Instantiate(effectGetReward) as GameObject;   
       	anim.transform.parent = transform.parent;
       	anim.transform.localPosition = startPos;
       	anim.transform.localScale = Vector3.one;
		// Status 2 hides the claim button and makes the reward icons invisible once the claim is
		// sent.
		SetRewardStatus(2);
	}

	private void ResetRankMark(){
		rank1.color = firstColor;
		rank2.color = firstColor;
		rank3.color = firstColor;
	}

	private void ReplayTween(){
		toForward = true;
		// The collider is turned on at every opening and turned off only in CompleteTween after a
		// reverse play.
		popupCollider.SetActive(true);
        this.GetComponent<TweenPosition>().PlayForward();
        this.GetComponent<TweenScale>().PlayForward();
	}

	private void ReverseTween(){
		toForward = false;
		this.GetComponent<TweenPosition>().PlayReverse();
        this.GetComponent<TweenScale>().PlayReverse();
	}

	public void CompleteTween(){
		if(toForward){
			return;
		}
		// Runs only after ReverseTween, so the next opening starts blank; the icons get white back
		// here because statuses 0 and 2 recolour them.
		SetStageName("NO RECORD");
		SetPlayDate(" ");
		SetScore(0);
		ResetRankMark();
		popupCollider.SetActive(false);
		this.gameObject.SetActive(false);
		transform.Find("gem").GetComponent<UISprite>().color = Color.white;
		transform.Find("fStone").GetComponent<UISprite>().color = Color.white;
		transform.Find("wStone").GetComponent<UISprite>().color = Color.white;
		transform.Find("cash").GetComponent<UISprite>().color = Color.white;
		transform.Find("amountReward").GetComponent<UILabel>().color = Color.white;
		transform.Find("gem").gameObject.SetActive(false);
		transform.Find("fStone").gameObject.SetActive(false);
		transform.Find("wStone").gameObject.SetActive(false);
		transform.Find("cash").gameObject.SetActive(false);
		transform.Find("buttonGetReward").gameObject.SetActive(false);
		destroyRatio.SetActive(false);
		// Panel heights are set back to 410 and 420 here, the only place in this class that writes
		// them.
		transform.Find("panelBg").GetComponent<UISprite>().height = 410;
		transform.Find("panelFrame").GetComponent<UITexture>().height = 420;

	}
}
