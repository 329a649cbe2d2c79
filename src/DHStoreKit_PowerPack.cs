/*
 * Sells a single power-up pack directly through Google Play billing. Start hides the price, loads
 * the product list if it was not preloaded, and initializes GoogleIAB. The billing-supported event
 * then enables purchases and queries the inventory for every product ID. When the inventory
 * returns, this pack's price is shown and kept with its currency for analytics. A successful
 * purchase adds power-up units, consumes the product, updates purchase counters and metrics, and
 * then closes the offer by restarting the run through ui_resultado.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;

public class DHStoreKit_PowerPack : MonoBehaviour
{
    string preciotext;
    public GameObject precioobj;
    bool canMakePayments;
    public tk2dTextMesh precioenpantalla;

    private int ga_amount;
    private string ga_currency = "USD";
    /// <summary>
    /// The SKU matched against inventory results and purchase events; callbacks for other products
    /// leave this offer unchanged.
    /// </summary>
    private string productidentifier = "com.peltara.zhunter.powerpack";
    private string ga_signature = "GOOGLE_PLAY_PUBLIC_KEY_PLACEHOLDER";

	// Use this for initialization
	void Start ()
	{
		if (DeadHunter.ALLOW_LOGGER) {
			ScreenCapture.logger_add_line ("SE ABRE OFERTA DE POWERUP DE COMPRA DIRECTA");
		}
		precioobj.SetActive (false);
		// billingSupportedEvent reads LoadIAP.IAPProductsListID, so the list must be loaded before
		// billing reports support.
		if (!LoadIAP.IAPlist_PRE_loaded)
        {
			LoadIAP.Load_IAPs ();
		}
			

		// Estos 2 para el plugin 1 de SP
		GoogleIAB.init (DeadHunter.iabbillingid);
		GoogleIAB.setAutoVerifySignatures (true);
	}
	
	// Update is called once per frame
	void Update ()
	{

	}
	
    //***DEL PLUGIN 1
    void purchase_pack ()
    {
		// canMakePayments becomes true only in billingSupportedEvent, so a tap before that, or on
		// a device without billing, does nothing.
		if (canMakePayments) {
			GoogleIAB.purchaseProduct (productidentifier);
		}
    }

	void OnEnable()
	{
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}

	
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}
	
	
	void billingSupportedEvent()
	{
		Debug.Log( "billingSupportedEvent" );
		canMakePayments = true;

		// Copies the ID list into the array queryInventory takes; an empty list produces an empty
		// query.
		string[] aux_IAPProductsListID = new string[LoadIAP.IAPProductsListID.Count];

		for (int j = 0; j < LoadIAP.IAPProductsListID.Count; j += 1) {
			aux_IAPProductsListID [j] = LoadIAP.IAPProductsListID [j];
			Debug.Log ("GoogleIAB SKU:" + aux_IAPProductsListID [j]);
		}

		GoogleIAB.queryInventory (aux_IAPProductsListID);
	}
	
	
	void billingNotSupportedEvent( string error )
	{
		canMakePayments = false;
		Debug.Log( "billingNotSupportedEvent: " + error);
	}
	
	
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log ( string.Format( "queryInventorySucceededEvent. total purchases: {0}, total skus: {1}", purchases.Count, skus.Count ) );
		Debug.Log( "productListReceivedEvent. total products received: " + skus.Count );

		// Sets the shared loaded flag as soon as any inventory result arrives, even one with no
		// SKUs.
		LoadIAP.IAPlist_loaded = true;
		// Guardar aqui los precios
		foreach( var sku in skus ) {
            Debug.Log(sku.ToString()+"\n");

			// Sacamos el precio
			if (sku.productId == productidentifier) {
				preciotext = sku.price;
				precioobj.SetActive (true);
				precioenpantalla.text = sku.price;
				precioenpantalla.Commit ();

                ga_currency = sku.priceCurrencyCode;
                // int.TryParse writes 0 into ga_amount when the price text is not a plain whole
                // number.
                int.TryParse(sku.price, out ga_amount);
                
			}

            Debug.Log("CURRENCY: " + ga_currency + " AMOUNT:" + ga_amount);
		}
    }
	
	
	void queryInventoryFailedEvent( string error )
	{
		Debug.Log( "queryInventoryFailedEvent: " + error );
	}
	
	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
	}
	
	void purchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "productPurchaseAwaitingConfirmationEvent: " + purchase.productId );

		// STARTER PACK
		if (purchase.productId == productidentifier) {
			// Without the nIAP key, each of weapons 12, 13 and 16 gets 20 units; with it, 10 each.
			if (!PlayerPrefs.HasKey ("nIAP")) {
				purchase_Weapon (12, 20, 0);
				purchase_Weapon (13, 20, 0);
				purchase_Weapon (16, 20, 0);
			}
			else {
				purchase_Weapon (12, 10, 0);
				purchase_Weapon (13, 10, 0);
				purchase_Weapon (16, 10, 0);
			}
			// Consuming the purchase lets the same SKU be bought again.
			GoogleIAB.consumeProduct (productidentifier);


            SaveLoadData.saveInt ("usuarioPago", 1);
			int numero_compras;
			// Counts purchases in PlayerPrefs: a stored 2 becomes 3.
			numero_compras = PlayerPrefs.GetInt ("comprasIAP", 0);
			PlayerPrefs.SetInt ("comprasIAP", numero_compras + 1);


			Metricas.flurry_logCompraIAP(productidentifier, DeadHunter.ultima_pantalla_visitada);
            if (DeadHunter.sendGA)
            {
                GA_Business.NewEventGooglePlay(ga_currency, ga_amount, "Pack", purchase.productId, "shop", purchase.signature, ga_signature);
            }

			if (DeadHunter.ALLOW_LOGGER) {
				ScreenCapture.logger_add_line ("HA COMPRADO LA OFERTA DE POWERUP DE COMPRA DIRECTA");
				ScreenCapture.activaEnvioLogger (productidentifier);
			}

			// Runs after every save because it deactivates this object, which also removes the
			// billing handlers through OnDisable.
			reiniciar_partida();

		}
	}
	
	
	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
		Debug.Log( "consumePurchaseSucceededEvent: " + purchase );
	}
	
	
	void purchaseFailedEvent( string error, int response )
	{
		Debug.Log( "purchaseFailedEvent: " + error + ", response: " + response );
	}
	
	void consumePurchaseFailedEvent( string error )
	{
		Debug.Log( "consumePurchaseFailedEvent: " + error);
	}

	// PARTE CORRESPONDIENTE A LAS COMPRAS

	void purchase_Weapon(int ID_WEAPON, int cantidad, int level){
		// Adds to the saved count keyed by the weapon's prefab name: 5 saved plus 20 gives 25.
		int common_weapon_cantidad = SaveLoadData.loadInt (Weapon.arma_prefab_name [ID_WEAPON], 0);
		common_weapon_cantidad = common_weapon_cantidad + cantidad;
		SaveLoadData.saveInt (Weapon.arma_prefab_name [ID_WEAPON], common_weapon_cantidad);
	}

	void reiniciar_partida(){
		
		DeadHunter.is_ui_window_opened = false;
		ui_resultado uiresult = (ui_resultado)FindObjectOfType (typeof(ui_resultado));
		
		// Deactivating closes the offer, and the restart happens only when a ui_resultado exists
		// in the scene.
		gameObject.SetActive (false);
		if (uiresult) {
			uiresult.reiniciar ();
		}
	}



}
