/*
 * Spawns a wave of one enemy type, driven by messages. EnemyType must arrive before AmountEnemy,
 * because AmountEnemy reads that type's interval and starts the repeating spawn. Each spawn picks
 * a position, applies optional hp overrides, and passes on the player and a target x. After
 * enemyAmount spawns the creator stops and removes itself, and the last creator also tells the
 * game manager to get ready for the clear.
 */
using UnityEngine;

public class EnemyCreator : MonoBehaviour {

	Transform thisTransform;
	GameObject targetPlayer;
	float targetPosX;
	int enemyType;
	int enemyAmount;
	float createInterval = 0.1f;
	
	Vector3 createPosition;
	int createAmount;
	
	float randomRangeX;
	
	public bool lastCreator;
    
    /// <summary>
    /// Values above zero replace the spawned prefab's hp; zero leaves the prefab's value.
    /// </summary>
    public int tempEnemyHP;
    public int tempBossHp;
    public int tempBossBombDamage;
	
	public enemyInfo[] enemyStatus = new enemyInfo[1];
	void Start () {
		thisTransform = gameObject.transform;
	}
	
	void EnemyType( int i ){
		enemyType = i;
	}
	
	void AmountEnemy( int i ){
		enemyAmount = i;
		createInterval = enemyStatus[enemyType].interval;
		InvokeRepeating( "CreateEnemy", 0.1f, createInterval );
	}
	
	void SetRandomRangeX( float _f ){
		randomRangeX = _f;
	}
	
	/// <summary>
	/// createAmount counts the spawns made so far, so the first enemy of a fixed-spacing wave sits
	/// at the creator itself. With randomRangeX -2 and the creator at x 10, the third enemy lands
	/// at 10 + 2·(-2) = 6. When the creator is at x 0 or less, the row grows toward +x instead.
	/// </summary>
	void CreatePostion(){
		if(randomRangeX>=0){
			float rdPos = Random.Range( -randomRangeX, randomRangeX );
			createPosition = thisTransform.position + new Vector3( rdPos, 0, 0 );
		}else{
			// 일부러 음수를 전송하여 일정간격으로 오게 했다.
			if( thisTransform.position.x > 0 ){
				createPosition = thisTransform.position + new Vector3( createAmount * randomRangeX, 0, 0 );
			}else{
				createPosition = thisTransform.position - new Vector3( createAmount * randomRangeX, 0, 0 );
			}
		}
	}
	
	void SetTargetPos( float _pos ){
		targetPosX = _pos;
		targetPlayer = GameObject.FindGameObjectWithTag("Player");
	}
	
	void CreateEnemy(){
		// 생성위치 잡기
		CreatePostion();

		// 적 생성
		GameObject enemyObj;
		enemyObj = Instantiate( enemyStatus[enemyType].enemyObject, createPosition, thisTransform.rotation ) as GameObject;
        
        if (tempEnemyHP > 0)
        {
            // creator & halfColumn or gigaColumn
            if (enemyObj.GetComponent<EnemyBase>())
                enemyObj.GetComponent<EnemyBase>().hp = tempEnemyHP;
            else
                enemyObj.SendMessage("SetHp", tempEnemyHP, SendMessageOptions.DontRequireReceiver);

        }
        if (tempBossHp > 0)
        {
           // creator & boos or boss part
            if (enemyObj.GetComponent<Boss>())
            {
                enemyObj.GetComponent<Boss>().hp = tempBossHp;
                enemyObj.GetComponent<Boss>().bombDamage = tempBossBombDamage;
            }
            else
            {
                // creator & final boss
                for (int i = 0; i < 4; i++)
                {
                    enemyObj.GetComponent<BossFinal>().parts[i].GetComponent<Boss>().hp = tempBossHp;
                    enemyObj.GetComponent<BossFinal>().parts[i].GetComponent<Boss>().bombDamage = tempBossBombDamage;
                }
            }
        }

        // 타겟 정보 넘기기
		if(targetPlayer!=null)
			enemyObj.SendMessage("SetPlayer", targetPlayer, SendMessageOptions.DontRequireReceiver);
	
		float _rdPosX = targetPosX;
		// 30 미만 특별 위치 고정 값
		if( targetPosX < 30 ){
			_rdPosX += Random.Range( -3f, 3f );
		}else if(targetPlayer ){
			_rdPosX = targetPlayer.transform.position.x + Random.Range( -3f, 3f );
		}
			
		enemyObj.SendMessage("SetTargetPosX", _rdPosX, SendMessageOptions.DontRequireReceiver);
	
		// 수량 체크
		createAmount++;
		// The check comes after creation, so at least one enemy spawns even when enemyAmount is
		// zero.
		if( createAmount >= enemyAmount ){
            if (lastCreator)
                GameManager.instanceGameManager.SendMessage("ReadyGameClear");
			
			CancelInvoke("CreateEnemy");
			Destroy( gameObject );
		}
	}
}
