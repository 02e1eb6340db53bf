/*
 * Runs a paged tutorial that slides a panel strip sideways and enables the start button on the
 * last page. Pages change on swipes or through NextPage and PreviousPage. Update reads
 * single-touch swipes and eases the strip toward the target those methods set. GotoStartGame shows
 * the outro and loads the game scene half a second later.
 */
using UnityEngine;

public class TutorialFirst : MonoBehaviour {
	#region ★ basic
	public GameObject panelControl;
	public UILabel lbPageNo;
	private float posX;
	private float toPosX;
	
	private Vector3 fp;   // First touch position
	private Vector3 lp;   // Last touch position
	private float dragDistance;  // Minimum distance for a swipe to be registered
	public UIButton buttonStart;
	#endregion
	
	#region ★ add from stage 2
	public GameObject outro;
	public GameObject labelControls;
    public GameObject labelItems;
	#endregion
	
	#region ★ initialize
	int pageNo = 1;
	public int amountPanel = 4;
	public float moveValueX = 100;
	public float moveSpeed = 10;
	void Start () {
		toPosX = posX = 0;
		// Integer arithmetic on the pixel height; a 1334-pixel screen gives 200.
		dragDistance = Screen.height*15/100; //dragDistance is 15% height of the screen
        buttonStart.isEnabled = false;
        labelItems.SetActive(false);
		
		InvokeRepeating("EffectFingerTracking", 0.15f, 0.15f);
	}
	#endregion
	#region ★ effect finger tracking
	public GameObject effectFingerTracking;
	public Transform[] fingerMark = new Transform[1];
	/// <summary>
	/// Runs every 0.15 s from Start, giving a fresh effect instance each finger mark's parent,
	/// local position and scale.
	/// </summary>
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
	            // Only horizontal travel beyond dragDistance counts, and only while help type 1 is
	            // set; a rightward swipe goes back and a leftward one goes forward.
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
			
		// Moves a fraction of the remaining distance each frame, so the strip keeps sliding after
		// the page index has changed.
		posX = Mathf.Lerp(posX, toPosX, Time.deltaTime*moveSpeed);
		panelControl.transform.localPosition = new Vector3(posX, 0, 0);
	}
	#endregion
	
	public void GotoStartGame()
	{
        SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene", "gameStart");
		outro.SetActive(true);
		// Loading waits 0.5 s after the outro is shown.
		Invoke("StartGame", 0.5f);
	}
	#region ★ StartGame
	void StartGame(){
		Application.LoadLevel("3_inGame");
	}
	#endregion
	
	
	
	#region ★ panelNaxtPrevios
	public void NextPage(){
		if(pageNo < amountPanel)
		{
			pageNo ++;
			// Page n sits at (n-1) times moveValueX; page 3 with 100 gives 200.
			toPosX = (pageNo-1)*moveValueX;
			lbPageNo.text = pageNo.ToString()+" / "+amountPanel.ToString();
			if(pageNo == amountPanel)
			{
				buttonStart.isEnabled = true;
			}
			// Page 5 swaps the controls label for the items label; every other page shows the
			// controls label.
			if(pageNo == 5)
			{
				labelControls.SetActive(false);
				labelItems.SetActive(true);
			}
			else
			{
				labelControls.SetActive(true);
				labelItems.SetActive(false);
			}
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		}
	}
	public void PreviousPage(){
		if(pageNo > 1)
		{
			pageNo --;
			toPosX = (pageNo-1)*moveValueX;
			lbPageNo.text = pageNo.ToString()+" / "+amountPanel.ToString();
			if(pageNo == 5)
			{
				labelControls.SetActive(false);
				labelItems.SetActive(true);
			}
			else
			{
				labelControls.SetActive(true);
				labelItems.SetActive(false);
			}
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton", "normal");
		}
	}
	#endregion
}
