/*
 * Shows one shop product and sends a click back to its manager. PurchaseManager sets it up
 * entirely by messages, in this order: the manager, the language manager, the '|'-joined product
 * info, then the id. The id message draws the panel, so the order matters. Stone products are
 * bought with in-game cash through PurchaseStone; cash, gem and unique products go through
 * SelectPurchase to the store.
 */
using UnityEngine;

public class PurchasePanel : MonoBehaviour {

	private Transform thisTransform;
	private string id = string.Empty;
	private string itemName = string.Empty;
	private string displayAmount = string.Empty;
	private string type = string.Empty;
	private int amount;
	private string discount = string.Empty;
	private string price = string.Empty;
	private GameObject purchaseManager;
	private GameObject languageManager;

	private void SetPerchaseManager(GameObject obj){
		purchaseManager = obj;
		// The transform is cached here, so this message has to arrive before DisplayData runs.
		thisTransform = this.transform;
	}

	private void SetLanguageManager(GameObject obj){
		languageManager = obj;
	}

	private void SetProductInfo(string str){
		// Expects six fields: fewer throws IndexOutOfRangeException, and the fifth must be integer
		// text or Convert.ToInt32 throws.
		string[] splitStr = str.Split('|');
		type = splitStr[0];
		itemName = splitStr[1];
		displayAmount = splitStr[2];
		discount = splitStr[3];
		amount = System.Convert.ToInt32(splitStr[4]);
		price = splitStr[5];
	}

	private void SetProductId(string str){

		id = str;

		// Drawing waits for the id because unique products choose their thumbnail by id.
		DisplayData();
	}

	private void DisplayData(){

		//display panel button
			if(type != "unique"){
				thisTransform.Find("LabelItemName").gameObject.GetComponent<UILabel>().text = itemName;
				GameObject itemNameObj = thisTransform.Find("LabelItemName").gameObject;
				//change Large size
				languageManager.SendMessage("ChangeLabelToSpriteLarge", itemNameObj, SendMessageOptions.DontRequireReceiver);

				thisTransform.Find("LabelDisplayAmount").gameObject.GetComponent<UILabel>().text = displayAmount;
				//display product amount
				if(discount=="0%"){
					// A discount of exactly "0%" shows only the amount; otherwise NGUI colour
					// markup puts the discount in yellow before it, e.g. "20%" and 1200 give
					// "[FFFF00](+20%)[-] 1,200".
					thisTransform.Find("LabelAmount").gameObject.GetComponent<UILabel>().text = amount.ToString("n0");
				}else{
					thisTransform.Find("LabelAmount").gameObject.GetComponent<UILabel>().text = "[FFFF00](+" + discount + ")[-] " + amount.ToString("n0");
				}
				// Turns on the child icon named after the type under LabelAmount, e.g.
				// "LabelAmount/gem".
				string path = "LabelAmount/" + type;
				thisTransform.Find(path).gameObject.SetActive(true);
			}else{
				thisTransform.Find("LabelItemName").gameObject.GetComponent<UILabel>().text = itemName;
				GameObject itemNameObj = thisTransform.Find("LabelItemName").gameObject;
				languageManager.SendMessage("ChangeLabelToSpriteLarge", itemNameObj, SendMessageOptions.DontRequireReceiver);
				//display unique thumbnail
				switch(id){
					// Only the no-ads product also shows a description label.
					case "spacewingman_noads":
						thisTransform.Find("noAds1").gameObject.SetActive(true);
						GameObject descriptionObj = thisTransform.Find("LabelDescription").gameObject;
						descriptionObj.SetActive(true);
						languageManager.SendMessage("ChangeLabelToSpriteSmall", descriptionObj, SendMessageOptions.DontRequireReceiver);
						break;
					case "spacewingman_rookie_package":
						thisTransform.Find("rookiePackage1").gameObject.SetActive(true);
						break;
				}
			}

				thisTransform.Find("ButtonPurchase/LabelPrice").gameObject.GetComponent<UILabel>().text = price;
		// Stones are priced in in-game cash, so the currency label is hidden and a coin icon is
		// shown instead.
		if(type == "wStone" || type == "fStone"){
			thisTransform.Find("ButtonPurchase/LabelCurrencyUnit").gameObject.SetActive(false);
			thisTransform.Find("ButtonPurchase/iconCoin").gameObject.SetActive(true);
		}else{ //CASH or GEM
			GameObject currencyObj = thisTransform.Find("ButtonPurchase/LabelCurrencyUnit").gameObject;
			languageManager.SendMessage("ChangeLabelToSpriteLarge", currencyObj, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void PurchaseProduct(){
		// Same type split as DisplayData: stones go to PurchaseStone, and everything else goes to
		// SelectPurchase and the store.
		if(type == "wStone" || type == "fStone"){
			purchaseManager.SendMessage("PurchaseStone", id, SendMessageOptions.DontRequireReceiver);
		}else{
			purchaseManager.SendMessage("SelectPurchase", id, SendMessageOptions.DontRequireReceiver);
		}
	}

}
