/*
 * Wraps Unity IAP for consumable products, with this object as the store listener. The constructor
 * registers one consumable per item-data entry and starts initialization. Once OnInitialized
 * stores the controller, onBuy starts a purchase by index and saves the PID and lucky-wheel flag
 * in fields. ProcessPurchase reads those fields back when the store reports success, unpacks the
 * Google Play receipt and sends it to the server. Only one purchase is tracked at a time through
 * m_PurchaseInProgress, and the loading circle is shown when a purchase starts and hidden on
 * success, on failure and after initialization.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using System.Collections.Generic;
using MiniJSON;
using System.Linq;

public class PIAP : IStoreListener
{
    /// <summary>
    /// Positions in the list that getIapInfo returns.
    /// </summary>
    public enum InfoIdx { price, curency }

    private string PID;
    private IStoreController m_Controller;
    private IAppleExtensions m_AppleExtensions;
    bool m_PurchaseInProgress;
    int m_SelectedItemIndex = -1;
    bool isLuckyWheel;
    /// <summary>
    /// IAPIDs in the order their products were added; getIapInfo assumes this order matches
    /// controller.products.all.
    /// </summary>
    List<string> iapList = new List<string>();

    public PIAP(List<Dictionary<string, object>> itemDataList)
    {
        StandardPurchasingModule module = StandardPurchasingModule.Instance();
    	ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);
        
        module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser; 
        builder.Configure<IGooglePlayConfiguration>().SetPublicKey("YOUR_GOOGLE_PLAY_PUBLIC_KEY");
        
        // Each entry needs string "IAPID" and "Name" values, and a missing key throws. Name
        // becomes the product id inside Unity IAP, mapped to IAPID on Google Play.
        foreach (var item in itemDataList)
        {
            Debug.Log((string)item["IAPID"]);
        	iapList.Add((string)item["IAPID"]);
            builder.AddProduct( (string)item["Name"] , ProductType.Consumable , new IDs {
                { (string)item["IAPID"], GooglePlay.Name }
            });  
        }

        // Initialization is asynchronous, and the store answers through OnInitialized or
        // OnInitializeFailed. onBuy and getIapInfo need the m_Controller that OnInitialized sets.
        UnityPurchasing.Initialize(this, builder);
    }
    
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        m_Controller = controller;
    	m_AppleExtensions = extensions.GetExtension<IAppleExtensions>();
    	m_AppleExtensions.RegisterPurchaseDeferredListener(OnDeferred);
    	Debug.Log("Available items:");
    	foreach (var item in controller.products.all)
    	{
    	    if (item.availableToPurchase)
    	    {
    	        Debug.Log(string.Join(" - ",
    	            new[]
    	            {
    	                item.metadata.localizedTitle,
    	                item.metadata.localizedDescription,
    	                item.metadata.isoCurrencyCode,
    	                item.metadata.localizedPrice.ToString(),
    	                item.metadata.localizedPriceString
    	            }));
    	    }
    	}
        
        Loading.instance.isOpenCircleLoading(false);

    }

	public void onBuy(string _pid,string _iapid , bool _isLuckyWheel = false){

        int index = 0;

        if (_pid == null || _pid == string.Empty)
        {
            return;
        }
        
        // The table index is used directly on controller.products.all, so the table must list
        // items in the same order as itemDataList.
        index = Tables.instance.iapItemTable.getIapIdx(_iapid);

        // A call while a purchase is pending only clears the flag and returns, so the call after
        // it may start a new purchase.
        if (m_PurchaseInProgress ) {
            Debug.Log("buy Error!!");
            m_PurchaseInProgress = false;
            return;
        }
        Loading.instance.isOpenCircleLoading(true);
        m_SelectedItemIndex = index;
        m_PurchaseInProgress = true;
        // Kept in fields for ProcessPurchase, which runs later from a store callback.
        PID = _pid;
        isLuckyWheel = _isLuckyWheel;

        m_Controller.InitiatePurchase(m_Controller.products.all[index]);

    }
    
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
  	  
        Debug.Log("Purchase OK: " + e.purchasedProduct.definition.id);

        Debug.Log("Receipt received: " + e.purchasedProduct.definition.id);

        m_PurchaseInProgress = false; 

        Dictionary<string,string> dataDic = new Dictionary<string, string>();

        dataDic["iapType"] = Fantasy.instance.data.IAPType.ToString();
        
        dataDic["platform"] = Fantasy.instance.data.platform.ToString();
        
        dataDic["PID"] = PID;

        if(FB_Manager.inst.GetToken() != null)
        {
        	dataDic["FB_access_token"] = FB_Manager.inst.GetToken();
        }
        else
        {
        	dataDic["FB_access_token"] = string.Empty;
        }

        // The Google Play receipt is nested JSON: the receipt's Payload string holds JSON whose
        // "json" string holds the purchase data read below.
        var buyInfo = (Dictionary<string, object>) Json.Deserialize(e.purchasedProduct.receipt);
        
        var buyPayload = (string)buyInfo["Payload"];
        Debug.Log("buyInfo : payload received");
        
        var buyInfo2 = (Dictionary<string, object>) Json.Deserialize(buyPayload);

        var buyInfo3 = (Dictionary<string, object>) Json.Deserialize((string)buyInfo2["json"]);
    	
        dataDic["Package_name"] = (string)buyInfo3["packageName"];

    	dataDic["Product_id"] = (string)buyInfo3["productId"];

        dataDic["Purchase_token"] = (string)buyInfo3["purchaseToken"];

        // Lucky-wheel purchases go to their own command with an extra ActivityFlag; every other
        // purchase uses AndroidBuyItem.
        if (isLuckyWheel)
        {
            
           dataDic["ActivityFlag"] = "6";

           FantasyService.intstance.sendCommand(FantasyEnum.eC2S.LuckyWheelBuyItem, dataDic, true);
            
        }
        else
        {
           FantasyService.intstance.sendCommand(FantasyEnum.eC2S.AndroidBuyItem, dataDic, true);
        }
        
        Loading.instance.isOpenCircleLoading(false);
  	
        // Complete tells Unity IAP that the purchase is finished, so ProcessPurchase is not called
        // again for it, whatever the server later answers.
        return PurchaseProcessingResult.Complete;
    }
    
    public void OnPurchaseFailed(Product item, PurchaseFailureReason r)
    {
        Debug.Log("Purchase failed: " + item.definition.id);
        Debug.Log(r);
        
        Loading.instance.isOpenCircleLoading(false);
        m_PurchaseInProgress = false;
    }
    
    public void OnInitializeFailed(InitializationFailureReason error)
    {

        Debug.Log("Billing failed to initialize!");
        switch (error)
        {
            case InitializationFailureReason.AppNotKnown:
                Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                break;
            case InitializationFailureReason.PurchasingUnavailable:
                Debug.Log("Billing disabled!");
                break;
            case InitializationFailureReason.NoProductsAvailable:
                Debug.Log("No products available for purchase!");
                break;
        }
    }

    /// <summary>
    /// Returns the price and currency code in InfoIdx order, or null when the product can't be
    /// bought. iapID must be in iapList, and initialization must have finished.
    /// </summary>
    public List<string> getIapInfo(string iapID){

        int index = iapList.IndexOf(iapID);

        Product item = m_Controller.products.all[index];   

        if (item.availableToPurchase)
        {
            return new List<string>( 
                new[]
                {
                    item.metadata.localizedPrice.ToString(),
                    item.metadata.isoCurrencyCode.ToString()
                }) ;
        }
        return null;
    
    }
    
    private void OnDeferred(Product item)
    {
        Debug.Log("Purchase deferred: " + item.definition.id);
    }

}
