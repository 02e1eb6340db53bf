// Stand-in for the in-app purchase plug-in's manager. No store is reached: every purchase answers unpaid
// (FailedPurchase to the purchase manager). Only a test's own call to SetPaid switches it to answer paid.
using UnityEngine;

public class IAPManager : MonoBehaviour
{
	public static IAPManager instanceIAPManager;
	public GameObject purchaseManager;
	bool paid;

	void Awake ()
	{
		instanceIAPManager = this;
	}

	public void SetPaid (bool value) { paid = value; }

	void SendProductId (string id)
	{
		if (paid) purchaseManager.SendMessage("PurchaseProduct", id);
		else purchaseManager.SendMessage("FailedPurchase");
	}
}
