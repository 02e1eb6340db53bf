/*
 * Splits an enemy into smaller copies when it is told to die. While its scale is above lastScale,
 * each death spawns amountClone copies at 70% scale that slide apart sideways before settling. The
 * copies inherit the target, a scaled hp and any running damage over time. The game manager's
 * enemy total is raised for the new pieces, and one kill is counted for the destroyed one.
 */
using UnityEngine;

public class EnemyCloneRing : MonoBehaviour {
	
	Transform thisTransform;
	GameObject target;
	
	public int hp = 100;
	public int amountClone = 2;
    public float lastScale = 0.3f;
	int cloneDirection = 1;
	public float expSpeed = 10f;
	float _expSpeed;
    bool doClone=true;
	
	void SetPlayer( GameObject _obj ){
		target = _obj;
	}
	
	void Start(){
		thisTransform = transform;
		_expSpeed = expSpeed;
	}
	
	void SetDirection( int i ){
		cloneDirection = i;
	}
	
	void DestoryObject(){
		if(GameManager.instanceGameManager){
			// 최종 scale 보다 커야 분열 될수 있다.
			if(thisTransform.localScale.x > lastScale){
				
				for( int i=0; i<amountClone; i++ ){
					GameObject _newObj;
					_newObj = Instantiate(gameObject, thisTransform.position, thisTransform.rotation) as GameObject;
					_newObj.SendMessage("SetPlayer", target, SendMessageOptions.DontRequireReceiver);
					_newObj.GetComponent<EnemyCloneRing>().enabled = true;
					// Uses this component's hp, not the EnemyBase value, scaled by the current
					// size: with hp 100, a piece split from scale 0.7 gets 70.
					_newObj.GetComponent<EnemyBase>().hp = (int)( hp * thisTransform.localScale.x );
					_newObj.GetComponent<EnemyCloneRing>()._expSpeed = expSpeed;
					// Scales shrink 1, 0.7, 0.49, 0.343, 0.24. With lastScale 0.3, the 0.24 pieces
					// no longer split.
					_newObj.transform.localScale = thisTransform.localScale * 0.7f;

					// 클론 방향 다르게
					Vector3 _ranDir = new Vector3(Random.Range(-1f, 1f), 0f, Random.Range(-1f, 1f));
					_newObj.transform.rotation = Quaternion.LookRotation(_ranDir);
					// Flipping before each send gives -1 then +1 when amountClone is 2, so the
					// pair slides in opposite directions.
					cloneDirection = cloneDirection * -1;
					
					_newObj.SendMessage("SetDirection", cloneDirection, SendMessageOptions.DontRequireReceiver);
					
					int damage = GetComponent<EnemyBase>().dotDamage;
					if(damage>0){
						// 만약 도트 데미지 받지 중에 옮았다면 그 damage값을 전달한다.
						_newObj.SendMessage("StartDotDamage", damage, SendMessageOptions.DontRequireReceiver);
					}
				}
				
				// 적 총 수 늘리기
				GameManager.instanceGameManager.SendMessage("AddEnemySum", amountClone, SendMessageOptions.DontRequireReceiver);
			}
			GameManager.instanceGameManager.CountDestoryEnemy(1);
		}
		Destroy( gameObject );
	}

	void Update(){
		if( _expSpeed > 1f ){
			// The sideways push decays each frame and stops once it is 1 or below.
			_expSpeed = Mathf.Lerp( _expSpeed, 0f, Time.deltaTime * 2 );
			thisTransform.Translate( Vector3.left * _expSpeed  * cloneDirection * Time.deltaTime );
		}
	}
}
