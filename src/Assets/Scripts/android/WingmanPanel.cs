/*
 * Forwards wingman popup requests to the object tagged GameController. SendMessage with
 * DontRequireReceiver means an unhandled message raises no error.
 */
using UnityEngine;

public class WingmanPanel : MonoBehaviour {
	private GameObject gameManager;
	private int fighterNo;
	
	// Use this for initialization
	void Start () {
		// The lookup happens in Start, so popup calls made earlier find gameManager unset.
		gameManager = GameObject.FindGameObjectWithTag("GameController");
	}
	
	void SetWingmanNo(int n)
	{
		fighterNo = n;
	}
	public void PopupUnlockWingman()
	{
		gameManager.SendMessage("PopupUnlockWingman", SendMessageOptions.DontRequireReceiver);
	}
	public void PopupPurchaseWingman()
	{
		gameManager.SendMessage("PopupPurchaseWingman", SendMessageOptions.DontRequireReceiver);
	}
	public void PopupRentWingman()
	{
		gameManager.SendMessage("PopupRentWingman", SendMessageOptions.DontRequireReceiver);
	}
	public void PopupLevelUpWingman()
	{
		gameManager.SendMessage("PopupLevelUpWingman", SendMessageOptions.DontRequireReceiver);
	}
}
