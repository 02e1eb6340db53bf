/*
 * Moves a meteor of random size along its local forward axis, spinning, and awards points when it
 * is disabled without having hit the player. Start randomizes scale, heading, speed, spin and
 * which of four child meshes shows. It keeps the sphere collider off until CollStart runs after
 * colStart seconds. OnTriggerEnter only records a hit; the reward happens in OnDisable.
 */
using UnityEngine;

public class EnemyMeteor : MonoBehaviour {

	public int getPoint = 1;
	public bool randomDirection;
	public float sizeMax = 2f;
	public float colStart = 1.0f;
	public float speed = 2.0f;
	private Transform thisTransform;
	private Vector3 direction;
	private GameObject mesh;
	private Vector3 rotateValue;
	private bool hitPlayer;
	
	void Start () {
		thisTransform = transform;
		thisTransform.localScale *= Random.Range(1.0f,sizeMax);
		gameObject.GetComponent<SphereCollider>().enabled = false;
		if(randomDirection){
			float plusX = Random.Range(-1.0f,1.0f);
			direction = new Vector3(plusX,0.0f,1f);
			direction = direction.normalized;
		}else{
			direction = new Vector3(0f,0f,1f);
		}
		// Speed varies from 10% below to 20% above the inspector value: 2 becomes 1.8 to 2.4.
		speed += Random.Range(-speed*0.1f,speed*0.2f);
		rotateValue = new Vector3(Random.Range(-100f,100f),Random.Range(-100f,100f),Random.Range(-100f,100f));
		rotateValue *= 2f;
		// Integer Random.Range excludes 5, so the child looked up is meteor1 to meteor4; the
		// prefab needs all four children.
		string str = "meteor" + Random.Range(1,5);
		mesh = thisTransform.Find(str).gameObject;
		mesh.SetActive(true);

		Invoke("CollStart",colStart);
	}
	void Update () {
		thisTransform.Translate(direction * speed * Time.deltaTime);
		mesh.transform.Rotate(rotateValue* Time.deltaTime);
	}
	void CollStart(){
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
	/// <summary>
	/// A touch from an invincible player, shield or wingman is ignored, so destroying the meteor
	/// afterwards still scores.
	/// </summary>
	void OnTriggerEnter(Collider Coll){
		if (Coll.CompareTag ("Player")) {
			if(Coll.gameObject.GetComponent<FighterMain>() && Coll.gameObject.GetComponent<FighterMain>().invincible){
				return;
			}
			if(Coll.gameObject.GetComponent<WeaponDefensiveShield>() && Coll.gameObject.GetComponent<WeaponDefensiveShield>().invincible){
				return;
			}
			if(Coll.gameObject.GetComponent<Wingman>() && Coll.gameObject.GetComponent<Wingman>().invincible){
				return;
			}
			hitPlayer = true;
		}
	}		
	/// <summary>
	/// OnDisable runs on deactivation as well as on destruction; the null check skips the reward
	/// when no GameManager instance exists.
	/// </summary>
	void OnDisable () {
		if(!hitPlayer && GameManager.instanceGameManager != null){
			GameManager.instanceGameManager.SendMessage("GetPoint",getPoint,SendMessageOptions.DontRequireReceiver);
			GameManager.instanceGameManager.SendMessage("CountDestoryEnemy",1,SendMessageOptions.DontRequireReceiver);
		}
	}
}
