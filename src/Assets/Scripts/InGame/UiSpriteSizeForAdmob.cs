using UnityEngine;

public class UiSpriteSizeForAdmob : MonoBehaviour {
	float ratioWH;
	public bool changeSize;
	UISprite spriteComponent;
	// Use this for initialization
	void Awake() {
		float x = Screen.width;
		float y = Screen.height;
		ratioWH = y/x;
		
		// Screens taller than 16:9 are left unchanged. For example, 2340/1080 ≈ 2.17.
		if(ratioWH > 1.778f)
		{
			return;
		}
		// 0 means banners are shown. The sprite either shrinks by the banner height or moves up by
		// it.
		if(ProjectData.noAds == 0)
		{
			if(changeSize)
			{
				spriteComponent = gameObject.GetComponent<UISprite>();
				spriteComponent.height -= CalculateBannerHeight();
			}
			else
			{
				gameObject.transform.localPosition += new Vector3(0, CalculateBannerHeight(), 0);
			}
		}
	}
	
	private int CalculateBannerHeight()
    {
        // If the screen is less than 400 physical pixels tall, the banner height is 32 physical pixels.
        // Otherwise, if the screen is less than 720 physical pixels tall, the height is 50 physical pixels.
        // If the screen is larger than 720 physical pixels, the height is 90 physical pixels.
        if (Screen.height <= 400 * Screen.dpi / 160f) // phone
        {
            // Converts dp to pixels. At 480 dpi, 32 dp becomes 96 px and the 400 dp limit becomes
            // 1200 px.
            return (int)(32 * Screen.dpi / 160f);
        }
        else if (Screen.height <= 720 * Screen.dpi / 160f) // tablet
        {
            return (int)(50 * Screen.dpi / 160f);
			
        }
        return (int)(90 * Screen.dpi / 160f);
    }
}
