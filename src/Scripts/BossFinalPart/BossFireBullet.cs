/*
 * Fires bullet prefabs from the bulletPos points after attackStart. In random mode it fires one
 * shot from a random point at random short intervals. Otherwise every point fires together each
 * intervalAttack, while RestTime flips the fire flag so that volleys alternate with pauses.
 */
using UnityEngine;

public class BossFireBullet : MonoBehaviour
{
	public Transform[] bulletPos = new Transform[1];
	public GameObject bullet;
	public float attackStart = 6f,intervalRest = 2f,intervalAttack = 0.1f;
	public bool randomFire;
	
	private bool fire = true;

	void Start ()
	{
		if(randomFire)
			Invoke("RandomFire",attackStart);
		else{
			InvokeRepeating("Fire", attackStart, intervalAttack);
			// The first pause comes at attackStart + intervalRest plus a random amount from -0.5
			// to 1 times intervalRest; with the defaults that is between 7 and 10 seconds.
			Invoke("RestTime", attackStart + intervalRest + Random.Range(intervalRest*-0.5f,intervalRest));
		}
	}
	
	void RandomFire()
	{
		int _r = Random.Range(0,bulletPos.Length);
		if(bulletPos[_r]){
			Instantiate (bullet, bulletPos[_r].position, bulletPos[_r].rotation);
		}
		// The next shot comes after 20 to 100 percent of intervalAttack.
		Invoke("RandomFire",Random.Range(intervalAttack*.2f,intervalAttack));
	}
	
	void Fire ()
	{
		if(fire){
			for (int i = 0; i < bulletPos.Length; i++){
				// Empty slots in bulletPos are skipped.
				if(bulletPos[i]){
					Instantiate (bullet, bulletPos[i].position, bulletPos[i].rotation);
				}
			}
		}
	}
	
	void RestTime()
	{
		fire = !fire;
		Invoke("RestTime", intervalRest + Random.Range(intervalRest*-0.5f,intervalRest));
	}
	
	void StopAttack()
	{
		CancelInvoke("RandomFire");
		CancelInvoke("Fire");
		CancelInvoke("RestTime");
	}
	
	/// <summary>
	/// Scales both intervals, so 0.5 halves them and doubles the fire rate. Fire is restarted at
	/// once, while RestTime and RandomFire pick up the new values when they next reschedule.
	/// </summary>
	void ChangeInterval(float n)
	{
		intervalRest *= n;
		intervalAttack *= n;
		if(IsInvoking("Fire")){
			CancelInvoke("Fire");
			InvokeRepeating("Fire", intervalAttack, intervalAttack);
		}
	}
}
