/*
 * Sends its stored weapon number, 1 unless SetWeaponNo changed it, to the GameController object's
 * SelectWeaponNo handler.
 */
using UnityEngine;

public class ButtonSelectWeapon : MonoBehaviour {
	
	GameObject gameManager;
	int takenWeaponNo = 1;
	
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag("GameController");
	}
	
	void SetWeaponNo (int i) {
		takenWeaponNo = i;
	}
	
	public void SelectWeapon()
	{
		gameManager.SendMessage("SelectWeaponNo",takenWeaponNo);
	}
}
