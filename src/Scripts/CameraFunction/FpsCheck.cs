/*
 * Shows an on-screen FPS reading and the time since the level loaded, and offers buttons to step
 * the time scale. FPS is averaged over half-second windows of real time, so changes to timeScale
 * do not skew it.
 */
using UnityEngine;

public class FpsCheck : MonoBehaviour
{
	private GUIStyle guiStyle = new GUIStyle();

	//FPS
    private float updateInterval = 0.5f;
    private float lastInterval; 
    private int frames = 0; 
    private float fps;


    // Use this for initialization
    void Start()
    {
        guiStyle.fontSize = 30;
        guiStyle.normal.textColor = Color.red;
    }

    // Update is called once per frame
    void Update()
    {
	    ++frames;
	    
	    float timeNow = Time.realtimeSinceStartup;
	    
	    // lastInterval starts at 0, so the first reading appears half a second after startup.
	    if (timeNow > lastInterval + updateInterval){
	        // For example, 31 frames over 0.52 seconds give about 59.6.
	        fps = frames / (timeNow - lastInterval);
	        frames = 0;
	        lastInterval = timeNow;
	    }
		
    }
    
    
    void OnGUI()
    {
    
    	 	float minutes = Mathf.Floor(Time.timeSinceLevelLoad / 60);
            float seconds = Mathf.RoundToInt(Time.timeSinceLevelLoad % 60);
            string niceTime = string.Format("{0:00}", minutes) + ":" + string.Format("{0:00}", seconds);
            GUILayout.Label("\n\nFPS: " + fps.ToString("f2")+ "\n" + niceTime, guiStyle);
    
    }
	
	public void TempTimeScaleDown ()
	{
		// Each step changes the game speed by 0.2; TempTimeScaleOne restores normal speed.
		Time.timeScale -= 0.2f;
	}
	public void TempTimeScaleUp ()
	{
		Time.timeScale += 0.2f;
	}
	public void TempTimeScaleOne ()
	{
		Time.timeScale = 1f;
	}
}
