/*
 * Connects the Muneris virtual store to the game. PurchaseInAppProduct raises OnPurchaseLoading,
 * starts a store purchase and logs a Flurry event. The purchase callbacks for complete, fail and
 * cancel pass the package id to interpretIAPResult. On success it records the purchase for stamps
 * and grants the item mapped to that id, usually saving the inventory and queuing a notice. On
 * failure it shows a failure notice and logs which outcome it was. OnProductMessageReceive
 * separately grants quantities of named products sent from the dashboard.
 */
using System;
using System.Collections;
using UnityEngine;

using Muneris;
using Muneris.VirtualStore;

public class PurchaseController : MonoBehaviour, IMunerisCallback, IProductMessageCallback, IProductPurchaseStatusCallback {
    static PurchaseController _Instance;
#region Event
    public static event System.Action OnPurchaseLoading;
    public static event System.Action<String> OnPurchaseCompleted;
#endregion

    void Awake() {
        // The object survives scene loads, so the callback registered below keeps a live receiver.
        DontDestroyOnLoad(gameObject);
        _Instance = this;
        // Results then arrive through the callback interfaces this class implements, not as return
        // values.
        Muneris.Muneris.AddCallback(this, new string[0]);
    }

    void onPurchaseSucceeded(string result) {
        interpretIAPResult(true, result, string.Empty);
    }
    void onPurchaseFailed(string result) {
        interpretIAPResult(false, result, "failed");
    }
    void onPurchaseCancelled(string result) {
        interpretIAPResult(false, result, "cancelled");
    }

    /// <summary>
    /// OnPurchaseLoading fires before the store call; the outcome is handled later in the
    /// OnProductPurchase* methods.
    /// </summary>
    public static void PurchaseInAppProduct(string productIndex) {
        if(OnPurchaseLoading != null) {
            OnPurchaseLoading();
        }
        VirtualStore.Purchase(productIndex);

        // For SKU prefix P and index 3 on iPhone, the event reads: itunesiap: package "P3"
        // selected.
        FlurryController.LogEvent(GetPurchaseFlurryEventPrefix(productIndex) +"\" selected");
    }

    void interpretIAPResult(bool succeed, string itemName, string additionalInfo) {
        if(succeed) {
            Debug.Log("!IAP bought: "+itemName);
            FlurryController.LogEvent(PurchaseController.GetPurchaseFlurryEventPrefix(itemName) +"\" purchased");
            // Every successful purchase counts here, even for ids the switch below does not match.
            GameController.SharedInstance.stamps.shopItemBought();
		
			// Ids are matched as strings. "1" to "5" grant vender points; the others add power-ups
			// and save. An unlisted id such as "15" or "18" grants nothing. Ids "7", "9", "11" and
			// "12" grant without a notice.
			switch(itemName) {
                case("1"):
				GameController.GetVenderPoints(90, string.Empty);
				break;
				case("2"):
				GameController.GetVenderPoints(500, string.Empty);
				break;
				case("3"):
				GameController.GetVenderPoints(1650, string.Empty);
				break;
				case("4"):
				GameController.GetVenderPoints(3000, string.Empty);
				break;
				case("5"):
				GameController.GetVenderPoints(12500, string.Empty);
				break;
				case("6"):		
				// saveAll follows each inventory change, so the new count is stored right away.
				GameController.SharedInstance.inventoryController.powerUpCount_Wall_1Min++; 
                GameController.SharedInstance.inventoryController.saveAll();
				// The message is the localized "You have received", a newline, the count, the
				// localized item name and "!".
				NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n 1 "+Localization.instance.Get("wall")+"!"));
				break;
				case("7"):
				GameController.SharedInstance.inventoryController.powerUpCount_Wall_3Min++;
                GameController.SharedInstance.inventoryController.saveAll();
				break;
				case("8"):
				GameController.SharedInstance.inventoryController.powerUpCount_Spare_1Min++;
                GameController.SharedInstance.inventoryController.saveAll();
				NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n 1 "+Localization.instance.Get("spare")+"!"));
				break;
				case("9"):
				GameController.SharedInstance.inventoryController.powerUpCount_Spare_3Min++;
				GameController.SharedInstance.inventoryController.saveAll();
				break;
				case("10"):
				GameController.SharedInstance.inventoryController.powerUpCount_JackPotNumber++;
				GameController.SharedInstance.inventoryController.saveAll();
				NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n 1 "+Localization.instance.Get("jelly bean")+"!"));
				break;
				case("11"):
				GameController.SharedInstance.inventoryController.powerUpCount_Puzzles_05Min++;
				GameController.SharedInstance.inventoryController.saveAll();
				break;
				case("12"):
				GameController.SharedInstance.inventoryController.powerUpCount_Puzzles_15Min++;
				GameController.SharedInstance.inventoryController.saveAll();
				break;
				case("13"):
				GameController.SharedInstance.inventoryController.powerUpCount_Wall_1Min+=6;
                GameController.SharedInstance.inventoryController.saveAll();
				NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n 6 "+Localization.instance.Get("wall")+"!"));
				break;
				case("14"):		
				GameController.SharedInstance.inventoryController.powerUpCount_Spare_1Min+=5;
                GameController.SharedInstance.inventoryController.saveAll();
				NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n 5 "+Localization.instance.Get("spare")+"!"));
				break;
				case("16"):		
				GameController.SharedInstance.inventoryController.powerUpCount_JackPotNumber+=5;
				GameController.SharedInstance.inventoryController.saveAll();
				NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n 5 "+Localization.instance.Get("jelly bean")+"!"));
				break;
				case("17"):
				GameController.SharedInstance.inventoryController.powerUpCount_Wall_1Min+=25;
				GameController.SharedInstance.inventoryController.saveAll();
				NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n 25 "+Localization.instance.Get("wall")+"!"));
				break;
				case("20"):
				GameController.SharedInstance.inventoryController.powerUpCount_Wall_1Min+=75;
				GameController.SharedInstance.inventoryController.saveAll();
				NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n 75 "+Localization.instance.Get("wall")+"!"));
				break;
				case("19"):
				GameController.SharedInstance.inventoryController.powerUpCount_Wall_1Min+=150;
				GameController.SharedInstance.inventoryController.saveAll();
				NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n 150 "+Localization.instance.Get("wall")+"!"));
				break;
				case("21"):
				// Unlocks the non-consumable through GameController; this notice uses one
				// localized key with no count.
				GameController.SharedInstance.buyNonConsumableItem();
				NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("reduce_gen_coin_recieved")));
				break;
			}
        }
        else {				
            // Failures and cancellations show the same notice; only the Flurry event differs.
            NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Oh No..."),Localization.instance.Get("Purchase Failed.")));
			// additionalInfo is "cancelled" only when it comes from onPurchaseCancelled; any other
			// value is logged as failed.
			if(additionalInfo == "cancelled") {
                FlurryController.LogEvent(PurchaseController.GetPurchaseFlurryEventPrefix(itemName) +"\" cancelled");
			}
			else {
                FlurryController.LogEvent(PurchaseController.GetPurchaseFlurryEventPrefix(itemName) +"\" failed");
			}                
        }
    }	

	/***********Flurry************************/
	public static string GetPurchaseFlurryEventPrefix(string productIndex) {//getting Prefix.
		// Android picks Amazon or Google from the app config, iPhone uses itunes, the Mac and
		// Windows editors use editor, and any other platform gets a generic prefix. Each prefix
		// ends with an opening quote.
		string prefix = string.Empty;
		if(Application.platform == RuntimePlatform.Android) {
			if(AppConfigController.GetCurrentAppConfig().platform == Platform.Amazon) {
				prefix = "amazoniap: package \"";
			}
			else {
				prefix = "googleiap: package \"";
			}
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			prefix = "itunesiap: package \"";
		}
		else if(Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
			prefix = "editoriap: package \"";
		}
		else {
			prefix = "iap: package \"";
		}
        // The quote is left open; callers append \" and an action word such as selected or
        // purchased.
        return prefix +AppConfigController.GetCurrentAppConfig().productSKUPrefix + productIndex;
	}
