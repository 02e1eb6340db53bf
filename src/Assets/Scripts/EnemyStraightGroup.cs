/*
 * Spawns a row of enemies in one of five random formations, then removes itself. Start reports
 * amoutEnemy-1 extra enemies, moves the group to x = amoutEnemy × distanceX / 2 and launches after
 * 0.1 seconds. LaunchEnemy places each clone at an offset in the group's local frame, applies any
 * positive HP and unparents the clone before destroying the group.
 */
using UnityEngine;

public class EnemyStraightGroup : MonoBehaviour {

	public GameObject enemy;
	private GameObject[] _enemy;
	public int amoutEnemy = 10;
	public float distanceX = 2.0f;
	public float distanceZ = 0.5f;
	private Transform thisTransform;
	private Vector3 _pos;
	private int createType = 1;
	private int hp;
	

	void Awake () {
		thisTransform = transform;
	}
	void Start () {
		GameManager.instanceGameManager.SendMessage("AddEnemySum",amoutEnemy-1,SendMessageOptions.DontRequireReceiver);
		float xPos = amoutEnemy * distanceX * 0.5f;
		thisTransform.position = new Vector3(xPos,0,thisTransform.position.z);
		Invoke("LaunchEnemy",0.1f);
	}
	void SetHp (int n) {
		hp = n;
	}
	void LaunchEnemy () {
		createType = Random.Range(1,6);
		_enemy = new GameObject[amoutEnemy];
		// n splits the row for the two-part shapes. Example with 10 enemies and distanceZ 0.5: n
		// is 6, so case 4 steps z from 0 down to -2.5 for i 0 to 5, then from -2 back up to -0.5.
		int n = amoutEnemy/2 +1;
		for(int i=0; i<amoutEnemy; i++){
			switch (createType){
				case 1:
					_pos = new Vector3(distanceX * i,0,0);
					break;
				case 2:
					_pos = new Vector3(distanceX * i,0,-distanceZ * i);
					break;
				case 3:
					_pos = new Vector3(distanceX * i,0,distanceZ * (i-amoutEnemy));
					break;
				case 4:
					if(i<n){
						_pos = new Vector3(distanceX * i,0,-distanceZ * i);
					}else{
						_pos = new Vector3(distanceX * i,0,distanceZ * (i-n-(amoutEnemy-n)));
					}
					break;
				case 5:
					if(i<n){
						_pos = new Vector3(distanceX * i,0,distanceZ * (i-(amoutEnemy-n)));
					}else{
						_pos = new Vector3(distanceX * i,0,-distanceZ * (i-n));
					}
					break;
			}
			if(enemy != null){
				_enemy[i] = Instantiate(enemy,thisTransform.position,thisTransform.rotation) as GameObject;
				_enemy[i].transform.parent = thisTransform;
				_enemy[i].transform.localPosition = _pos;
				_enemy[i].transform.parent = null;
				if(hp > 0) _enemy[i].GetComponent<EnemyBase>().hp = hp;
			}
		}
		Destroy(gameObject);
	}
}
