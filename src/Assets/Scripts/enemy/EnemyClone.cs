/*
 * Pushes a freshly spawned enemy forward with a burst that fades, and after cloneTime it spawns
 * one copy of itself. Each copy does the same with one fewer clone left, so amountClone = 3 gives
 * a chain of three extra enemies. Every object removes itself after 70 seconds, and SpeedDown
 * stops its cloning.
 */
using UnityEngine;

public class EnemyClone : MonoBehaviour {

	Transform thisTransform;
	GameObject target;
	
	public int amountClone = 3;
	public float cloneTime = 2f;
    public float cloneFirstSpeed = 10f;
    float _cloneFirstSpeed=1f;
    public int firstHp = 8000;

	void SetPlayer( GameObject _obj ){
		target = _obj;
	}
	
	void Start(){
		thisTransform = transform;
        _cloneFirstSpeed = cloneFirstSpeed;
        Destroy(gameObject, 70f);
        Invoke("MakeClone", cloneTime);
	}

    void SpeedDown(float _ratio)
    {
        CancelInvoke("MakeClone");
        if(_ratio==0)
        {
            Destroy(gameObject, 30f);
        }
    }
	
	/// <summary>
	/// Runs once per object because Start uses Invoke, not InvokeRepeating. The copy's own Start
	/// schedules the next link, and it reads the lowered amountClone set below, since Start runs
	/// after Instantiate returns.
	/// </summary>
	void MakeClone(){
        if (amountClone > 0)
        {
            GameObject _newObj;
            _newObj = Instantiate(gameObject, thisTransform.position, thisTransform.rotation) as GameObject;
            Vector3 _ranDir = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f));
            _newObj.transform.rotation = Quaternion.LookRotation(_ranDir);
            if (ProjectData.currentStatus == 4)
            {
                // Raises the stored hp by 1% per second since the level loaded. For example, 8000
                // at 50 seconds becomes 12000.
                firstHp += (int)(firstHp * Time.timeSinceLevelLoad * 0.01f);
                _newObj.GetComponent<EnemyBase>().hp = firstHp;
            }
            
            if (target)
                _newObj.SendMessage("SetPlayer", target, SendMessageOptions.DontRequireReceiver);
            _newObj.GetComponent<EnemyClone>().amountClone = amountClone - 1;
            GameManager.instanceGameManager.SendMessage("AddEnemySum", 1, SendMessageOptions.DontRequireReceiver);
        }
        else
            CancelInvoke("MakeClone");
	}

    void Update()
    {
        // The speed decays toward zero: each frame keeps about (1 - 5·dt) of it, so the starting
        // burst fades within roughly a second.
        _cloneFirstSpeed = Mathf.Lerp(_cloneFirstSpeed, 0f, Time.deltaTime * 5f);
        thisTransform.Translate(Vector3.forward * _cloneFirstSpeed * Time.deltaTime);
    }
}
