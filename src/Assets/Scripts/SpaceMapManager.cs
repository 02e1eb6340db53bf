/*
 * Drives a pannable constellation map and the choice of which constellation to open. The camera
 * starts over the selected constellation with a narrow field of view and eases toward a wider one,
 * while mouse or one-finger drags move it along x within ±BoundsX. Every frame, constellation and
 * current-stage positions are projected to the screen and turned into canvas-local offsets so
 * their labels follow them. PressScreen and ReleaseScreen tell a tap from a pan, and a tap then
 * hit-tests unlocked constellations. Choosing one, or pressing Escape, stores the choice, zooms
 * the camera in toward it and loads the lobby 0.5 s later.
 */
using UnityEngine;

public class SpaceMapManager : MonoBehaviour
{	
	//Reference canvas size
	public float scWidth = 1080; 
	public float scHeight = 1920;
	private float ratioW , ratioH, ratioWH;
	private float shiftW, shiftH;
	public Camera cam;
	public float PanSpeed = 20f;
	public float BoundsX = 55f;
	public float cameraFirstFov = 22f;
	public float cameraEndFov = 32f;
	public float outroCameraFov = 5f;
	//constellation object into array
	public GameObject[] constellationObject = new GameObject[1];
	
	public int openConstellation = 10;
	private float beforePosCamX;
	public float panningCheckDist = 1f;
	
	//touch screen
	private Vector3 lastPanPosition;
	public float radiusButton = 10f;
	private int panFingerId; // Touch mode only
	
	//result info label object
	public GameObject InfoConstellationUI;
	public GameObject[] infoConUi;
	
	//label color
	public Color clearColor;
	public Color currentColor;
	public GameObject uiCurrentStage;
	private GameObject curresntStageObject;

	public GameObject constellationLine;
	
	public float lineSpeed = 0.1f;
	
	bool outro = false;
	Vector3 outroCamPos;
	public GameObject outroPanel;
	
	void Awake()
	{
		float scWidthUse = Screen.width;
		float scHeightUse = Screen.height;
		// Height over width, compared with 1.778 (about 16/9). Taller screens take the else
		// branch.
		ratioWH = scHeightUse / scWidthUse;
		if(ratioWH <= 1.778f)
		{
			// This reduces to scHeight / screen height, so ratioW equals ratioH. On a 1440x2560
			// screen both become 1920/2560 = 0.75.
			ratioW = ( scHeight * scWidthUse / scHeightUse ) / scWidthUse;
			ratioH = scHeight / scHeightUse;
		}
		else
		{
			ratioW = scWidth / scWidthUse;
			// Both ratios reduce to scWidth / screen width. The end FOV then widens with the extra
			// height: at 1080x2340, (2.167 - 1.778) * 24 ≈ 9.3, giving about 41.3.
			ratioH = ( scWidth * scHeightUse / scWidthUse ) / scHeightUse;
			cameraEndFov += (ratioWH - 1.778f) * 24f;
			Camera.main.fieldOfView = cameraEndFov;
		}
		// Half the screen size, used to move screen points (origin bottom-left) to a centred
		// origin in CorrectScreenPos.
		shiftW = scWidthUse / 2f;
		shiftH = scHeightUse / 2f;
	}
	
	void Start()
	{
		SoundManager.instanceSoundManager.SendMessage("PlayMapAmbientMusic");
		// selectConstellation is 1-based, hence the -1. Only x changes, so the camera's height and
		// depth are kept.
		cam.transform.position = new Vector3(constellationObject[(int)ProjectData.selectConstellation - 1].transform.position.x, cam.transform.position.y, cam.transform.position.z);
		cam.fieldOfView = cameraFirstFov;
		SetConstellation();
	}
	
	void Update()
	{
		// The same easing zooms in during the outro, because the selection methods set
		// cameraEndFov to outroCameraFov.
		cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, cameraEndFov, Time.deltaTime * 3f);
		if(outro)
		{
			cam.transform.position = Vector3.Lerp(cam.transform.position, outroCamPos, Time.deltaTime * 5f);
		}
		if (Input.touchSupported && Application.platform != RuntimePlatform.WindowsEditor)
		{
			HandleTouch();
		}
		else
		{
			HandleMouse();
		}
		// infoConUi is sized from constellationObject in SetConstellation, so i is valid in both
		// arrays.
		for(int i = 0; i < infoConUi.Length; i++)
		{
			Vector3 temp = Camera.main.WorldToScreenPoint(constellationObject[i].transform.position);
			Vector3 uiPos = CorrectScreenPos(temp);
			infoConUi[i].transform.localPosition = uiPos;
		}
		Vector3 temp2 = Camera.main.WorldToScreenPoint(curresntStageObject.transform.position);
		Vector3 uiPos2 = CorrectScreenPos(temp2);
		uiCurrentStage.transform.localPosition = uiPos2;
		
