/*
 * Carries a formation of child enemies forward, then releases them. Start passes the player and
 * any positive HP to each child, and holds their tint and scale tween. ChangeSpeed eases the group
 * from speedFirst to speedFinal after stopTime, then calls LaunchEnemy at fireTime. LaunchEnemy
 * recolors, starts and unparents each child and destroys the group.
 */
using UnityEngine;
using System.Collections;

public class EnemyRhombusGroup : MonoBehaviour {

	public float speedFinal;
	public float speedFirst = 50f;
	public float ratioSpeedChange = 5f;
	public float stopTime = 5f;
	public float fireTime = 6f;
	private float toSpeed = 1.0f;
	public GameObject[] enemy = new GameObject[1];
	public Color firstColor;
	public Color attackColor;
	private Transform thisTransform;
	private Vector3 direction;
	private GameObject target;
	private int hp;

	void Awake () {
		thisTransform = transform;
		toSpeed = speedFirst;
	}
	void SetPlayer (GameObject _obj) {
		target = _obj;
	}
	void SetHp (int n) {
		hp = n;
	}
	void Start () {
		GameManager.instanceGameManager.SendMessage("AddEnemySum",enemy.Length-1,SendMessageOptions.DontRequireReceiver);
		direction = new Vector3(0,0,1);
		for(int i=0; i<enemy.Length; i++){
			if(hp > 0) enemy[i].GetComponent<EnemyBase>().hp = hp;
			if(target){
				enemy[i].SendMessage("SetPlayer",target,SendMessageOptions.DontRequireReceiver);
			}
			enemy[i].GetComponent<TweenScale>().enabled = false;
			enemy[i].GetComponent<Renderer>().material.color = firstColor;
		}
		StartCoroutine("ChangeSpeed");
	}
	void Update () {
		// speedFirst is reused as the current speed, easing toward toSpeed; Awake makes the two
		// equal, so the speed holds steady until stopTime.
		speedFirst = Mathf.Lerp(speedFirst,toSpeed,Time.deltaTime * ratioSpeedChange);
		thisTransform.Translate(direction * speedFirst * Time.deltaTime);
	}
	IEnumerator ChangeSpeed () {
		yield return new WaitForSeconds(stopTime);
		toSpeed = speedFinal;
		// Waits only the remainder, so with the defaults of 5 and 6 the launch comes 6 seconds
		// after Start.
		yield return new WaitForSeconds(fireTime-stopTime);
		LaunchEnemy();
	}
	void LaunchEnemy () {
		for(int i=0; i<enemy.Length; i++){
			enemy[i].GetComponent<TweenScale>().enabled = true;
			enemy[i].GetComponent<Renderer>().material.color = attackColor;
			enemy[i].SendMessage("AttackStart",SendMessageOptions.DontRequireReceiver);
			enemy[i].transform.parent = null;
		}
		Destroy(gameObject);
	}
}
