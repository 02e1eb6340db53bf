/*
 * Relays fighter popup button presses (unlock, purchase, rent, upgrade) as messages to the object
 * tagged GameController, which Start finds once. Each message goes out with DontRequireReceiver,
 * so a missing handler raises no error, but Start must run before any button press.
 */
using UnityEngine;

public class FighterPanel : MonoBehaviour {
	
	GameObject gameManager;
	int fighterNo;
	
	void Start () {
		gameManager = GameObject.FindGameObjectWithTag("GameController");
	}
	void SetFighterNo (int n) {
		fighterNo = n;
	}
	
	public void PopupUnlockFighter()
	{
		gameManager.SendMessage("PopupUnlockFighter",SendMessageOptions.DontRequireReceiver);
	}
	
	public void PopupPurchaseFighter()
	{
		gameManager.SendMessage("PopupPurchaseFighter",SendMessageOptions.DontRequireReceiver);
	}
	
	public void PopupRentFighter()
	{
		gameManager.SendMessage("PopupRentFighter",SendMessageOptions.DontRequireReceiver);
	}
	
	public void PopupUpgradeFighter()
	{
		gameManager.SendMessage("PopupUpgradeFighter",SendMessageOptions.DontRequireReceiver);
	}

}
