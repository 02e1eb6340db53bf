/*
 * Drives a settings popup with toggles for sound, ambient music, bloom and vibration, a language
 * picker, and three outbound links. Settings live in static ProjectData fields. Each toggle writes
 * its field, then CheckOption redraws the toggle buttons and writes all four values to
 * PlayerPrefs. Picking a language stores its name and number, saves the name under systemLanguage,
 * moves the selection marker through CheckLanguage, and reloads the lobby scene once the popup's
 * reverse tween has had 0.3 seconds. Button clicks play a sound through the SoundManager
 * singleton.
 */
using UnityEngine;

public class SetupOptions : MonoBehaviour 
{
	
	public GameObject popupSetup;
	/// <summary>
	/// CheckOption shows each of these buttons only while its matching option is OFF and hides it
	/// otherwise.
	/// </summary>
	public GameObject buttonSoundOn;
	public GameObject buttonMusicOn;
	public GameObject buttonBloomOn;
	public GameObject buttonViblationOn;
	
	/// <summary>
	/// This marker is moved onto the chosen language's button; languageButton holds the positions
	/// it can take, picked by fixed index in CheckLanguage.
	/// </summary>
	public GameObject languageSelection;
	public Transform[] languageButton = new Transform[8];
	
	/// <summary>
	/// These links are opened exactly as given by GotoMarket, GotoReview and GotoSocial.
	/// </summary>
	public string addressMarket = string.Empty;
	public string addressReview = string.Empty;
	public string addressSocial = string.Empty;
	
	/// <summary>
	/// CheckOption runs first, so the toggle buttons match ProjectData and the four options are
	/// written to PlayerPrefs as soon as the popup starts.
	/// </summary>
	void Start()
	{
		CheckOption();
		CheckLanguage();
	}
	void CheckLanguage()
	{
		// The stored language name is matched against fixed strings, and the matching button's
		// local position is copied to the marker; for example "Japanese" uses languageButton[4].
		// Any name not listed falls back to button 0, the same position as English.
		switch(ProjectData.optionLanguage)
		{
		case "English":
			languageSelection.transform.localPosition = languageButton[0].localPosition;
			break;
		case "Korean" :
			languageSelection.transform.localPosition = languageButton[1].localPosition;
			break;
		case "ChineseSimplified" :
			languageSelection.transform.localPosition = languageButton[2].localPosition;
			break;
		case "ChineseTraditional" :
			languageSelection.transform.localPosition = languageButton[3].localPosition;
			break;
		case "Japanese" :
			languageSelection.transform.localPosition = languageButton[4].localPosition;
			break;		
		case "Spanish" :
			languageSelection.transform.localPosition = languageButton[6].localPosition;
			break;
		case "Russian" :
			languageSelection.transform.localPosition = languageButton[8].localPosition;
			break;
		case "Portuguese" :
			languageSelection.transform.localPosition = languageButton[5].localPosition;
			break;
		case "Turkish" :
			languageSelection.transform.localPosition = languageButton[9].localPosition;
			break;			
		case "Thai" :
			languageSelection.transform.localPosition = languageButton[10].localPosition;
			break;
		case "Vietnamese" :
			languageSelection.transform.localPosition = languageButton[11].localPosition;
			break;
		default :
			languageSelection.transform.localPosition = languageButton[0].localPosition;
			break;
		}
	}
	
	void RefleshScene()
	{
		// ReverseTween is sent with DontRequireReceiver, so a popup without that handler still
		// reloads. ReloadScene is called by its name through Invoke, so renaming it breaks the
		// delayed call.
		popupSetup.SendMessage("ReverseTween",SendMessageOptions.DontRequireReceiver);
			Invoke("ReloadScene", 0.3f);
	}
	void ReloadScene()
	{
			// The lobby scene is loaded by name, so the scene is built again after a language
			// change.
			Application.LoadLevel("2_Lobby");
	}
	
