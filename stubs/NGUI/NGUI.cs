// Stand-in for the NGUI widgets and tweens that the scripts use. Widgets keep their text, colour, size and value;
// tweens really move the transform in unscaled time and, at their end, send callWhenFinished to eventReceiver.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width = 100, height = 100;
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UISprite : UIWidget
{
	public string spriteName = string.Empty;
}

public class UITexture : UIWidget { }

public class UISlider : MonoBehaviour
{
	public float value;
	public float alpha = 1;
}

public class UIButton : MonoBehaviour
{
	/// <summary>
	/// Setting it only changes this flag, unlike NGUI, where it also switches the button's collider
	/// and colour state.
	/// </summary>
	public bool isEnabled = true;
}

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1;
	public GameObject eventReceiver;
	public string callWhenFinished = string.Empty;
	float factor;
	bool forward = true;

	protected abstract void Sample (float f);

	public void PlayForward () { Play(true); }
	public void PlayReverse () { Play(false); }
	void Play (bool toForward)
	{
		forward = toForward;
		enabled = true;
	}
	public void ResetToBeginning ()
	{
		factor = forward ? 0 : 1;
		Sample(factor);
	}

	void Update ()
	{
		factor += (forward ? 1 : -1) * Time.unscaledDeltaTime / Mathf.Max(duration, 0.0001f);
		bool finished = forward ? factor >= 1 : factor <= 0;
		factor = Mathf.Clamp01(factor);
		Sample(factor);
		if (!finished) return;
		enabled = false;
		if (eventReceiver && callWhenFinished != string.Empty) eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample (float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample (float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Sample (float f) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f)); }
}
