/*
 * Flies a meteor that carries gems forward along its local z axis, while one of four randomly
 * chosen meteor meshes tumbles. Its collider is turned on only after colStart. Its gem count is
 * reported to the game manager on Start, and DestoryObject drops that many gem objects at its
 * position.
 */
using UnityEngine;

public class EnemyGem : MonoBehaviour {
	private Transform thisTransform;
	public GameObject gem;
	
	public float startTracking=1f;
	Vector3 rotateValue;
	Vector3 direction;
	float distance;	
	GameObject mesh;
	
	public float colStart=1f;
	public float speed=10f;
	public int amountGem=5;
	
	void Awake(){
		thisTransform = transform;
	}
	
	void Start () {
		gameObject.GetComponent<SphereCollider>().enabled = false;
		direction = new Vector3( 0, 0, 1 );
		rotateValue = new Vector3(Random.Range(-100f,100f), Random.Range(-100f,100f), Random.Range(-100f,100f)); 
		// Integer Random.Range excludes the upper bound, so the child name ends in 1 to 4.
		string _meshName = "meteor" + Random.Range(1, 5).ToString();
		
		// Mesh의 지역변수 가져오기
		mesh = thisTransform.Find(_meshName).gameObject;
		mesh.SetActive(true);
		
		Invoke("CollStart", colStart);
		GameManager.instanceGameManager.SendMessage("AddAmountGem", amountGem );
	}
	
	void CollStart(){
		gameObject.GetComponent<SphereCollider>().enabled = true;
	}
	
	void Update () {
		thisTransform.Translate(direction * speed * Time.deltaTime);
		mesh.transform.Rotate( rotateValue * Time.deltaTime * 2 );
	}
	
	void DestoryObject(){
		for(int i=0; i<amountGem; i++){
			Instantiate( gem, thisTransform.position, Quaternion.identity );
		}
	}
}
