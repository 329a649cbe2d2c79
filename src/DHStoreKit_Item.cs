/*
 * Drives one product tile in the shop: its fields hold the product's price data, which updateText
 * turns into title, price, amounts, icons and badges, and which press_button turns into a purchase
 * request. The bundle flags choose the layout. Special and double packs stop after the shared
 * title, price, level and bonus text, while other items also get a coin amount, currency icon,
 * pack icon, deal badge and percentage. When the product has not loaded, the buy button is hidden
 * and a dash replaces the price. For starter packs, updateText finds the scene's countdown and
 * Update copies its text onto the tile every frame.
 */
using UnityEngine;

public class DHStoreKit_Item : MonoBehaviour
{

	public bool storekit_loaded;
	public string storekit_loaded_title;
	public string storekit_loaded_formattedPrice;
	public string storekit_price;
	public string storekit_moneda;
	public DHStorekit storekit;
	public int IAPProductsList_index;
	public string productidentifier;
	public int type_product;
	
	
	// Text a superscribir
	public tk2dTextMesh pack_text, button_text, item_text, level_text, level2_text;
	public GameObject icon_money, icon_gold;
	
	
	
	// Starter BUNDLE
	public bool starterpack;
	public GameObject starter_counter_obj;
	public tk2dTextMesh starterpack_countertext;
	public starterpack_counterdown starter_script;
	public tk2dTextMesh starterPack_power1_uds_text, starterPack_power2_uds_text, starterPack_power3_uds_text;
	
	
	
	// Special BUNDLE
	public bool specialpack;
	public int special_pack_weapon_primary_id;
	public int special_pack_weapon_secundary_id;
	public int special_pack_weapon_level;
    public int special_pack_spankys;
    public int special_pack_hollowbullets;
    public int special_pack_radar;
    public int special_pack_dogs;
    public int special_pack_rockets;
    public int special_pack_gold;
    public int special_pack_money;
	

	
	
	
	
	// DOUBLE BUNDLE
	public bool doublepack;
	
	// DAILY CONSUMIBLES BUNDLE
	public bool dailyconsumiblespack;
	
	
	
	// PackIcons
	public GameObject[] packs_icons;
	public tk2dTextMesh powerpack_1_text, powerpack_2_text, powerpack_3_text;

	

	
	
	
	// DEAL
	public int isDeal;
	public GameObject dealicon;

	
	
	// % de beneficio
	public int porcentaje;
	public GameObject porcentageobj;
	public tk2dTextMesh porcentaje_value;
	
	
	
	// Cosas de GameObject
	public GameObject btn_buy;
	
	
	
	
	
	// NEW SURVIVAL PACK
	public bool isNEWSurvivalPack;
	public tk2dTextMesh ABvalue_money;
	public tk2dTextMesh ABvalue_gold;

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{

		if (starterpack && starter_script){
			// Once the last chance is flagged, either in memory or in PlayerPrefs, the tile shows
			// a zero countdown instead of mirroring the timer.
			if (DeadHunter.starterlastopportunidad || PlayerPrefs.GetInt ("starterlastoffer") == 1) {
				starterpack_countertext.text = "00:00:00";
			} else {
				starterpack_countertext.text = starter_script.countertext.text;
			}
			starterpack_countertext.Commit ();
		}
	}
	
