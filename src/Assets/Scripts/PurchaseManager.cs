/*
 * Runs the shop popup. It builds product panels from the purchase table for the chosen tab, sends
 * real-money purchases to IAPManager, lets stones be bought with in-game cash, and saves balance
 * changes through SecurityPlayerPrefs. Each public opener checks ProjectData.buttonClick, shows
 * the popup, then calls a tab selector. The selector clears old panels and calls
 * CreatePurchasePanel. That method fills the shared per-row arrays, places panels using panelPosY,
 * and configures each panel by messages. A panel's click comes back as SelectPurchase or
 * PurchaseStone, and both end in SaveAssets, which notifies mainManager with RefleshAssets.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System.Collections.Generic;

public class PurchaseManager : MonoBehaviour {

	private int amountPanel;
	/// <summary>
	/// Running vertical offset for the next panel; each tab selector resets it to zero, and every
	/// placed panel adds spacing plus its own height.
	/// </summary>
	private float panelPosY;
	/// <summary>
	/// Parallel arrays with one entry per table row, rebuilt on every CreatePurchasePanel call;
	/// they are null until a tab has been built, and the purchase handlers look products up in
	/// them.
	/// </summary>
	private string[] id;
	private string[] itemName;
	private string[] displayAmount;
	private string[] type;
	private string[] amount;
	private string[] discount;
	private string[] price;

	public GameObject mainManager;
	public GameObject languageManager;
	public GameObject popupPurchase;
	public GameObject tabCash;
	public GameObject tabGem;
	public GameObject tabItem;
	public GameObject itemPurchase;
	public GameObject itemPurchaseUnique;
	public GameObject panelGroup;
	public float spacingPanel = 160.0f;
	public Color panelColorCoin;
	public Color panelColorGem;
	public GameObject effectLackCoin;

	private void CreatePurchasePanel(string _type){

		string path = "DataTable/purchaseList";
       	// Each call reads the whole table whatever the filter, so the arrays always hold every
       	// row, not just the shown ones.
       	List<Dictionary<string,object>> data = CSVReader.Read(path); 
       	int size = data.Count;
		id = new string[size];
		itemName = new string[size];
		displayAmount = new string[size];
		type = new string[size];
		amount = new string[size];
		discount = new string[size];
		price = new string[size];
		
      	for(int i=0;i<size;i++){

       		id[i] = (string)data[i]["productId"];
       		type[i] = (string)data[i]["type"];
       		itemName[i] = (string)data[i]["itemName"];
			displayAmount[i] = (string)data[i]["displayAmount"];
       		// These casts unbox directly: amount must arrive as a boxed int and each price column
       		// as a boxed float, otherwise an InvalidCastException is thrown.
       		amount[i] = ((int)data[i]["amount"]).ToString();
       		discount[i] = (string)data[i]["discount"];
			// The price column comes from the language index, e.g. systemLanguageNo 2 reads
			// "price2"; stones use "price0" because PurchaseStone treats their price as an in-game
			// cash amount.
			string priceGrade = "price" + ProjectData.systemLanguageNo.ToString();
			//wStone, Fstone always default price
			if(type[i] == "wStone" || type[i] == "fStone"){
				priceGrade = "price0";
			}
       		price[i] = ((float)data[i][priceGrade]).ToString();

			// Only rows whose type equals the filter produce a panel.
			if(_type == type[i]){

				amountPanel++;

				//creator purchase panel
				if(_type != "unique"){
					GameObject purchase = Instantiate(itemPurchase) as GameObject;
					purchase.transform.parent = panelGroup.transform;
					purchase.transform.localScale = Vector3.one;
					// Panels stack downward: with spacingPanel 160 and a sprite 200 high, the
					// first sits at y 0, the second at -360 and the third at -720.
					purchase.transform.localPosition = new Vector3(0, -panelPosY, 0);
					//change coin or gem panel color
					if(_type == "cash"){
						purchase.GetComponent<UISprite>().color = panelColorCoin;
					}else if(_type == "gem"){
						purchase.GetComponent<UISprite>().color = panelColorGem;
					}
					panelPosY += spacingPanel + purchase.GetComponent<UISprite>().height;
					// The messages go in this order because PurchasePanel caches its transform in
					// SetPerchaseManager and draws itself in SetProductId, which needs the
					// managers and product info already set.
					purchase.SendMessage("SetPerchaseManager", this.gameObject, SendMessageOptions.DontRequireReceiver);
					purchase.SendMessage("SetLanguageManager", languageManager, SendMessageOptions.DontRequireReceiver);
					// Fields are joined with '|' in the order PurchasePanel.SetProductInfo splits
					// them (type, name, display amount, discount, amount, price); a '|' inside any
					// field would shift the rest.
					string productInfo = type[i] + "|"
										+ itemName[i] + "|"
										+ displayAmount[i] + "|"
										+ discount[i] + "|"
										+ amount[i] + "|"
										+ price[i];
					purchase.SendMessage("SetProductInfo", productInfo, SendMessageOptions.DontRequireReceiver);
					purchase.SendMessage("SetProductId", id[i], SendMessageOptions.DontRequireReceiver);
				}else{
					//unique
					//show only not have item, it's not buy purchase yet.
					switch(id[i]){
						case "spacewingman_noads":
							if(ProjectData.noAds==0){
								GameObject purchaseUnique = Instantiate(itemPurchaseUnique) as GameObject;
								purchaseUnique.transform.parent = panelGroup.transform;
								purchaseUnique.transform.localScale = Vector3.one;
								purchaseUnique.transform.localPosition = new Vector3(0, -panelPosY, 0);
								panelPosY += spacingPanel + purchaseUnique.GetComponent<UISprite>().height;
								purchaseUnique.SendMessage("SetPerchaseManager", this.gameObject, SendMessageOptions.DontRequireReceiver);	
								purchaseUnique.SendMessage("SetLanguageManager", languageManager, SendMessageOptions.DontRequireReceiver);	
								string productInfo = type[i] + "|"
										+ itemName[i] + "|"
										+ displayAmount[i] + "|"
										+ discount[i] + "|"
										+ amount[i] + "|"
										+ price[i];
								purchaseUnique.SendMessage("SetProductInfo", productInfo, SendMessageOptions.DontRequireReceiver);
								purchaseUnique.SendMessage("SetProductId", id[i], SendMessageOptions.DontRequireReceiver);
							}
							break;
						case "spacewingman_rookie_package":
							if(ProjectData.rookiePackage==0){
								GameObject purchaseUnique = Instantiate(itemPurchaseUnique) as GameObject;
								purchaseUnique.transform.parent = panelGroup.transform;
								purchaseUnique.transform.localScale = Vector3.one;
								purchaseUnique.transform.localPosition = new Vector3(0, -panelPosY, 0);
								panelPosY += spacingPanel + purchaseUnique.GetComponent<UISprite>().height;
								purchaseUnique.SendMessage("SetPerchaseManager", this.gameObject, SendMessageOptions.DontRequireReceiver);	
								purchaseUnique.SendMessage("SetLanguageManager", languageManager, SendMessageOptions.DontRequireReceiver);	
								string productInfo = type[i] + "|"
										+ itemName[i] + "|"
										+ displayAmount[i] + "|"
										+ discount[i] + "|"
										+ amount[i] + "|"
										+ price[i];
								purchaseUnique.SendMessage("SetProductInfo", productInfo, SendMessageOptions.DontRequireReceiver);
								purchaseUnique.SendMessage("SetProductId", id[i], SendMessageOptions.DontRequireReceiver);
							}
							break;
					}
				}
			}
       	}

	}

	private void DeleteBeforePanel(){

		// Removes every scene object tagged Respawn, not only panels; Destroy takes effect at the
		// end of the frame, so old panels still exist while the new ones are created.
		GameObject[] prevPurchasItem = GameObject.FindGameObjectsWithTag("Respawn");
        for(int i=0;i<prevPurchasItem.Length;i++){
            Destroy(prevPurchasItem[i]);
        }
	}

	public void SelectTabCash(){
		DeleteBeforePanel();
		amountPanel = 0;
		panelPosY = 0;
		CreatePurchasePanel("cash");
		popupPurchase.transform.Find("SelectionTab").gameObject.transform.localPosition = tabCash.transform.localPosition;
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl",  "selectTab");
	}

	public void SelectTabGem(){
		DeleteBeforePanel();
		amountPanel = 0;
		panelPosY = 0;
		CreatePurchasePanel("gem");
		popupPurchase.transform.Find("SelectionTab").gameObject.transform.localPosition = tabGem.transform.localPosition;
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl",  "selectTab");
	}

	public void SelectTabItems(){

		DeleteBeforePanel();
		amountPanel = 0;
		panelPosY = 0;
		// The three calls share panelPosY, so wStone, then fStone, then unique panels stack in one
		// column.
		CreatePurchasePanel("wStone");
		CreatePurchasePanel("fStone");
		CreatePurchasePanel("unique");
		popupPurchase.transform.Find("SelectionTab").gameObject.transform.localPosition = tabItem.transform.localPosition;
		SoundManager.instanceSoundManager.SendMessage("UiSoundScreenControl",  "selectTab");
	}

	public void PopupOpenPurchaseCoin(){

		// Returns at once, with no popup or sound, while ProjectData.buttonClick is false.
		if(!ProjectData.buttonClick) return;
		PopupOpenPurchaser();
		SelectTabCash();
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	}

	public void PopupOpenPurchaseGem(){

		if(!ProjectData.buttonClick) return;
		PopupOpenPurchaser();
		SelectTabGem();
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	}

	public void PopupOpenPurchaseStone(){

		if(!ProjectData.buttonClick) return;
		PopupOpenPurchaser();
		SelectTabItems();
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "openNormal");
	}

	private void PopupOpenPurchaser(){
		popupPurchase.SetActive(true);
		popupPurchase.SendMessage("ReplayTween", SendMessageOptions.DontRequireReceiver);
        mainManager.SendMessage("PopupOpenAmountCash", SendMessageOptions.DontRequireReceiver);
		ColliderOn();
	}

	public void PopupClosePurchaser(){
		popupPurchase.SendMessage("ReverseTween", SendMessageOptions.DontRequireReceiver);
        mainManager.SendMessage("PopupCloseAmountCash", SendMessageOptions.DontRequireReceiver);
		ColliderOff();
		SoundManager.instanceSoundManager.SendMessage("UiSoundPopup", "closeNormal");
	}

	private void SelectPurchase(string id){

        // With no network, the store is never contacted and mainManager is told instead.
        if(Application.internetReachability==NetworkReachability.NotReachable){
        	mainManager.SendMessage("NetworkNotReachable", SendMessageOptions.DontRequireReceiver);
            return;
        }

		// The store purchase itself is passed to IAPManager by product id.
		IAPManager.instanceIAPManager.SendMessage("SendProductId", id);

	}

	private void PurchaseProduct(string _id){

		int index = 0;
		// Linear search over the last loaded table; if ids repeat, the last match wins.
		for(int i=0;i<id.Length;i++){
			if(_id == id[i]){
				index = i;
			}
		}
		
		//success purchase
		if(type[index]!="unique"){

			// Consumable rows credit their amount to the balance named by their type; unique rows
			// set a one-time flag and grant a fixed bundle.
			int addValue = System.Convert.ToInt32(amount[index]);
			SaveAssets(type[index], addValue);

		}else{

			//encrypt code
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] byteHashVal;
			// The key given to SecurityPlayerPrefs is the MD5 hash of a fixed string, derived the
			// same way as in SaveAssets.
			byteHashVal = md5.ComputeHash(Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));

			//succeess purchase, and then save data
			switch(_id){
				case "spacewingman_noads":
					ProjectData.noAds = 1;
					SecurityPlayerPrefs.SetString("noAds", ProjectData.noAds.ToString(), byteHashVal);
					// No-ads also grants 100 cash and 500 gems; the rookie package grants 1,000
					// cash, 15,000 gems and 50 of each stone.
					SaveAssets("cash", 100);
					SaveAssets("gem", 500);
					break;
				case "spacewingman_rookie_package":
					// The flag is set before the refresh: Invoke rebuilds the items tab 0.2 s
					// later, and CreatePurchasePanel lists this product only while the flag is 0.
					ProjectData.rookiePackage = 1;
					SecurityPlayerPrefs.SetString("rookiePackage", ProjectData.rookiePackage.ToString(), byteHashVal);
					SaveAssets("cash", 1000);
					SaveAssets("gem", 15000);
					SaveAssets("wStone", 50);
					SaveAssets("fStone", 50);
					break;
			}

			//refresh item panel
			Invoke("SelectTabItems", 0.2f);
		}

		//sound
		SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "getReward");

	}

	private void FailedPurchase(){
		mainManager.SendMessage("FailedPurchase", SendMessageOptions.DontRequireReceiver);
	}

	private void PurchaseStone(string _id){

		int index = 0;
		for(int i=0;i<id.Length;i++){
			if(_id == id[i]){
				index = i;
			}
		}
		// Stone prices are read as whole cash amounts from the price0 column; price text with a
		// decimal point makes Convert.ToInt32 throw FormatException.
		int goldPrice = System.Convert.ToInt32(price[index]);
		// Example: price 300 with cashSum 250 returns with nothing changed; with cashSum 500 the
		// balance drops to 200 and the stones are added.
		if(goldPrice < 0 || ProjectData.cashSum < goldPrice){
			return;
		}
		// Cash is taken before the stones are credited; each SaveAssets call saves and notifies
		// separately, so mainManager gets two notices.
		SaveAssets("cash", -goldPrice);
		
		//purchase stone
		int addValue = System.Convert.ToInt32(amount[index]);
		SaveAssets(type[index], addValue);
		IGAWBootstrap.IGWManager.AdbrixPurchaseStone(type[index], addValue);
		SoundManager.instanceSoundManager.SendMessage("UiSoundReward", "getReward");
	}

	private void SaveAssets(string type, int addValue){

		//encrypt code
		MD5 md5 = new MD5CryptoServiceProvider();
		byte[] byteHashVal;
		// Same key derivation as in PurchaseProduct, recomputed on each call.
		byteHashVal = md5.ComputeHash(Encoding.UTF8.GetBytes("PREFS_SECRET_KEY_PLACEHOLDER"));

		// An unknown type changes no balance but still sends the notice below.
		switch(type){
			case "cash":
				ProjectData.cashSum += addValue;
				SecurityPlayerPrefs.SetString("cashSum", ProjectData.cashSum.ToString(), byteHashVal);
				break;
			case "gem":
				ProjectData.gemSum += addValue;
				SecurityPlayerPrefs.SetString("gemSum", ProjectData.gemSum.ToString(), byteHashVal);
				break;
			case "wStone":
				ProjectData.wStoneSum += addValue;
				SecurityPlayerPrefs.SetString("wStoneSum", ProjectData.wStoneSum.ToString(), byteHashVal);
				break;
			case "fStone":
				ProjectData.fStoneSum += addValue;
				SecurityPlayerPrefs.SetString("fStoneSum", ProjectData.fStoneSum.ToString(), byteHashVal);
				break;
		}

		// The notice is the type plus "&add" or "&subtract", e.g. "cash&subtract" after buying
		// stones; an addValue of zero counts as subtract.
		if(addValue>0){
			type += "&add";
		}else{
			type += "&subtract";
		}

        mainManager.SendMessage("RefleshAssets", type, SendMessageOptions.DontRequireReceiver);

	}

	private void ColliderOn(){
		// The popup collider is switched through mainManager rather than here.
		mainManager.SendMessage("PopupCollider", true, SendMessageOptions.DontRequireReceiver);
	}

	private void ColliderOff(){
		mainManager.SendMessage("PopupCollider", false, SendMessageOptions.DontRequireReceiver);
	}

}
