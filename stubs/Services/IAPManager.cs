// Stand-in for the in-app purchase plug-in's manager. No store is reached: every purchase answers unpaid
// (FailedPurchase to the purchase manager). Only a test's own code can set paid, which no message reaches.
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

public class IAPManager : MonoBehaviour
{
	public static IAPManager instanceIAPManager;
	public GameObject purchaseManager;
	internal bool paid;

	void Awake ()
	{
		instanceIAPManager = this;
	}

	void SendProductId (string id)
	{
		if (paid) purchaseManager.SendMessage("PurchaseProduct", id);
		else purchaseManager.SendMessage("FailedPurchase");
	}
}