	public void updateText ()
	{
		if (!storekit_loaded) {
			if (btn_buy) {
				btn_buy.SetActive (false);
			}
			// Takes the title from the LoadIAP list at this tile's index, so IAPProductsList_index
			// must lie within that list.
			storekit_loaded_title = LoadIAP.IAPProducts_title [IAPProductsList_index];
			storekit_loaded_formattedPrice = "-";
		} else {
			if (btn_buy) {
				btn_buy.SetActive (true);
			}
		}
		pack_text.text = storekit_loaded_title;
		pack_text.Commit ();

		button_text.text = storekit_loaded_formattedPrice;
		button_text.Commit ();
		// The weapon level is shown plus one, so level 2 reads LEVEL 3; a level of 0 leaves the
		// level text untouched.
		if (specialpack && level_text && level2_text && special_pack_weapon_level != 0) {
			level_text.text = LoadLanguage.gettext("LEVEL") + " " + (special_pack_weapon_level + 1);
			level2_text.text = LoadLanguage.gettext("LEVEL") + " " + (special_pack_weapon_level + 1);
			level_text.Commit ();
			level2_text.Commit ();
		}
		if (specialpack && powerpack_1_text) {
			// Without the nIAP key, the special pack's three power-ups are set to 20 each, both in
			// their fields and on screen.
			if (!PlayerPrefs.HasKey ("nIAP"))
			{
				special_pack_spankys = 20;
				special_pack_radar = 20;
				special_pack_hollowbullets = 20;
				powerpack_1_text.text = "20";
				powerpack_1_text.Commit ();
				powerpack_2_text.text = "20";
				powerpack_2_text.Commit ();
				powerpack_3_text.text = "20";
				powerpack_3_text.Commit ();
			}
		}
        
		// Cambios correspondiente a la opcion de compra del STARTER.
		if (starterpack) {
			// The countdown is looked up on every call; when none exists, the counter object is
			// hidden and Update has nothing to copy.
			starter_script = (starterpack_counterdown)FindObjectOfType (typeof(starterpack_counterdown));
			if (starter_script) {
				if (starter_counter_obj) {
					starter_counter_obj.SetActive (true);
				}
				// Ajustar la cantidad de POWERUPS regalados con la compra de un STARTER PACK
				if (!PlayerPrefs.HasKey ("nIAP") && starterPack_power1_uds_text) {
					starterPack_power1_uds_text.text = "10";
					starterPack_power1_uds_text.Commit ();
					starterPack_power2_uds_text.text = "10";
					starterPack_power2_uds_text.Commit ();
					starterPack_power3_uds_text.text = "10";
					starterPack_power3_uds_text.Commit ();
				}
			} else {
				if (starter_counter_obj) {
					starter_counter_obj.SetActive (false);
				}
			}
		}

		// For the new survival pack, once the nPack key exists, the bonus becomes 1500 money and
		// 10 gold in both the text and the fields.
		if (specialpack && isNEWSurvivalPack == true && PlayerPrefs.HasKey ("nPack")) {
			ABvalue_money.text = "+1500";
			ABvalue_gold.text = "+10";
			ABvalue_money.Commit();
			ABvalue_gold.Commit();
			special_pack_gold = 10;
			special_pack_money = 1500;
		}

		// Special and double packs end here, so the coin amount, currency icon, pack icon, deal
		// badge and percentage below apply only to other products.
		if (specialpack) {
			return;
		}
		if (doublepack) {
			return;
		}


            item_text.text = LoadIAP.IAPCoins[IAPProductsList_index] + "";


		item_text.Commit ();
		// GEMS shows the money icon, COIN shows the gold icon with another text gradient, and
		// NODEFINED hides the amount text entirely.
		switch (type_product) {
		case(int)STOREKIT_ITESM_TYPE.GEMS:
			icon_money.SetActive (true);
			icon_gold.SetActive (false);
			item_text.textureGradient = 0; 
			item_text.Commit ();
			break;
		case(int)STOREKIT_ITESM_TYPE.COIN:
			icon_money.SetActive (false);
			icon_gold.SetActive (true);
			item_text.textureGradient = 7; 
			item_text.Commit ();
			break;
		case(int)STOREKIT_ITESM_TYPE.NODEFINED:
			icon_money.SetActive (false);
			icon_gold.SetActive (false);
			item_text.gameObject.SetActive (false);
			break;
		}
		
		// Pack Icon
		int pack_icon_index = LoadIAP.IAPPackIcon [IAPProductsList_index];
		// Pack icon numbers are 1-based: 2 turns on packs_icons[1], while 0 or any number past the
		// array length shows no icon; icons already on are never turned off here.
		if (pack_icon_index > 0 && pack_icon_index <= packs_icons.Length) {
			packs_icons [pack_icon_index - 1].SetActive (true);
		}
		
		if (isDeal == 1) {
			
			if (dealicon) {
				dealicon.SetActive (true);
			}
			
		} else {
			if (dealicon) {
				dealicon.SetActive (false);
			}
		}
		
		// PORCENTAJES
		if (porcentaje > 0) {
			// The badge appears only for a positive percentage; 25 reads 25%.
			if (porcentageobj) {
				porcentageobj.SetActive (true);
				porcentaje_value.text = porcentaje + "%";
				porcentaje_value.Commit ();
			}
		} else {
			if (porcentageobj) {
				porcentageobj.SetActive (false);
			}
		}
	}
	
	
	private void press_button ()
	{
		// GUARNADO DIVISA Y PRECIO
		storekit.temp_compra_moneda = storekit_moneda;
        double tmp_storekit_price;

        // A price that fails to parse leaves 0 as the final price handed to storekit.
        double.TryParse(storekit_price, out tmp_storekit_price);

        storekit.temp_compra_preciofinal = tmp_storekit_price;

		// The currency and price are written to storekit before buyproduct, so they are already
		// set when the purchase starts.
		storekit.buyproduct (productidentifier);
	}

}
