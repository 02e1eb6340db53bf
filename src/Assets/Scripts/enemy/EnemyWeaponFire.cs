/*
 * Spawns bullet at every firePos point, either on a fixed fireInterval timer or, with randomFire,
 * through a chain of Fire calls that each schedule the next after a random gap; all firing stops
 * after stopFire seconds.
 */
using UnityEngine;

public class EnemyWeaponFire : MonoBehaviour {
	public GameObject bullet;
	public GameObject[] firePos = new GameObject[1];
	
	public bool randomFire = false;
	public float fireStart = 1.0f;
	public float fireInterval = 1.0f;
	public float stopFire = 20.0f;
	
	void Start ()
	{
		if(randomFire == true){
			// The first random shot comes at 0.8 to 1.3 times fireStart, so 0.8 to 1.3 s for a
			// fireStart of 1.0.
			float fireRandomStart = Random.Range(fireStart * 0.8f, fireStart * 1.3f);
			Invoke("Fire", fireRandomStart);
		}else{
			InvokeRepeating("FireRepeat", fireStart, fireInterval);
		}
		
		Invoke("StopFire", stopFire);
	}
	
	void Fire ()
	{
		for(int i = 0 ; i < firePos.Length ; i++){
			Instantiate(bullet, firePos[i].transform.position, firePos[i].transform.rotation);
		}
		// Each random gap lies between 0.5 s and fireInterval.
		float fireRandomInterval = Random.Range(0.5f, fireInterval);
		Invoke("Fire", fireRandomInterval);
	}
	
	void FireRepeat ()
	{
		if(gameObject){
			for(int i = 0 ; i < firePos.Length ; i++){
				Instantiate(bullet, firePos[i].transform.position, firePos[i].transform.rotation);
			}
		}else{
			StopFire();
		}
	}
	
	void SpeedDown (float _ratio)
	{
		if(_ratio == 0){
			StopFire();
			Destroy(gameObject, 30);
		}
	}
	
	void StopFire ()
	{
		CancelInvoke("FireRepeat");
		CancelInvoke("Fire");
	}
}