		//android back button
		if (Input.GetKey(KeyCode.Escape) && !outro)
		{
			GotoCurrentConstellation();
		}
	}

	void SetConstellation()
	{
		string currentConstellationName = string.Empty;
		infoConUi = new GameObject[constellationObject.Length];
		for (int i = 0; i < infoConUi.Length; i++) 
		{
			infoConUi[i] = Instantiate(InfoConstellationUI) as GameObject;
			
			// The label text is whatever follows the first '_'. For "A_B" this is "B". A name with
			// no '_' makes splitName[1] throw.
			string[] splitName = constellationObject[i].name.Split('_');
			
			infoConUi[i].transform.Find("LabelName").gameObject.GetComponent<UILabel>().text = splitName[1];
			
			// Constellations before the current one get clearColor and the current one gets
			// currentColor. Later ones keep the prefab's colour.
			if(i < ProjectData.currentConstellation - 1)
			{
				infoConUi[i].transform.Find("LabelName").gameObject.GetComponent<UILabel>().color = clearColor;
			}
			else if(i == ProjectData.currentConstellation - 1)
			{
				currentConstellationName = splitName[1];
				infoConUi[i].transform.Find("LabelName").gameObject.GetComponent<UILabel>().color = currentColor;
			}

			// Indices at or above openConstellation show their PanelDisable overlay.
			// SelectConstellation also skips them.
			if(i < openConstellation)
			{
				infoConUi[i].transform.Find("PanelDisable").gameObject.SetActive(false);
			}
			else
			{
				infoConUi[i].transform.Find("PanelDisable").gameObject.SetActive(true);
			}
			
		}
		string tempName = "stage" + ProjectData.currentStage.ToString();
		// The current constellation must have a child named like "stage3" (for currentStage 3).
		// Update reads this object every frame.
		curresntStageObject = constellationObject[(int)ProjectData.currentConstellation - 1].transform.Find(tempName).gameObject;
		constellationLine.GetComponent<UILabel>().text = currentConstellationName;
	}
	
	public void PressScreen()
	{
		beforePosCamX = cam.transform.position.x;
	}
	
	public void ReleaseScreen()
	{
		// If the camera moved less than panningCheckDist world units between press and release, it
		// counts as a tap.
		if(Mathf.Abs(beforePosCamX - cam.transform.position.x) < panningCheckDist)
		{
			SelectConstellation();
		}
	}
	
	void SelectConstellation()
	{
		int selectConstellation = -1;
		
		for(int i = 0; i < constellationObject.Length; i++)
		{
			if(openConstellation > i)
			{
				Vector3 temp = Camera.main.WorldToScreenPoint(constellationObject[i].transform.position);
				Vector3 dist = temp - lastPanPosition;
				float distNum = dist.magnitude;
				
				// The distance is measured in screen pixels against the last pointer position. If
				// several constellations fall inside radiusButton, the highest index wins.
				if(distNum < radiusButton)
				{
					selectConstellation = i;
				}
			}
		}
		if(selectConstellation >= 0)
		{
			ProjectData.selectConstellation = selectConstellation + 1;
			outroPanel.SetActive(true);
			Invoke("GotoLobby", 0.5f);
			cameraEndFov = outroCameraFov;
			// The outro target takes the constellation's x and z and keeps the camera's y. Update
			// eases toward it until GotoLobby loads the scene.
			outroCamPos = new Vector3(constellationObject[(int)ProjectData.selectConstellation - 1].transform.position.x, cam.transform.position.y, constellationObject[(int)ProjectData.selectConstellation - 1].transform.position.z);
			outro = true;
			PlaySoundSelectConstellation();
		}
		selectConstellation = -1;
	}
	
	public void GotoCurrentConstellation()
	{
		ProjectData.selectConstellation = ProjectData.currentConstellation;
		outroPanel.SetActive(true);
		Invoke("GotoLobby", 0.5f);
		cameraEndFov = outroCameraFov;
		outroCamPos = new Vector3(constellationObject[(int)ProjectData.selectConstellation - 1].transform.position.x, cam.transform.position.y, constellationObject[(int)ProjectData.selectConstellation - 1].transform.position.z);
		outro = true;
		PlaySoundSelectConstellation();
	}
	
	void GotoLobby()
	{
		Application.LoadLevel("2_Lobby");
	}
	
	Vector3 CorrectScreenPos(Vector3 screenPos)
	{
		// Example: on a 1080x1920 screen with ratios of 1, the point (540, 960) maps to (0, 0) and
		// (1080, 1920) maps to (540, 960).
		Vector3 corrScreenPos = new Vector3((screenPos.x - shiftW) * ratioW, (screenPos.y - shiftH) * ratioH, 0);
		return corrScreenPos;
	}
	
	void HandleTouch()
	{
		int touchCount = Input.touchCount;

		// Only exactly one touch pans the map. Two or more fingers are ignored.
		switch (touchCount)
		{
		case 1: // Panning
			Touch t = Input.GetTouch(0);
			
			if(t.phase == TouchPhase.Began)
			{
				lastPanPosition = t.position;
				panFingerId = t.fingerId;
			}
			else if(t.fingerId == panFingerId && t.phase == TouchPhase.Moved)
			{
				PanCamera(t.position);
			}
			break;
		}
	}
	
	void HandleMouse()
	{
		// On mouse down, capture it's position.
		// Otherwise, if the mouse is still down, pan the camera.
		if(Input.GetMouseButtonDown(0))
		{
			lastPanPosition = Input.mousePosition;
		}
		else if(Input.GetMouseButton(0))
		{
			PanCamera(Input.mousePosition);
		}
	}
	
	void PanCamera(Vector3 newPanPosition)
	{
		// Determine how much to move the camera
		Vector3 offset = cam.ScreenToViewportPoint(lastPanPosition - newPanPosition);
		Vector3 move = new Vector3(offset.x * PanSpeed, 0, offset.y * PanSpeed);
		
		// Perform the movement
		cam.transform.Translate(move, Space.World);  
		
		// Ensure the camera remains within bounds.
		Vector3 pos = cam.transform.position;
		pos.x = Mathf.Clamp(cam.transform.position.x, -BoundsX, BoundsX);
		// Vertical drags translate along z, but z is reset to 0 here, so only x panning remains.
		pos.z = 0f;
		cam.transform.position = pos;
		
		// Cache the position
		lastPanPosition = newPanPosition;
	}
	void PlaySoundSelectConstellation()
	{
		// "mapToLobby" is routed through UiSoundChangeScene to the matching UI clip.
		SoundManager.instanceSoundManager.SendMessage("UiSoundChangeScene","mapToLobby");
	}
}
