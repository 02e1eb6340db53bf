/*
 * Shows a help screen with three tabs (controls, rules, items), chosen through
 * ProjectData.HelpType, each with its own page count from amountPanelByType. Start and each Select
 * method call GetHelpType, which shows the matching panel, moves the selection mark and resets
 * paging to page 1. Update handles Escape and single-touch swipes and eases panelGroup toward the
 * page target. GotoLobby closes the transition popup and loads the lobby half a second later.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	#region ★ basic
	public GameObject buttonControl;
	public GameObject buttonRules;
	public GameObject buttonItemsl;
	public GameObject selectMark;
	
	public GameObject panelControl;
	public GameObject panelRules;
	public GameObject panelItems;
	public GameObject panelGroup;
	
	public UILabel lbPageNo;
	public GameObject pageControlGroup;
	private float posX;
	private float toPosX;
	
	private Vector3 fp;   // First touch position
	private Vector3 lp;   // Last touch position
	private float dragDistance;  // Minimum distance for a swipe to be registered
	
	public GameObject transitionManager;
	#endregion
	
	#region ★ initialize
	/// <summary>
	/// Page count of the current tab; GetHelpType overwrites it, so the 5 stays only when HelpType
	/// is outside 1 to 3.
	/// </summary>
	int amountPanel = 5;
	/// <summary>
	/// Page counts per tab in the order controls, rules, items; tab 3 needs at least three entries.
	/// </summary>
	public int[] amountPanelByType = new int[1];
	int pageNo = 1;
	public float moveValueX = 100;
	public float moveSpeed = 10;
	void Start () {
		dragDistance = Screen.height*15/100; //dragDistance is 15% height of the screen
		panelGroup.transform.localPosition = new Vector3(0,0,0);
		
		
		GetHelpType();
		
		// The transition object is activated before being messaged, because SendMessage does not
		// reach inactive objects.
		transitionManager.SetActive(true);
		transitionManager.SendMessage("PopupOpen", 0.05f, SendMessageOptions.DontRequireReceiver);
		
		InvokeRepeating("EffectFingerTracking", 0.15f, 0.15f);
	}
	void GetHelpType(){
		switch(ProjectData.HelpType)
		{
			case 1:
				amountPanel = amountPanelByType[0];
				selectMark.transform.localPosition = buttonControl.transform.localPosition;
				pageNo = 1;
				panelControl.SetActive(true);
				panelRules.SetActive(false);
				panelItems.SetActive(false);
				break;
			case 2:
				amountPanel = amountPanelByType[1];
				selectMark.transform.localPosition = buttonRules.transform.localPosition;
				panelControl.SetActive(false);
				panelRules.SetActive(true);
				panelItems.SetActive(false);
				break;
			case 3:
				amountPanel = amountPanelByType[2];
				selectMark.transform.localPosition = buttonItemsl.transform.localPosition;
				panelControl.SetActive(false);
				panelRules.SetActive(false);
				panelItems.SetActive(true);
				break;
		}
		// Runs for every tab, snapping both the offset and the panel to 0 so the new tab opens on
		// page 1 without sliding.
		pageNo = 1;
		toPosX = posX = 0;
		panelGroup.transform.localPosition = new Vector3(0,0,0);
		lbPageNo.text = (1).ToString()+" / "+amountPanel.ToString();
		// A single-page tab hides the page label and controls.
		if(amountPanel > 1)
		{
			pageControlGroup.SetActive(true);
		}
		else
		{
			pageControlGroup.SetActive(false);
		}
	}
	#endregion
	public void SelectControl()
	{
		// Sets the shared help type first, because GetHelpType reads it.
		ProjectData.HelpType = 1;
		GetHelpType();
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "selectTab");
	}
	public void SelectRules()
	{
		ProjectData.HelpType = 2;
		GetHelpType();
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "selectTab");
	}
	public void SelectItems()
	{
		ProjectData.HelpType = 3;
		GetHelpType();
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl", "selectTab");
	}
	#region ★ effect finger tracking
	public GameObject effectFingerTracking;
	public Transform[] fingerMark = new Transform[1];
	void EffectFingerTracking()
	{
		for(int i=0; i < fingerMark.Length; i++)
		{	
			GameObject effect = Instantiate(effectFingerTracking) as GameObject;
			effect.transform.parent = fingerMark[i].parent;
			effect.transform.localPosition = fingerMark[i].localPosition;
			effect.transform.localScale = fingerMark[i].localScale;
		}
	}
	#endregion
	#region ★ update
	void Update () {
		// GetKey is true on every frame the key is held; IsInvoking stops a second transition from
		// being queued while GoLobby is pending.
		if(Input.GetKey(KeyCode.Escape) && !IsInvoking("GoLobby")){
			GotoLobby();
		}
		if(Input.touchCount == 1)
		{
			Touch touch = Input.GetTouch(0);
	        if (touch.phase == TouchPhase.Began)
	        {
	           fp = touch.position;
	           lp = touch.position;
	        }
	        else if (touch.phase == TouchPhase.Moved)
	        {
	           lp = touch.position;
	        }
	        else if (touch.phase == TouchPhase.Ended)
	        {
	           lp = touch.position;
	            // Swipes change pages only on the controls tab; on the other tabs they are
	            // ignored.
	            if(Mathf.Abs(lp.x - fp.x) > dragDistance && ProjectData.HelpType == 1)//if it's a drag   
	            {   
	               if(lp.x > fp.x)
	               {
						PreviousPage();
	               }
	               else
	               {
						NextPage();
	               }
	            }
	        }
		}
			
		// Same easing as the page strip in TutorialFirst: the group covers a fraction of the
		// remaining distance each frame, scaled by moveSpeed.
		posX = Mathf.Lerp(posX, toPosX, Time.deltaTime*moveSpeed);
		panelGroup.transform.localPosition = new Vector3(posX, 0, 0);
	}
	#endregion
	#region ★ GotoLobby
	public void GotoLobby()
	{
		SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene", "back");
		// Plays the popup backward at once, while GoLobby loads the scene after 0.5 s.
		transitionManager.SendMessage("popupClose", 0f, SendMessageOptions.DontRequireReceiver);
		Invoke("GoLobby", 0.5f);
	}
	void GoLobby(){
		Application.LoadLevel("2_Lobby");
	}
	#endregion
	
	
	
	#region ★ panelNaxtPrevios
	public void NextPage(){
		// Stops at the current tab's last page; the target offset is (page-1) times moveValueX, so
		// page 4 with 100 gives 300.
		if(pageNo < amountPanel)
		{
			pageNo ++;
			toPosX = (pageNo-1)*moveValueX;
			lbPageNo.text = pageNo.ToString()+" / "+amountPanel.ToString();
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		}
	}
	public void PreviousPage(){
		if(pageNo > 1)
		{
			pageNo --;
			toPosX = (pageNo-1)*moveValueX;
			lbPageNo.text = pageNo.ToString()+" / "+amountPanel.ToString();
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		}
	}
	#endregion
}
