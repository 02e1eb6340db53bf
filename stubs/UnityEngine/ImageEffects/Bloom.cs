// Stand-in for Unity's Standard Assets Bloom image effect: a behaviour that is switched on or off; nothing is drawn.
namespace UnityStandardAssets.ImageEffects
{
	public class Bloom : UnityEngine.MonoBehaviour { }
}
