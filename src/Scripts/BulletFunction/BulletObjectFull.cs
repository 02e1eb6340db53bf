/*
 * A pooled player bullet that is deactivated rather than destroyed. Each time it is enabled, it
 * resets its heading, applies any pending level-up to its damage, size, mesh and colour, and
 * restarts its lifetime timer. On a hit it damages the target, optionally starts damage over time,
 * notifies sibling components through HitEnemy, and shows its own reusable explosion.
 */
using UnityEngine;

public class BulletObjectFull : MonoBehaviour
{
	public int power = 1;
	public int powerIncrement = 1;			//무기 레벨별 damage 증가값
	public int damage = 1;					//초기 damage값 
	public float speed = 1f;
	public float offTime = 1f;
	public bool dotDamage,selfMessage;
	public bool hitDestory = true;
	
	public float[] bulletSize = new float[1];
	public Mesh[] bulletMesh = new Mesh[1];
	public Transform bulletObject;
	public Color[] bulletColorByLevel = new Color[1];
	public Material bulletMaterial;
	public bool differentColor;
	public GameObject explosion;
	private GameObject _explosion;
	public bool levelUp;			//레벨업 체크하기.
	/// <summary>
	/// colorNo defaults to 4, so differentColor needs at least five entries in bulletColorByLevel
	/// unless AssignDiffrentBulletColor picks another index.
	/// </summary>
	private int colorNo = 4;
	
	public int dotDamagePower;
	public int level = 1;
	public Vector3 direction = Vector3.forward;
	private Transform thisTransform;

	void Awake ()
	{
		thisTransform = gameObject.transform;
	}

	void Start ()
	{
		if(explosion != null){
			_explosion = (GameObject)Instantiate(explosion,thisTransform.position,Quaternion.identity);
			_explosion.SetActive(false);
		}
	}

	void OnEnable ()
	{
		direction = Vector3.forward;
		if(levelUp){
		 	LevelUpBullet();
		}
		
		// Cancels the timer left from the previous use, so a reused bullet gets the full offTime.
		CancelInvoke("Deactive");
		Invoke("Deactive",offTime);
	}
	
	void LevelUpBullet ()
	{
		int _tLV = level - 1;
		damage = power + powerIncrement*_tLV;
		// For example, power 10, increment 5 and level 3 give 20; a wingman bonus of 50 percent
		// adds 10, making 30.
		damage = damage + (int)(damage*ProjectData.addPowerRatioWingman*0.01f);
		if(dotDamage){
			// The integer cast means damage under 100 gives 0 damage over time.
			dotDamagePower = (int)(damage*0.01f);
		}
		
		// Levels beyond the size, mesh or colour tables reuse the last entry.
		if(_tLV < bulletSize.Length){
			thisTransform.localScale = new Vector3 (bulletSize[_tLV],bulletSize[_tLV],bulletSize[_tLV]);
		}else{
			thisTransform.localScale = new Vector3(bulletSize[bulletSize.Length-1],bulletSize[bulletSize.Length-1],bulletSize[bulletSize.Length-1]);
		}
		
		if(bulletObject){
			if(_tLV < bulletMesh.Length){
				bulletObject.GetComponent<MeshFilter>().mesh = bulletMesh[_tLV];
			}else{
				bulletObject.GetComponent<MeshFilter>().mesh = bulletMesh[bulletMesh.Length-1];
			}
			
			if(differentColor){
				// The cloned material gives only this bullet the assigned colour.
				Material newMat = (Material)Instantiate (bulletMaterial);
				newMat.SetColor("_TintColor",bulletColorByLevel[colorNo]);
				newMat.color = bulletColorByLevel[colorNo];
				bulletObject.GetComponent<MeshRenderer>().material = newMat;
			}else{
				if(_tLV < bulletColorByLevel.Length){
					// This edits the shared bulletMaterial, so every renderer using it changes
					// colour together.
					bulletMaterial.SetColor("_TintColor",bulletColorByLevel[_tLV]);
					bulletMaterial.color = bulletColorByLevel[_tLV];
				}else{
					bulletMaterial.SetColor("_TintColor",bulletColorByLevel[bulletColorByLevel.Length-1]);
					bulletMaterial.color = bulletColorByLevel[bulletColorByLevel.Length-1];
				}
			}
		}
		
		// Cleared so that later enables reuse these values without recomputing them.
		levelUp = false;
	}
	
	void AssignDiffrentBulletColor(int n)
	{
		colorNo = n;
		differentColor = true;
	}
	
	void FixedUpdate ()
	{
		// Moves speed units per physics step in local space, so direction is relative to the
		// bullet's rotation.
		thisTransform.Translate (direction * speed);		//총알 이동 시키기.
	}

	void OnTriggerEnter (Collider Coll)
	{
		if(Coll.gameObject.GetComponent<EnemyBase>()){
			Coll.gameObject.GetComponent<EnemyBase>().ApplyDamage(damage);
			if(hitDestory == false){
				// A piercing bullet still stops on an invincible EnemyBase.
				if(Coll.gameObject.GetComponent<EnemyBase>().invicible) Deactive();
			}
		}else{
			Coll.gameObject.SendMessage("ApplyDamage",damage,SendMessageOptions.DontRequireReceiver);
		}
		
		if(dotDamage){
			Coll.gameObject.SendMessage("StartDotDamage", dotDamagePower, SendMessageOptions.DontRequireReceiver);
		}
		
		if(selfMessage){
			// This runs after damage is applied, so BulletReflect can change direction and
			// BulletSpeedDown can tag the enemy before a piercing bullet continues.
			gameObject.SendMessage("HitEnemy",Coll.gameObject,SendMessageOptions.DontRequireReceiver);
		}
		
		
		if(_explosion != null){
			// The single explosion instance is moved and re-enabled on every hit rather than
			// spawned again.
			_explosion.transform.position = thisTransform.localPosition;
			_explosion.SetActive(true);
		}
		
		if(hitDestory) Deactive();
	}
	
	void OnTriggerExit (Collider Coll)
	{
		if(dotDamage){
			// Ends damage over time once the bullet leaves the target.
			Coll.gameObject.SendMessage("CancelDotDamage",SendMessageOptions.DontRequireReceiver);
		}
	} 
	
	void Deactive ()
	{
		gameObject.SetActive(false);
	}
	
	public void DestroyBullet ()
	{
		Destroy(_explosion);
		Destroy(gameObject);
	}
}