	public void SetLanguageEnglish()
	{
			// Every SetLanguage method follows the same order: set the name and number in
			// ProjectData, save the name to PlayerPrefs, play the click sound, move the marker,
			// then start the delayed reload. The save happens before the reload so the choice is
			// already stored when the scene changes.
			ProjectData.optionLanguage = "English";
			ProjectData.systemLanguageNo = 0;
			PlayerPrefs.SetString("systemLanguage",ProjectData.optionLanguage);
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
			CheckLanguage();
			RefleshScene();
	}
	public void SetLanguageKorean()
	{
			ProjectData.optionLanguage = "Korean";
			ProjectData.systemLanguageNo = 1;
			PlayerPrefs.SetString("systemLanguage",ProjectData.optionLanguage);
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
			CheckLanguage();
			RefleshScene();
	}
	public void SetLanguageChineseSimplified()
	{
			ProjectData.optionLanguage = "ChineseSimplified";
			ProjectData.systemLanguageNo = 2;
			PlayerPrefs.SetString("systemLanguage",ProjectData.optionLanguage);
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
			CheckLanguage();
			RefleshScene();
	}
	public void SetLanguageChineseTraditional()
	{
			ProjectData.optionLanguage = "ChineseTraditional";
			ProjectData.systemLanguageNo = 3;
			PlayerPrefs.SetString("systemLanguage",ProjectData.optionLanguage);
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
			CheckLanguage();
			RefleshScene();
	}
	public void SetLanguageJapanese()
	{
			ProjectData.optionLanguage = "Japanese";
			ProjectData.systemLanguageNo = 4;
			PlayerPrefs.SetString("systemLanguage",ProjectData.optionLanguage);
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
			CheckLanguage();
			RefleshScene();
	}
	public void SetLanguageSpanish()
	{
			ProjectData.optionLanguage = "Spanish";
			ProjectData.systemLanguageNo = 5;
			PlayerPrefs.SetString("systemLanguage",ProjectData.optionLanguage);
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
			CheckLanguage();
			RefleshScene();
	}
	public void SetLanguageRussian()
	{
			ProjectData.optionLanguage = "Russian";
			ProjectData.systemLanguageNo = 6;
			PlayerPrefs.SetString("systemLanguage",ProjectData.optionLanguage);
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
			CheckLanguage();
			RefleshScene();
	}
	public void SetLanguagePortuguese()
	{
			ProjectData.optionLanguage = "Portuguese";
			ProjectData.systemLanguageNo = 7;
			PlayerPrefs.SetString("systemLanguage",ProjectData.optionLanguage);
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
			CheckLanguage();
			RefleshScene();
	}
	public void SetLanguageTurkish()
	{
			ProjectData.optionLanguage = "Turkish";
			ProjectData.systemLanguageNo = 8;
			PlayerPrefs.SetString("systemLanguage",ProjectData.optionLanguage);
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
			CheckLanguage();
			RefleshScene();
	}	
	public void SetLanguageThai()
	{
			ProjectData.optionLanguage = "Thai";
			ProjectData.systemLanguageNo = 9;
			PlayerPrefs.SetString("systemLanguage",ProjectData.optionLanguage);
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
			CheckLanguage();
			RefleshScene();
	}
	public void SetLanguageVietnamese()
	{
			ProjectData.optionLanguage = "Vietnamese";
			ProjectData.systemLanguageNo = 10;
			PlayerPrefs.SetString("systemLanguage",ProjectData.optionLanguage);
			SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
			CheckLanguage();
			RefleshScene();
	}
	