#region Muneris
	public void OnProductPurchaseComplete(ProductPackage productPackage) {
        this.onPurchaseSucceeded(productPackage.PackageId);
	}
	public void OnProductPurchaseFail(ProductPackage productPackage, VirtualStoreException e) {
        this.onPurchaseFailed(productPackage.PackageId);
	}
	public void OnProductPurchaseCancel(ProductPackage productPackage) {
        this.onPurchaseCancelled(productPackage.PackageId);
	}

	public void OnProductRestoreComplete(ArrayList productPackages) {
		
	}
	public void OnProductRestoreFail(VirtualStoreException e) {
		
	}

	/// <summary>
	/// Grants by ProductId and Quantity; ids other than the four listed are ignored. The dashboard
	/// text goes to GetVenderPoints for GamePoint and is appended to the notice for the other
	/// three.
	/// </summary>
	public void OnProductMessageReceive(ProductMessage productMessage) {
        Debug.Log("purchase successed");
		string additionalInfo = productMessage.GetText(string.Empty);//the additional message from dashboard.
		if(productMessage.Product.ProductId == "GamePoint") {//Vender Point
			GameController.GetVenderPoints(productMessage.Quantity, additionalInfo);
        }
		else if (productMessage.Product.ProductId == "Spare") {
			GameController.SharedInstance.inventoryController.powerUpCount_Spare_1Min+=productMessage.Quantity;
			GameController.SharedInstance.inventoryController.saveAll();
			// With Quantity 3 and message M, the text is "You have received\n 3 spare!\n\nM"; an
			// empty message adds nothing after "!".
			NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n "+productMessage.Quantity +" "+Localization.instance.Get("spare")+"!"+(string.IsNullOrEmpty(additionalInfo)?string.Empty:"\n\n"+additionalInfo)));
		}
		else if (productMessage.Product.ProductId == "JellyBean") {
			GameController.SharedInstance.inventoryController.powerUpCount_JackPotNumber+=productMessage.Quantity;
			GameController.SharedInstance.inventoryController.saveAll();
			NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n "+productMessage.Quantity +" "+Localization.instance.Get("jelly bean")+"!"+(string.IsNullOrEmpty(additionalInfo)?string.Empty:"\n\n"+additionalInfo)));
		}
		else if (productMessage.Product.ProductId == "Wall") {
			GameController.SharedInstance.inventoryController.powerUpCount_Wall_1Min+=productMessage.Quantity;
			GameController.SharedInstance.inventoryController.saveAll();
			NoticePopUpController.ShowNoticePopUp (new NoticePopUpInfo (Localization.instance.Get("Hurray"),Localization.instance.Get("You have received")+"\n "+productMessage.Quantity +" "+Localization.instance.Get("wall")+"!"+(string.IsNullOrEmpty(additionalInfo)?string.Empty:"\n\n"+additionalInfo)));
		}
	}
#endregion
}
