/*
 * Applies one start colour to every particle system in the list.
 */
using UnityEngine;

public class ParticleSetColor : MonoBehaviour
{
	public ParticleSystem[] particleObject = new ParticleSystem[1];

	void SetColor (Color _c)
	{
		for (int i=0; i < particleObject.Length; i++){
			particleObject[i].GetComponent<ParticleSystem>().startColor = _c;
		}
	}
}