	void CheckOption()
	{
		// Each option controls one button, which is active when the option equals OFF and inactive
		// otherwise; for example optionSound set to OFF activates buttonSoundOn.
		if(ProjectData.optionSound == (int)OPTION_ONOFF.OFF)
		{
			buttonSoundOn.SetActive(true);
		}
		else
		{
			buttonSoundOn.SetActive(false);
		}
		if(ProjectData.optionAmbientMusic == (int)OPTION_ONOFF.OFF)
		{
			buttonMusicOn.SetActive(true);
		}
		else
		{
			buttonMusicOn.SetActive(false);
		}
		if(ProjectData.optionBloomLight == (int)OPTION_ONOFF.OFF)
		{
			buttonBloomOn.SetActive(true);
		}
		else
		{
			buttonBloomOn.SetActive(false);
		}
		if(ProjectData.optionVibration == (int)OPTION_ONOFF.OFF)
		{
			buttonViblationOn.SetActive(true);
		}
		else
		{
			buttonViblationOn.SetActive(false);
		}
		// All four options are saved on every call, not just the one that changed, so Start also
		// writes the loaded values back.
		PlayerPrefs.SetInt("optionSound",ProjectData.optionSound);
		PlayerPrefs.SetInt("optionAmbientMusic",ProjectData.optionAmbientMusic);
		PlayerPrefs.SetInt("optionBloomLight",ProjectData.optionBloomLight);
		PlayerPrefs.SetInt("optionVibration",ProjectData.optionVibration);
	}
	public void SoundOff()
	{
		// The new setting is passed as the argument to SoundPlayOptionCheck before the click sound
		// is requested, and CheckOption runs last to redraw and save.
		ProjectData.optionSound = (int)OPTION_ONOFF.OFF;
		SoundManager.instanceSoundManager.SendMessage("SoundPlayOptionCheck",ProjectData.optionSound);
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
		CheckOption();
	}
	public void SoundOn()
	{
		ProjectData.optionSound = (int)OPTION_ONOFF.ON;
		SoundManager.instanceSoundManager.SendMessage("SoundPlayOptionCheck",ProjectData.optionSound);
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
		CheckOption();
	}
	public void MusicOff()
	{
		// CheckOption runs before PlayAmbientMusic, so ProjectData and PlayerPrefs already hold
		// the new value when the message arrives. MusicOff and MusicOn both reset the clip to the
		// lobby clip and send the same message.
		ProjectData.optionAmbientMusic = (int)OPTION_ONOFF.OFF;
		CheckOption();
		SoundManager.instanceSoundManager.ambientMusic.clip = SoundManager.instanceSoundManager.lobbyAmbientMusicClip;
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
		SoundManager.instanceSoundManager.SendMessage("PlayAmbientMusic");
	}
	public void MusicOn()
	{
		ProjectData.optionAmbientMusic = (int)OPTION_ONOFF.ON;
		CheckOption();
		SoundManager.instanceSoundManager.ambientMusic.clip = SoundManager.instanceSoundManager.lobbyAmbientMusicClip;
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
		SoundManager.instanceSoundManager.SendMessage("PlayAmbientMusic");
	}
	public void BloomOff()
	{
		// Bloom and vibration only change the stored option here; the only effects in this class
		// are the button state and the PlayerPrefs write.
		ProjectData.optionBloomLight =  (int)OPTION_ONOFF.OFF;
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
		CheckOption();		
	}
	public void BloomOn()
	{
		ProjectData.optionBloomLight =  (int)OPTION_ONOFF.ON;
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
		CheckOption();		
	}
	public void ViblationOff()
	{
		ProjectData.optionVibration =  (int)OPTION_ONOFF.OFF;
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
		CheckOption();		
	}
	public void ViblationOn()
	{
		ProjectData.optionVibration =  (int)OPTION_ONOFF.ON;
		SoundManager.instanceSoundManager.SendMessage("UiSoundButton","normal");
		CheckOption();		
	}
	
	public void GotoMarket()
	{
		// The address is passed unchanged to Application.OpenURL; GotoReview and GotoSocial do the
		// same with their own fields.
		Application.OpenURL(addressMarket);
	}
	public void GotoReview()
	{
		Application.OpenURL(addressReview);
	}
	public void GotoSocial()
	{
		Application.OpenURL(addressSocial);
	}
	
}
