/*
 * A marker component; BulletSpeedDown checks only whether it is present.
 */
using UnityEngine;

public class RecieveCheck : MonoBehaviour
{
	public bool status = true;
}
