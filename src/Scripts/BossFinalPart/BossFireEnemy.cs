/*
 * Periodically spawns enemyCreator objects that emit groups of enemies. Each one is placed either
 * at a random world x along z 61, or at a random gate parented to this object. The group size is
 * registered with GameManager before the same count is passed to the creator. Attack reschedules
 * itself at a random interval until StopAttack cancels it.
 */
using UnityEngine;

public class BossFireEnemy : MonoBehaviour
{
	public Transform[] gate = new Transform[1];
	public GameObject enemyCreator;
	public int enemyType = 3,amoutEnemyMin = 6,amoutEnemyMax = 16,enemyHp=1000;
	public float attackStart = 6f,intervalAttackMin = 2f,intervalAttackMax = 5f,rangeX;
	public bool externalPosition;

	void Start ()
	{
		Invoke("Attack", attackStart);
	}
	
	void Attack ()
	{
		if(externalPosition){
			GameObject enemy = (GameObject)Instantiate(enemyCreator);
			float XPos = Random.Range(-25f,25f);
			enemy.transform.position = new Vector3(XPos,0,61);
			// tempEnemyHP is set directly before the messages so the creator has it when it
			// configures its enemies. EnemyType is sent without DontRequireReceiver, so the
			// spawned object needs a receiver for it.
			enemy.GetComponent<EnemyCreator>().tempEnemyHP = enemyHp;
			enemy.SendMessage("EnemyType",enemyType);
			// The integer Random.Range excludes its upper bound, so the defaults give 6 to 15
			// enemies.
			int amoutEnemy = Random.Range(amoutEnemyMin,amoutEnemyMax);
			GameManager.instanceGameManager.SendMessage("AddEnemySum",amoutEnemy,SendMessageOptions.DontRequireReceiver);
			enemy.SendMessage("AmountEnemy",amoutEnemy,SendMessageOptions.DontRequireReceiver);
			enemy.SendMessage("SetRandomRangeX",rangeX,SendMessageOptions.DontRequireReceiver);
			float _toVal = Random.Range(-50f,50f);
			enemy.SendMessage("SetTargetPos",_toVal,SendMessageOptions.DontRequireReceiver);	//중앙으로 이동하기.
		}else{
			int _r = Random.Range(0,gate.Length);
			if(gate[_r]){
				GameObject enemy = (GameObject)Instantiate (enemyCreator,gate[_r].position,gate[_r].rotation);
				// Parenting keeps the creator attached to this part, and it is deactivated along
				// with the part when the boss hides it.
				enemy.transform.parent = gameObject.transform;
				enemy.GetComponent<EnemyCreator>().tempEnemyHP = enemyHp;
				enemy.SendMessage("EnemyType",enemyType);
				int amoutEnemy = Random.Range(amoutEnemyMin,amoutEnemyMax);
				GameManager.instanceGameManager.SendMessage("AddEnemySum",amoutEnemy,SendMessageOptions.DontRequireReceiver);
				enemy.SendMessage("AmountEnemy",amoutEnemy,SendMessageOptions.DontRequireReceiver);
				enemy.SendMessage("SetRandomRangeX",rangeX,SendMessageOptions.DontRequireReceiver);
				float _toVal = Random.Range(-50f,50f);
				enemy.SendMessage("SetTargetPos",_toVal,SendMessageOptions.DontRequireReceiver);	//중앙으로 이동하기.
			}
		}
		// Runs even when the chosen gate is empty, so an empty slot only skips one wave.
		Invoke("Attack", Random.Range(intervalAttackMin,intervalAttackMax));
	}
	
	void StopAttack()
	{
		CancelInvoke("Attack");
	}
	
	/// <summary>
	/// Only the delay chosen at the next reschedule changes; the wait already pending keeps its old
	/// length.
	/// </summary>
	void ChangeInterval(float n)
	{
		intervalAttackMin *= n;
		intervalAttackMax *= n;
	}
}
