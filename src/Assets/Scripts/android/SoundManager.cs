/*
 * Acts as a single audio hub that outlives scene loads. Other scripts reach it through
 * instanceSoundManager, often with SendMessage by method name. The UiSound* methods turn short
 * strings into UI_SOUND indices into uiSoundClip, all played on one uiSound source, so a new UI
 * sound cuts off the previous one. Explosion and hit effects get a random pitch and are throttled
 * by flags that an Invoke call resets shortly after. dontPlaySound mutes effects and UI sounds,
 * while ambient music follows ProjectData.optionAmbientMusic instead.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	public static SoundManager instanceSoundManager = null;
	#region audio source 
	//sound sources
	public AudioSource hitFighter;
	public AudioSource destroyFighter;
	public AudioSource hitShield;
	public AudioSource destoryShield;
	public AudioSource weaponBomb;
	public AudioClip weaponBombSmallClip;
	public AudioClip weaponBombFullPowerClip;
	public AudioSource destroywingman;
	
	public AudioSource bulletAudio;
	public AudioSource weaponAudio;
	public AudioSource getItemGem;
	public AudioSource getItem;
	public AudioSource etcAudio;
	public AudioSource uiSound;
	public AudioSource ambientMusic;

	//array for sound clips
	public AudioClip[] bulletClip = new AudioClip[1];
	public AudioClip[] weaponClip = new AudioClip[1];
	public AudioClip[] getItemClip = new AudioClip[1];
	
	public AudioSource[] explosion = new AudioSource[1];
	public AudioSource[] explosionLarge = new AudioSource[1];
	public AudioSource[] hitSound = new AudioSource[1];
	public AudioClip[] etcAudioClip = new AudioClip[1];
	public AudioClip[] uiSoundClip = new AudioClip[1];
	public AudioClip[] ambientMusicClip = new AudioClip[1];
	public AudioClip lobbyAmbientMusicClip;
	public AudioClip mapAmbientMusicClip;
	
	//deley for calling effect sound
	bool playSoundExplosion = true;
	bool playSoundExplosionLarge = true;
	bool playSoundHit = true;

	bool dontPlaySound = false;
	#endregion
	#region init
	// Use this for initialization
	void Awake () 
	{
		if (instanceSoundManager == null)
		{
			instanceSoundManager = this;
		}
		else if (instanceSoundManager != this)
		{
			
			// Destroy takes effect at the end of the frame, so the duplicate is still removed even
			// though DontDestroyOnLoad follows.
			Destroy(gameObject);
		}
		DontDestroyOnLoad(gameObject);
	}
	#endregion
	void SoundPlayOptionCheck(int n)
	{
		// Any value other than SOUNDOPTION.ON mutes sound.
		if (n == (int)SOUNDOPTION.ON) {
			dontPlaySound = false;
		} else {
			dontPlaySound = true;
		}
	}
	void UiSoundButton(string str)
	{
		// Unknown strings match no case and play nothing. Every UiSound* method below behaves the
		// same way.
		switch(str)
		{
		case "normal":
			PlayUiSound((int)UI_SOUND.BUTTON_NORMAL);
			break;
		case "yes":
			PlayUiSound((int)UI_SOUND.BUTTON_YES);
			break;
		case "no":
			PlayUiSound((int)UI_SOUND.BUTTON_NO);
			break;
		case "levelUp":
			PlayUiSound((int)UI_SOUND.BUTTON_LEVELUP);
			break;
		case "levelDown":
			PlayUiSound((int)UI_SOUND.BUTTON_LEVELDOWN);
			break;
		case "startButton":
			PlayUiSound((int)UI_SOUND.BUTTON_START);
			break;
		}
	}
	void UiSoundPopup(string str)
	{
		switch(str)
		{
		case "openNormal":
			PlayUiSound((int)UI_SOUND.POPUP_OPEN);
			break;
		case "closeNormal":
			PlayUiSound((int)UI_SOUND.POPUP_CLOSE);
			break;
		case "selectStage":
			PlayUiSound((int)UI_SOUND.POPUP_SELECTSTAGE);
			break;
		case "closeSelectStage":
			PlayUiSound((int)UI_SOUND.POPUP_CLOSESELECTSTAGE);
			break;
		}
	}
	void UiSoundChangeScene(string str)
	{
		// SpaceMapManager sends "mapToLobby" here when a constellation is chosen.
		switch(str)
		{
		case "gameStart":
			PlayUiSound((int)UI_SOUND.SCENECHANGE_GAMESTART);
			break;
		case "lobby":
			PlayUiSound((int)UI_SOUND.SCENECHANGE_LOBBY);
			break;
		case "back":
			PlayUiSound((int)UI_SOUND.SCENECHANGE_BACK);
			break;
		case "map":
			PlayUiSound((int)UI_SOUND.SCENECHANGE_MAP);
			break;
		case "mapToLobby":
			PlayUiSound((int)UI_SOUND.SCENECHANGE_MAPTOLOBBY);
			break;
		}
	}
	void UiSoundScreenControl(string str)
	{
		switch(str)
		{
		case "failed":
			PlayUiSound((int)UI_SOUND.SCREENCONTROL_FAILED);
			break;
		case "selectConstellation":
			PlayUiSound((int)UI_SOUND.SCREENCONTROL_SELECTCONSTELLATION);
			break;
		case "selectTab":
			PlayUiSound((int)UI_SOUND.SCREENCONTROL_SELECTTAB);
			break;
		case "nextPage":
			PlayUiSound((int)UI_SOUND.SCREENCONTROL_NEXTPAGE);
			break;
		case "lock":
			PlayUiSound((int)UI_SOUND.SCREENCONTROL_LOCK);
			break;
		}
	}
	void UiSoundReward(string str)
	{
		switch(str)
		{
		case "getReward":
			PlayUiSound((int)UI_SOUND.REWARD_GETREWARD);
			break;
		case "meteor":
			PlayUiSound((int)UI_SOUND.REWARD_METEOR);
			break;
		case "newRecord":
			PlayUiSound((int)UI_SOUND.REWARD_NEWRECORD);
			break;
		}
	}
	void UiSoundPurchase(string str)
	{
		switch(str)
		{
		case "purchase":
			PlayUiSound((int)UI_SOUND.PURCHASE_PURCHASE);
			break;
		case "lack":
			PlayUiSound((int)UI_SOUND.PURCHASE_LACK);
			break;
		}
	}
	void UiSoundGamePlaying(string str)
	{
		// These cases cover in-game cues, each mapped to its UI_SOUND index.
		switch(str)
		{
		case "pause":
			PlayUiSound((int)UI_SOUND.GAMEPLAYING_PAUSE);
			break;
		case "bombFull":
			PlayUiSound((int)UI_SOUND.GAMEPLAYING_BOMBFULL);
			break;
		case "destroy70":
			PlayUiSound((int)UI_SOUND.GAMEPLAYING_DESTROY70);
			break;
		case "destroy100":
			PlayUiSound((int)UI_SOUND.GAMEPLAYING_DESTROY100);
			break;
		case "intro":
			PlayUiSound((int)UI_SOUND.GAMEPLAYING_INTRO);
			break;
		case "raidBoss":
			PlayUiSound((int)UI_SOUND.GAMEPLAYING_RAIDBOSS);
			break;
		}
	}
	void UiSoundGameResult(string str)
	{
		switch(str)
		{
		case "gameClear":
			PlayUiSound((int)UI_SOUND.RESULT_GAMECLEAR);
			break;
		case "gameOver":
			PlayUiSound((int)UI_SOUND.RESULT_GAMEOVER);
			break;
		case "star":
			PlayUiSound((int)UI_SOUND.RESULT_STAR);
			break;
		case "score":
			PlayUiSound((int)UI_SOUND.RESULT_SCORE);
			break;
		}
	}
	#region basic sound play
	public void PlayUiSound(int n)
	{
		if(dontPlaySound)
		{
			return;
		}
		// n is used directly as an index, so the order of uiSoundClip must match the UI_SOUND
		// values. Setting the clip and calling Play restarts the single source.
		uiSound.clip = uiSoundClip[n];
		
		uiSound.Play();
	}
	public void PlayGetItemSound()
	{
	}
	/// <summary>
	/// This only swaps the clip. Nothing in this method starts playback.
	/// </summary>
	void SetBulletSound(int n)
	{
		bulletAudio.clip = bulletClip[n];
	}
	void SetWeaponSound(int n)
	{
		weaponAudio.clip = weaponClip[n];
	}
	
	public void PlayExplosionSound(int n)
	{
		if(dontPlaySound)
		{
			return;
		}
		
		// A normal explosion is skipped while a large one is in its 0.2 s lockout, or while its
		// own 0.01–0.1 s lockout is running. Explosions arriving on consecutive frames therefore
		// play once.
		if(playSoundExplosionLarge & playSoundExplosion)
		{
			playSoundExplosion = false;
			float timeDeley = Random.Range(0.01f, 0.1f);
			Invoke("StopSoundExplosion", timeDeley);
			explosion[n].pitch = Random.Range(0.7f, 1.3f);
			explosion[n].Play();
		}
	}
	void StopSoundExplosion()
	{
		playSoundExplosion = true;
	}
	
	public void PlayExplosionSoundLarge(int n)
	{
		if(dontPlaySound)
		{
			return;
		}
		
		// Large explosions block further large ones, and normal ones too, for 0.2 s.
		if(playSoundExplosionLarge)
		{
			playSoundExplosionLarge = false;
			Invoke("StopSoundExplosionLarge", 0.2f);
			explosionLarge[n].pitch = Random.Range(0.8f, 1.2f);
			explosionLarge[n].Play();
		}
	}
	void StopSoundExplosionLarge()
	{
		playSoundExplosionLarge = true;
	}
	
	public void PlayHitSound(int n)
	{
		if(dontPlaySound)
		{
			return;
		}
		
		// Hit sounds have their own lockout, independent of the explosion flags.
		if(playSoundHit)
		{
			playSoundHit = false;
			float timeDeley = Random.Range(0.01f, 0.1f);
			Invoke("StopHitSound", timeDeley);
			hitSound[n].pitch = Random.Range(0.7f, 1.3f);
			hitSound[n].Play();
		}
	}
	void StopHitSound()
	{
		playSoundHit = true;
	}
	
	public void PlayEtcAudio(int n)
	{
		if(dontPlaySound)
		{
			return;
		}
		etcAudio.clip = etcAudioClip[n];
		etcAudio.Play();
	}
	public void PlayAmbientMusic()
	{
		// The current clip restarts from the beginning only when music is on. This method ignores
		// dontPlaySound.
		ambientMusic.Stop();
		if(ProjectData.optionAmbientMusic == (int)OPTION_ONOFF.ON)
		{
			ambientMusic.Play();
		}
		else
		{
			ambientMusic.Stop();
		}
	}
	void PlayLobbyAmbientMusic()
	{
		// When music is off, the source is left as it is rather than stopped.
		if(ProjectData.optionAmbientMusic == (int)OPTION_ONOFF.ON)
		{
			ambientMusic.Stop();
			ambientMusic.clip = lobbyAmbientMusicClip;
			ambientMusic.Play();
		}
	}
	void PlayMapAmbientMusic()
	{
		if(ProjectData.optionAmbientMusic == (int)OPTION_ONOFF.ON)
		{
			ambientMusic.Stop();
			ambientMusic.clip = mapAmbientMusicClip;
			ambientMusic.Play();
		}
	}
	#endregion
}
