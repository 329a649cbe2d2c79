/// <summary>
/// Runs the in-game store screen for Google Play purchases: it builds a scrolling list of product
/// items from the LoadIAP tables, fills in their prices from a Google inventory query, starts
/// purchases and grants the rewards when a purchase succeeds. Callers pick the category flags
/// through pre_load_store or the show_ methods, which rebuild the list with create_items and then
/// ask requestIAP_items for prices, reusing the cached _skus after the first query. Billing results
/// arrive only through GoogleIABManager events, subscribed in OnEnable and removed in OnDisable. A
/// successful purchase runs CompraRealizada, which writes rewards to saved data, reports analytics
/// and consumes the product, keeping its id in a pending key until the consume is confirmed. While
/// the purchase panel is open, it blocks both buying and closing the store.
/// </summary>
public class DHStorekit : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Owned purchases from the last successful inventory query, cached so requestIAP_items can
    /// replay the result without querying again.
    /// </summary>
    private System.Collections.Generic.List<GooglePurchase> _purchases;
    /// <summary>
    /// Product details from the last successful inventory query. While this is null,
    /// requestIAP_items starts a new query instead of reusing the cache.
    /// </summary>
    private System.Collections.Generic.List<GoogleSkuInfo> _skus;
    public UnityEngine.GameObject categoriasOBJ;
    /// <summary>
    /// Set to true by billingSupportedEvent and requestIAP_items, and to false by
    /// billingNotSupportedEvent. When it is false, buyproduct shows a no-connection message instead
    /// of starting a purchase.
    /// </summary>
    private bool canMakePayments;
    public tk2dUIScrollableArea scrollableArea;
    public UnityEngine.Transform content_list;
    public UnityEngine.GameObject item_template;
    public UnityEngine.GameObject item_doublepack;
    public UnityEngine.GameObject item_starterpack;
    public UnityEngine.GameObject item_extremepack;
    public UnityEngine.GameObject item_publi;
    public UnityEngine.GameObject item_survivalpack;
    public UnityEngine.GameObject item_dailypack;
    public UnityEngine.GameObject ui_global_container;
    public UnityEngine.GameObject ui_purchasing_process;
    public tk2dTextMesh ui_purchasing_mensaje_title;
    public tk2dTextMesh ui_purchasing_mensaje;
    public UnityEngine.GameObject ui_purchasing_btn_close;
    public UnityEngine.GameObject ui_loading_text;
    private tk2dTextMesh loading_text;
    private HeartsControl myheartcontrol;
    private UnityEngine.GameObject item_to_show;
    /// <summary>
    /// Holds one entry per product index that create_items walks. Hidden products get a null entry
    /// so the price matching in queryInventorySucceededEvent can skip them.
    /// </summary>
    public System.Collections.Generic.List<DHStoreKit_Item> itemskit;
    /// <summary>
    /// The GameObjects instantiated for the current list. They are destroyed whenever the category
    /// changes or the store goes back to the category screen.
    /// </summary>
    public System.Collections.Generic.List<UnityEngine.GameObject> items_shop;
    public tk2dTextMesh ui_sms_text;
    public UnityEngine.GameObject pre_loader_obj;
    /// <summary>
    /// Set by CompraRealizada. When it is true, closing the purchase panel also closes the whole
    /// store.
    /// </summary>
    private bool purchased_succesfully_completed;
    public UnityEngine.GameObject panel_dinero;
    private AutoFireCS myfirecs;
    /// <summary>
    /// The UI camera's orthographic size saved in Start, so close_store can put it back after the
    /// store enlarged it.
    /// </summary>
    private float oldortographicvalue;
    public tk2dTextMesh coins_text;
    public tk2dTextMesh golds_text;
    /// <summary>
    /// Set after a purchase made in the "main" scene. It makes close_store ask MenuControl to
    /// rebuild its weapons.
    /// </summary>
    private bool resetscene;
    public UnityEngine.GameObject boton_atras_arriba;
    /// <summary>
    /// Set whenever the inventory query returns owned purchases. It gates consuming them in
    /// queryInventorySucceededEvent.
    /// </summary>
    private bool restore_android;
    public double temp_compra_preciofinal;
    public string temp_compra_moneda;
    /// <summary>
    /// Set by pre_load_store. It makes Start build the list at once, and close_store treats a
    /// preloaded store as a top-level window to close rather than one to step back from.
    /// </summary>
    private bool preload;
    public bool show_special_packs;
    public UnityEngine.GameObject button_recover_extreme;
    public bool show_gold_packs;
    public bool show_money_packs;
    /// <summary>
    /// A scroll percentage applied after the list is built. Only pre_load_store type 4 sets it
    /// (0.9); otherwise it stays 0 and no scroll is applied.
    /// </summary>
    private float manual_scroll;
    /// <summary>
    /// Overwritten with the currency code of each product matched in the inventory result, so it
    /// holds the last matched product's currency when an analytics purchase event is sent.
    /// </summary>
    private string ga_currency;
    /// <summary>
    /// Filled from the purchase signature in purchaseSucceededEvent before CompraRealizada passes
    /// it to the analytics business event.
    /// </summary>
    private string ga_receipt;
    private string ga_signature;
    /// <summary>
    /// The amount sent with the analytics purchase event. It is 1 when no product detail matches,
    /// otherwise whatever int.TryParse gets from the price text.
    /// </summary>
    private int ga_amount;

    /// <summary>
    /// All three category flags start true, so a store opened without pre_load_store or a show_
    /// call lists every visible product type.
    /// </summary>
    public DHStorekit()
    {
        this.show_special_packs = true;
        this.temp_compra_moneda = "USD";
        this.show_gold_packs = true;
        this.show_money_packs = true;
        this.ga_currency = "USD";
        this.ga_receipt = System.String.Empty;
        this.ga_signature = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        return;
    }

    /// <summary>
    /// Prepares the store before it appears: it hides the caller's object (shown again by
    /// close_store) and chooses which categories create_items will list. Type 1 shows only money
    /// packs with a not-enough-money notice, type 2 only gold packs with a not-enough-gold notice,
    /// type 3 only special packs, and type 4 special packs scrolled to 90%. Any other type leaves
    /// the flags unchanged.
    /// </summary>
    public void pre_load_store(int tipo, UnityEngine.GameObject obj)
    {
        // Marks a UI window as open. close_store clears this only when no pre_loader_obj was
        // given.
        DeadHunter.is_ui_window_opened = true;
        this.preload = true;
        UnityEngine.Debug.Log("preload store");
        if (obj)
        {
            this.pre_loader_obj = obj;
            obj.SetActive(false);
        }
        // Hides the category chooser, because the preloaded store goes straight to a product list.
        this.categoriasOBJ.SetActive(false);
        if (tipo == 1)
        {
            this.ui_sms_text.gameObject.SetActive(true);
            this.ui_sms_text.text = LoadLanguage.gettext("NO ENOUGH MONEY");
            this.ui_sms_text.Commit();
            this.show_special_packs = false;
            this.show_gold_packs = false;
            this.show_money_packs = true;
            return;
        }
        if (tipo == 2)
        {
            this.ui_sms_text.gameObject.SetActive(true);
            this.ui_sms_text.text = LoadLanguage.gettext("NO ENOUGH GOLD");
            this.ui_sms_text.Commit();
            this.show_special_packs = false;
            this.show_gold_packs = true;
            this.show_money_packs = false;
            return;
        }
        if (tipo == 3)
        {
            this.show_special_packs = true;
            this.show_gold_packs = false;
            this.show_money_packs = false;
            return;
        }
        // Values other than 1 to 4 return here, keeping the defaults set in the constructor.
        if (tipo != 4)
        {
            return;
        }
        else
        {
            this.show_special_packs = true;
            this.show_gold_packs = false;
            this.show_money_packs = false;
            this.manual_scroll = 0.9f;
            return;
        }
    }

    /// <summary>
    /// Switches to the gold category. It destroys the current items first so the list is not
    /// duplicated, then rebuilds it and asks for prices. show_packs and show_money follow the same
    /// steps with different flags.
    /// </summary>
    private void show_gold()
    {
        foreach (UnityEngine.GameObject item in this.items_shop)
        {
            UnityEngine.Object.Destroy(item);
        }
        // A new list replaces the one whose objects were just destroyed. create_items also makes
        // its own new list.
        this.items_shop = new System.Collections.Generic.List<UnityEngine.GameObject>();
        this.categoriasOBJ.SetActive(false);
        this.show_special_packs = false;
        this.show_gold_packs = true;
        this.show_money_packs = false;
        this.create_items();
        this.requestIAP_items();
        return;
    }

    private void show_packs()
    {
        foreach (UnityEngine.GameObject item in this.items_shop)
        {
            UnityEngine.Object.Destroy(item);
        }
        this.items_shop = new System.Collections.Generic.List<UnityEngine.GameObject>();
        this.categoriasOBJ.SetActive(false);
        this.show_special_packs = true;
        this.show_gold_packs = false;
        this.show_money_packs = false;
        this.create_items();
        this.requestIAP_items();
        return;
    }

    private void show_money()
    {
        foreach (UnityEngine.GameObject item in this.items_shop)
        {
            UnityEngine.Object.Destroy(item);
        }
        this.items_shop = new System.Collections.Generic.List<UnityEngine.GameObject>();
        this.categoriasOBJ.SetActive(false);
        this.show_special_packs = false;
        this.show_gold_packs = false;
        this.show_money_packs = true;
        this.create_items();
        this.requestIAP_items();
        return;
    }

    /// <summary>
    /// Gets prices for the freshly built items. The first call sends every product id from LoadIAP
    /// to Google and shows the loading label until the reply arrives. Later calls feed the cached
    /// _purchases and _skus straight back into queryInventorySucceededEvent, so new items get
    /// prices without another request.
    /// </summary>
    private void requestIAP_items()
    {
        string[] product_ids;
        int index;
        if (this._skus == null)
        {
            UnityEngine.Debug.Log("billingSupportedEvent");
            // Payments are assumed possible here, even though billingSupportedEvent has not been
            // received.
            this.canMakePayments = true;
            // The id array is copied in LoadIAP order, so it has the same length as
            // IAPProductsListID.
            product_ids = new string[LoadIAP.IAPProductsListID.Count];
            index = 0;
            while (index < LoadIAP.IAPProductsListID.Count)
            {
                product_ids[index] = LoadIAP.IAPProductsListID[index];
                UnityEngine.Debug.Log("GoogleIAB SKU:" + product_ids[index]);
                index = index + 1;
            }
            this.ui_loading_text.SetActive(true);
            GoogleIAB.queryInventory(product_ids);
            return;
        }
        else
        {
            this.ui_loading_text.SetActive(false);
            // Replaying the cached result also repeats the restore and pending-consume handling in
            // queryInventorySucceededEvent, if there were owned purchases.
            this.queryInventorySucceededEvent(this._purchases, this._skus);
            return;
        }
    }

    /// <summary>
    /// Unity calls this once before the first frame, after OnEnable has already subscribed the
    /// billing handlers. It resets the store flags, shows the saved balances, loads the product
    /// tables if they were not preloaded, builds the list when pre_load_store ran first, and starts
    /// billing.
    /// </summary>
    private void Start()
    {
        DeadHunter.press_android_button = false;
        DeadHunter.nopausestatus = true;
        this.purchased_succesfully_completed = false;
        UnityEngine.Debug.Log("start store");
        DeadHunter.is_ui_window_opened = true;
        this.myheartcontrol = UnityEngine.Object.FindObjectOfType<HeartsControl>();
        this.update_value_money();
        this.loading_text = this.ui_loading_text.GetComponent<tk2dTextMesh>();
        this.item_template.SetActive(false);
        this.ui_purchasing_process.SetActive(false);
        // create_items reads the LoadIAP tables, so they must be loaded before it runs below.
        if (!LoadIAP.IAPlist_PRE_loaded)
        {
            LoadIAP.Load_IAPs();
        }
        if (this.preload)
        {
            this.create_items();
        }
        // Starts Google billing with the game's key. Whether billing is supported comes back
        // through billingSupportedEvent or billingNotSupportedEvent.
        GoogleIAB.init(DeadHunter.iabbillingid);
        // Asks the plugin to check purchase signatures itself before it reports success.
        GoogleIAB.setAutoVerifySignatures(true);
        AutoFireCS autofire = UnityEngine.Object.FindObjectOfType<AutoFireCS>();
        // An AutoFireCS object is present only in a play scene. There the store is moved to a
        // fixed place, the money panel is shown, the top back button is hidden, and the UI camera
        // is widened to 80, with its old size kept for close_store.
        if (autofire)
        {
            this.myfirecs = autofire;
            this.transform.position = new UnityEngine.Vector3(-412.62f, 14.27f, 50f);
            this.panel_dinero.SetActive(true);
            this.oldortographicvalue = this.myfirecs.camaraUI.orthographicSize;
            this.myfirecs.camaraUI.orthographicSize = 80f;
            this.boton_atras_arriba.SetActive(false);
        }
        if (DeadHunter.ALLOW_LOGGER)
        {
            ScreenCapture.logger_add_line("SE ABRE COMPRAS IAP");
        }
        return;
    }

    private void recover_bug_pack03()
    {
        return;
    }

    private void Update()
    {
        return;
    }

    /// <summary>
    /// Shows the saved money and gold totals. Adding the empty string turns each int into text.
    /// </summary>
    private void update_value_money()
    {
        this.coins_text.text = SaveLoadData.loadInt("money", 0) + System.String.Empty;
        this.coins_text.Commit();
        this.golds_text.text = SaveLoadData.loadInt("gold", 0) + System.String.Empty;
        this.golds_text.Commit();
        return;
    }

    /// <summary>
    /// Builds one shop item per LoadIAP product that passes the filters: show and hide time windows
    /// measured from install_date, a non-zero type, the category flags, the starter-pack rule and
    /// the region rule for type 12. Visible items are laid out left to right, 55 units apart.
    /// itemskit gets either the item or null so hidden products keep their slot. At the end the
    /// scroll length is fitted to the number of items.
    /// </summary>
    private void create_items()
    {
        int install_date = EncryptedPlayerPrefs.GetInt("install_date");
        long now_seconds = ConvertTime.convert_seconds(System.DateTime.Now);
        // The seconds since install. The display windows below compare against this value.
        long elapsed = now_seconds - ((long)install_date);
        UnityEngine.Debug.Log("time transcurrido en seconds:" + elapsed);
        bool show_starter = true;
        this.itemskit = new System.Collections.Generic.List<DHStoreKit_Item>();
        this.items_shop = new System.Collections.Generic.List<UnityEngine.GameObject>();
        // The starter offer (product index 0) is dropped once its last-chance offer was used, or
        // once weapon 6 is unlocked, which the starter pack grants.
        if ((UnityEngine.PlayerPrefs.GetInt("starterlastoffer", 0) == 1) || (SaveLoadData.loadInt("weapon_6_unlocked", 0) == 1))
        {
            show_starter = false;
        }
        // The next horizontal slot. Slot 0 goes to the advert item while extraHearts is unset;
        // after any purchase sets extraHearts, products start at slot 0.
        int position = 1;
        bool region2_unlocked = false;
        // Only type 12 products depend on this: they stay hidden until region 2 is unlocked.
        if (SaveLoadData.loadInt("region_unlocked_2", 0) != 0)
        {
            region2_unlocked = true;
        }
        if (UnityEngine.PlayerPrefs.GetInt("extraHearts", 0) == 0)
        {
            UnityEngine.GameObject publi = UnityEngine.Object.Instantiate(this.item_publi, this.item_template.transform.position, UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
            publi.transform.parent = this.content_list;
            publi.SetActive(true);
            this.items_shop.Add(publi);
        }
        else
        {
            position = 0;
        }
        for (int index = 0; index < LoadIAP.IAPProductsListID.Count; index++)
        {
            bool visible = true;
            // A non-zero show time hides the product until that many seconds have passed since
            // install. For example, IAPMostrarEn 3600 with elapsed 1800 hides it. A value of 0
            // means no lower limit.
            if (LoadIAP.IAPMostrarEn[index] > elapsed && LoadIAP.IAPMostrarEn[index] != 0)
            {
                visible = false;
            }
            // A non-zero hide time hides the product once elapsed goes past it. For example,
            // IAPOcultarEn 86400 with elapsed 90000 hides it. A value of 0 means no upper limit.
            if (LoadIAP.IAPOcultarEn[index] < elapsed && LoadIAP.IAPOcultarEn[index] != 0)
            {
                visible = false;
            }
            if (LoadIAP.IAPType[index] == 0)
            {
                visible = false;
            }
            // The starter product is skipped completely here: no object is made and nothing is
            // added to itemskit.
            if (index == 0 && !show_starter)
            {
                continue;
            }
            // Picks the prefab for the product type and hides the product when its category flag
            // is off. Types 10 to 14 are special packs, each with its own prefab. Types 1 (gold)
            // and 2 (money) share the plain item template.
            switch (LoadIAP.IAPType[index])
            {
                case 10:
                    if (!this.show_special_packs)
                    {
                        visible = false;
                    }
                    this.item_to_show = this.item_starterpack;
                    break;
                case 11:
                    if (!this.show_special_packs)
                    {
                        visible = false;
                    }
                    this.item_to_show = this.item_doublepack;
                    break;
                case 12:
                    if (!this.show_special_packs)
                    {
                        visible = false;
                    }
                    if (!region2_unlocked)
                    {
                        visible = false;
                    }
                    this.item_to_show = this.item_extremepack;
                    break;
                case 13:
                    if (!this.show_special_packs)
                    {
                        visible = false;
                    }
                    this.item_to_show = this.item_survivalpack;
                    break;
                case 14:
                    if (!this.show_special_packs)
                    {
                        visible = false;
                    }
                    this.item_to_show = this.item_dailypack;
                    break;
                case 1:
                    if (!this.show_gold_packs)
                    {
                        visible = false;
                    }
                    this.item_to_show = this.item_template;
                    break;
                case 2:
                    if (!this.show_money_packs)
                    {
                        visible = false;
                    }
                    this.item_to_show = this.item_template;
                    break;
            }
            if (visible)
            {
                // Each item is placed relative to the template. For example, slot 2 lands 110
                // units to the right of it.
                UnityEngine.GameObject item_obj = UnityEngine.Object.Instantiate(this.item_to_show, this.item_template.transform.position + new UnityEngine.Vector3(55 * position, 0f, 0f), UnityEngine.Quaternion.identity) as UnityEngine.GameObject;
                position = position + 1;
                item_obj.transform.parent = this.content_list;
                item_obj.SetActive(true);
                DHStoreKit_Item item = item_obj.GetComponent<DHStoreKit_Item>();
                // The item receives its index and data from LoadIAP's parallel lists at the same
                // index. updateText then draws it before any price has arrived.
                item.IAPProductsList_index = index;
                item.productidentifier = LoadIAP.IAPProductsListID[index];
                item.type_product = LoadIAP.IAPType[index];
                item.isDeal = LoadIAP.IAPisDeal[index];
                item.porcentaje = LoadIAP.IAPPorcentage[index];
                item.updateText();
                this.itemskit.Add(item);
                this.items_shop.Add(item_obj);
            }
            else
            {
                // A null placeholder keeps a hidden product's slot without an object.
                this.itemskit.Add(null);
            }
        }
        // The content length is 60 units per used slot. For example, the advert plus three
        // products leaves position at 4, giving 240.
        this.scrollableArea.ContentLength = position * 60;
        if (this.manual_scroll > 0f)
        {
            this.scrollableArea.SetScrollPercentWithoutEvent(this.manual_scroll);
        }
        // The template is only a position and prefab source, so it is kept hidden after cloning.
        this.item_template.SetActive(false);
        this.ui_loading_text.SetActive(false);
        return;
    }

    /// <summary>
    /// Shows the purchase panel with a title and message. When traducir is true, both strings are
    /// passed through LoadLanguage first; callers that already translated pass false. The close
    /// button is hidden while a purchase is waiting for the store, so the panel can't be dismissed
    /// then.
    /// </summary>
    private void open_ui_purchasing_info(System.String title, System.String mensaje, bool botoncloseactivo, bool traducir)
    {
        if (!traducir)
        {
            this.ui_purchasing_mensaje_title.text = title;
        }
        else
        {
            this.ui_purchasing_mensaje_title.text = LoadLanguage.gettext(title);
        }
        this.ui_purchasing_mensaje_title.Commit();
        if (!traducir)
        {
            this.ui_purchasing_mensaje.text = mensaje;
        }
        else
        {
            this.ui_purchasing_mensaje.text = LoadLanguage.gettext(mensaje);
        }
        this.ui_purchasing_mensaje.Commit();
        // As long as this panel is active, buyproduct ignores new requests and close_store does
        // nothing.
        this.ui_purchasing_process.SetActive(true);
        if (!botoncloseactivo)
        {
            this.ui_purchasing_btn_close.SetActive(false);
        }
        else
        {
            this.ui_purchasing_btn_close.SetActive(true);
        }
        return;
    }

    /// <summary>
    /// Hides the purchase panel. After a successful purchase it also closes the store; this works
    /// only because the panel was hidden first, since close_store returns early while it is active.
    /// </summary>
    private void close_ui_purchasing_info()
    {
        this.ui_purchasing_process.SetActive(false);
        if (!this.purchased_succesfully_completed)
        {
            return;
        }
        else
        {
            this.close_store();
            return;
        }
    }

    /// <summary>
    /// Refreshes every ui_consumibles in the scene so consumable counts granted by a pack show up
    /// at once.
    /// </summary>
    private void upadte_consumibles_ui()
    {
        ui_consumibles[] consumibles = UnityEngine.Object.FindObjectsOfType<ui_consumibles>();
        foreach (ui_consumibles consumible in consumibles)
        {
            if (consumible)
            {
                consumible.update_values();
            }
        }
        return;
    }

    /// <summary>
    /// Grants a weapon according to its kind in Weapon.is_primary, looked up through the weapon's
    /// position in Weapon.id_arma. Kind 1 becomes the equipped primary weapon, kind 0 the
    /// secondary, and both are unlocked. Kind 2 is a stackable item whose saved count grows by
    /// cantidad. For example, a saved count of 3 plus 10 becomes 13.
    /// </summary>
    private void purchase_Weapon(int ID_WEAPON, int cantidad, int level)
    {
        UnityEngine.Debug.Log("purchasing weapon: " + ID_WEAPON);
        int weapon_index = Weapon.id_arma.IndexOf(ID_WEAPON);
        int weapon_kind = Weapon.is_primary[weapon_index];
        if (weapon_kind == 1)
        {
            Weapon.id_arma_primaria = ID_WEAPON;
            SaveLoadData.saveInt("id_arma_primaria", ID_WEAPON, false);
            SaveLoadData.saveInt("id_arma_selected", ID_WEAPON, false);
            Weapon.id_arma_selected = ID_WEAPON;
            SaveLoadData.saveInt("weapon_" + ID_WEAPON + "_unlocked", 1, false);
        }
        else
        {
            if (weapon_kind == 0)
            {
                Weapon.id_arma_secundaria = ID_WEAPON;
                SaveLoadData.saveInt("id_arma_secundaria", ID_WEAPON, false);
                SaveLoadData.saveInt("id_arma_selected", ID_WEAPON, false);
                SaveLoadData.saveInt("weapon_" + ID_WEAPON + "_unlocked", 1, false);
            }
            else
            {
                if (weapon_kind == 2)
                {
                    // The stack count is saved under the weapon's prefab name, not under a weapon_
                    // key.
                    int amount = SaveLoadData.loadInt(Weapon.arma_prefab_name[ID_WEAPON], 0);
                    amount += cantidad;
                    SaveLoadData.saveInt(Weapon.arma_prefab_name[ID_WEAPON], amount, false);
                }
            }
        }
        // For unlockable weapons, a level above 0 sets power, stability, zoom and capacity to that
        // level. Every call in CompraRealizada passes level 0, so these writes don't happen there.
        if ((weapon_kind != 2) && (level > 0))
        {
            System.String power_key = "status_weapon_" + ID_WEAPON + "_power";
            SaveLoadData.saveInt(power_key, level, false);
            System.String stability_key = "status_weapon_" + ID_WEAPON + "_stability";
            SaveLoadData.saveInt(stability_key, level, false);
            System.String zoom_key = "status_weapon_" + ID_WEAPON + "_zoom";
            SaveLoadData.saveInt(zoom_key, level, false);
            System.String capacity_key = "status_weapon_" + ID_WEAPON + "_capacity";
            SaveLoadData.saveInt(capacity_key, level, false);
        }
        UnityEngine.Debug.Log("purchased weapon: " + ID_WEAPON + " level:" + level);
        return;
    }

    /// <summary>
    /// Adds gold. When a goldcontrol exists in the scene, its sumacoins does the adding; otherwise
    /// the saved total is raised directly, for example 50 saved plus 100 gives 150. The balance
    /// labels are refreshed either way.
    /// </summary>
    private void add_gold(int cantidad)
    {
        goldcontrol gold = UnityEngine.Object.FindObjectOfType<goldcontrol>();
        if (!gold)
        {
            int total = (SaveLoadData.loadInt("gold", 0) + cantidad);
            SaveLoadData.saveInt("gold", total, false);
        }
        else
        {
            gold.sumacoins(cantidad, true);
        }
        this.update_value_money();
        if (!DeadHunter.ALLOW_LOGGER)
        {
            return;
        }
        else
        {
            ScreenCapture.logger_add_line("AHORA TIENES " + SaveLoadData.loadInt("gold", 0) + " DE ORO");
            return;
        }
    }

    /// <summary>
    /// The same as add_gold, but for money, using moneycontrol and the "money" key.
    /// </summary>
    private void add_coins(int cantidad)
    {
        moneycontrol money = UnityEngine.Object.FindObjectOfType<moneycontrol>();
        if (!money)
        {
            int total = (SaveLoadData.loadInt("money", 0) + cantidad);
            SaveLoadData.saveInt("money", total, false);
        }
        else
        {
            money.sumacoins(cantidad, true);
        }
        this.update_value_money();
        if (!DeadHunter.ALLOW_LOGGER)
        {
            return;
        }
        else
        {
            ScreenCapture.logger_add_line("AHORA TIENES " + SaveLoadData.loadInt("money", 0) + " DE DINERO");
            return;
        }
    }

    private void restoreAllPurchases()
    {
        return;
    }

    /// <summary>
    /// Called by a shop item with its product id. A request is ignored while the purchase panel is
    /// open, which blocks double taps. Without billing support it shows a closable no-connection
    /// notice. Otherwise it shows an uncloseable waiting panel and starts the Google purchase,
    /// whose result comes back through purchaseSucceededEvent or purchaseFailedEvent.
    /// </summary>
    public void buyproduct(System.String productidentifier)
    {
        if (!this.ui_purchasing_process.activeSelf)
        {
            // Temporary notifications are turned off as soon as a purchase is attempted, even when
            // the attempt ends at the no-connection notice.
            DeadHunter.allow_temp_notifications = false;
            if (!this.canMakePayments)
            {
                this.open_ui_purchasing_info("NO CONNECTION", "REQUIERE CONEXION A INTERNET", true, true);
            }
            else
            {
                this.open_ui_purchasing_info("PURCHASE PROCESS", "PLEASE WAIT, CONNECTING TO STORE", false, true);
                GoogleIAB.purchaseProduct(productidentifier);
            }
            if (DeadHunter.ALLOW_LOGGER)
            {
                ScreenCapture.logger_add_line("QUIERE COMPRAR EL IAP " + productidentifier);
            }
        }
        return;
    }

    /// <summary>
    /// Acts as the store's back action. While the purchase panel is open it only clears
    /// nopausestatus. From a product list opened through the categories, it goes back to the
    /// category screen and destroys the items. From the category screen, or from a preloaded store,
    /// it hides the store, gives control back to the caller, and restores the camera and menu
    /// state.
    /// </summary>
    private void close_store()
    {
        DeadHunter.nopausestatus = false;
        if (!this.ui_purchasing_process.activeSelf)
        {
            if ((this.categoriasOBJ.activeSelf) || (this.preload))
            {
                // A preloaded store shows its caller's object again. Otherwise no UI window is
                // open any more.
                if (!this.pre_loader_obj)
                {
                    DeadHunter.is_ui_window_opened = false;
                }
                else
                {
                    this.pre_loader_obj.SetActive(true);
                }
                // Once the last-chance starter offer has been seen and the store is closed, it is
                // marked as used, so create_items will drop the starter product from now on.
                if (DeadHunter.starterlastopportunidad)
                {
                    UnityEngine.PlayerPrefs.SetInt("starterlastoffer", 1);
                    DeadHunter.starterlastopportunidad = false;
                }
                this.gameObject.SetActive(false);
                if (this.myfirecs)
                {
                    this.myfirecs.camaraUI.orthographicSize = this.oldortographicvalue;
                }
                // After a purchase in the main scene, the menu rebuilds its weapons so newly
                // granted ones appear.
                if ((this.resetscene) && (UnityEngine.Application.loadedLevelName == "main"))
                {
                    MenuControl menu = UnityEngine.Object.FindObjectOfType<MenuControl>();
                    if (menu)
                    {
                        menu.create_weapons();
                    }
                }
                DeadHunter.press_android_button = false;
                return;
            }
            else
            {
                // Back from a product list to the categories. Clearing itemskit means late price
                // results find no items to update.
                this.categoriasOBJ.SetActive(true);
                foreach (UnityEngine.GameObject item in this.items_shop)
                {
                    UnityEngine.Object.Destroy(item);
                }
                this.items_shop = new System.Collections.Generic.List<UnityEngine.GameObject>();
                this.itemskit = new System.Collections.Generic.List<DHStoreKit_Item>();
            }
        }
        return;
    }

    /// <summary>
    /// Subscribes every billing handler while the store is enabled. Unity runs OnEnable before
    /// Start, so the handlers are in place before GoogleIAB.init is called.
    /// </summary>
    private void OnEnable()
    {
        GoogleIABManager.billingSupportedEvent += new System.Action(this.billingSupportedEvent);
        GoogleIABManager.billingNotSupportedEvent += new System.Action<string>(this.billingNotSupportedEvent);
        GoogleIABManager.queryInventorySucceededEvent += new System.Action<System.Collections.Generic.List<GooglePurchase>, System.Collections.Generic.List<GoogleSkuInfo>>(this.queryInventorySucceededEvent);
        GoogleIABManager.queryInventoryFailedEvent += new System.Action<string>(this.queryInventoryFailedEvent);
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += new System.Action<string, string>(this.purchaseCompleteAwaitingVerificationEvent);
        GoogleIABManager.purchaseSucceededEvent += new System.Action<GooglePurchase>(this.purchaseSucceededEvent);
        GoogleIABManager.purchaseFailedEvent += new System.Action<string, int>(this.purchaseFailedEvent);
        GoogleIABManager.consumePurchaseSucceededEvent += new System.Action<GooglePurchase>(this.consumePurchaseSucceededEvent);
        GoogleIABManager.consumePurchaseFailedEvent += new System.Action<string>(this.consumePurchaseFailedEvent);
        return;
    }

    /// <summary>
    /// Removes the same handlers. A new delegate made from the same instance method compares equal
    /// to the one added, so -= removes it.
    /// </summary>
    private void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= new System.Action(this.billingSupportedEvent);
        GoogleIABManager.billingNotSupportedEvent -= new System.Action<string>(this.billingNotSupportedEvent);
        GoogleIABManager.queryInventorySucceededEvent -= new System.Action<System.Collections.Generic.List<GooglePurchase>, System.Collections.Generic.List<GoogleSkuInfo>>(this.queryInventorySucceededEvent);
        GoogleIABManager.queryInventoryFailedEvent -= new System.Action<string>(this.queryInventoryFailedEvent);
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= new System.Action<string, string>(this.purchaseCompleteAwaitingVerificationEvent);
        GoogleIABManager.purchaseSucceededEvent -= new System.Action<GooglePurchase>(this.purchaseSucceededEvent);
        GoogleIABManager.purchaseFailedEvent -= new System.Action<string, int>(this.purchaseFailedEvent);
        GoogleIABManager.consumePurchaseSucceededEvent -= new System.Action<GooglePurchase>(this.consumePurchaseSucceededEvent);
        GoogleIABManager.consumePurchaseFailedEvent -= new System.Action<string>(this.consumePurchaseFailedEvent);
        return;
    }

    /// <summary>
    /// When billing is supported, it allows payments and requests details for every LoadIAP product
    /// id. The same query is built in requestIAP_items.
    /// </summary>
    private void billingSupportedEvent()
    {
        UnityEngine.Debug.Log("billingSupportedEvent");
        this.canMakePayments = true;
        string[] product_ids = new string[LoadIAP.IAPProductsListID.Count];
        int index = 0;
        while (index < LoadIAP.IAPProductsListID.Count)
        {
            product_ids[index] = LoadIAP.IAPProductsListID[index];
            UnityEngine.Debug.Log("GoogleIAB SKU:" + product_ids[index]);
            index = index + 1;
        }
        GoogleIAB.queryInventory(product_ids);
        return;
    }

    /// <summary>
    /// After this, buyproduct shows the no-connection notice instead of purchasing.
    /// </summary>
    private void billingNotSupportedEvent(string error)
    {
        this.canMakePayments = false;
        UnityEngine.Debug.Log("billingNotSupportedEvent: " + error);
        return;
    }

    /// <summary>
    /// Handles the inventory reply, both live and replayed from the cache. It stores the lists,
    /// retries any consume left pending by CompraRealizada, consumes owned purchases while
    /// reporting them as a restore, then copies each product's price, currency and title onto the
    /// items that have the same product id.
    /// </summary>
    private void queryInventorySucceededEvent(System.Collections.Generic.List<GooglePurchase> purchases, System.Collections.Generic.List<GoogleSkuInfo> skus)
    {
        this.ui_loading_text.SetActive(false);
        this._purchases = purchases;
        this._skus = skus;
        // A pending key means an earlier consume was not confirmed, so it is requested again.
        // consumePurchaseSucceededEvent removes the key once it succeeds.
        if (UnityEngine.PlayerPrefs.HasKey("consumopendiente"))
        {
            GoogleIAB.consumeProduct(UnityEngine.PlayerPrefs.GetString("consumopendiente"));
        }
        if (purchases.Count > 0)
        {
            this.restore_android = true;
            this.open_ui_purchasing_info(LoadLanguage.gettext("RESTORE PROCESS"), LoadLanguage.gettext("RESTORING TRANSACTIONS") + ": " + purchases.Count, false, false);
            // The array has one slot per owned purchase, but it is filled only with purchases in
            // the Purchased state, so slots at the end stay null when some purchases are in
            // another state.
            string[] to_consume = new string[purchases.Count];
            int consume_count = 0;
            foreach (GooglePurchase purchase in purchases)
            {
                UnityEngine.Debug.Log("COMPRAS: " + purchase.productId);
                UnityEngine.Debug.Log("estado: " + purchase.purchaseState);
                if (purchase.purchaseState == GooglePurchase.GooglePurchaseState.Purchased)
                {
                    UnityEngine.Debug.Log("VAS A CONSUMIR:" + purchase.productId);
                    to_consume[consume_count] = purchase.productId;
                    consume_count = consume_count + 1;
                }
            }
            if (this.restore_android)
            {
                // Consuming owned products lets Google Play sell them again. The panel then
                // switches to a closable message showing the count.
                GoogleIAB.consumeProducts(to_consume);
                this.open_ui_purchasing_info(LoadLanguage.gettext("RESTORE PROCESS"), LoadLanguage.gettext("RESTORE SUCCESFULLY") + ": " + purchases.Count, true, false);
            }
        }
        UnityEngine.Debug.Log("productListReceivedEvent. total products received: " + skus.Count);
        // Marks the product details as received, whether or not any item matched.
        LoadIAP.IAPlist_loaded = true;
        foreach (GoogleSkuInfo sku in skus)
        {
            UnityEngine.Debug.Log(sku.ToString() + "\n");
        }
        // For each returned product, every item is checked. Null placeholders for hidden products
        // are skipped, and an id with no matching item changes nothing.
        for (int sku_index = 0; sku_index < skus.Count; sku_index++)
        {
            foreach (DHStoreKit_Item item in this.itemskit)
            {
                if (!(item == null))
                {
                    if (item.productidentifier == skus[sku_index].productId)
                    {
                        item.storekit_loaded_formattedPrice = skus[sku_index].price;
                        item.storekit_price = skus[sku_index].price;
                        item.storekit_moneda = skus[sku_index].priceCurrencyCode;
                        item.storekit_loaded_title = skus[sku_index].title;
                        item.storekit_loaded = true;
                        item.updateText();
                        // Overwritten on each match, so the last matched product's currency is the
                        // one analytics later sends.
                        this.ga_currency = skus[sku_index].priceCurrencyCode;
                    }
                }
            }
        }
    }

    private void queryInventoryFailedEvent(string error)
    {
        UnityEngine.Debug.Log("queryInventoryFailedEvent: " + error);
        return;
    }

    private void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
        return;
    }

    /// <summary>
    /// Grants the rewards for a purchased product id and finishes the purchase. Each reward case
    /// accepts two ids that grant the same thing. Afterwards it shows the success panel, marks the
    /// player as paying, counts the purchase, reports analytics, and consumes the product,
    /// remembering it as a pending consume. An id that matches no case still runs these final
    /// steps, with an empty message.
    /// </summary>
    private void CompraRealizada(string identificador)
    {
        string mensaje = System.String.Empty;
        switch (identificador)
        {
            case "com.peltara.zhunter.starterpack01":
            case "test.deadhunter.packs.pack01":
                this.purchase_Weapon(6, 0, 0);
                this.purchase_Weapon(27, 0, 0);
                // When nIAP is set, the starter pack gives 5 of each consumable (items 12, 13, 16)
                // instead of 10, on top of unlocking weapons 6 and 27.
                if (!UnityEngine.PlayerPrefs.HasKey("nIAP"))
                {
                    this.purchase_Weapon(12, 10, 0);
                    this.purchase_Weapon(13, 10, 0);
                    this.purchase_Weapon(16, 10, 0);
                    this.upadte_consumibles_ui();
                }
                else
                {
                    this.purchase_Weapon(12, 5, 0);
                    this.purchase_Weapon(13, 5, 0);
                    this.purchase_Weapon(16, 5, 0);
                    this.upadte_consumibles_ui();
                }
                mensaje = LoadLanguage.gettext("STARTER PACK PURCHASED!");
                UnityEngine.PlayerPrefs.SetInt("starterlastoffer", 1);
                break;
            case "com.peltara.zhunter.doublepack01":
            case "test.deadhunter.packs.pack02":
                // The double pack shortens heart regeneration to 5 minutes, refills hearts, and
                // doubles both the coin and secret-box multipliers, saving each value and setting
                // its live copy.
                DeadHunter.heart_every_minutes = 5;
                SaveLoadData.saveInt("heart_every_minutes", 5, false);
                HeartsControl hearts = UnityEngine.Object.FindObjectOfType<HeartsControl>();
                hearts.update_hearts(hearts.maxHearts);
                EncryptedPlayerPrefs.SetInt("actual_hearts", 10);
                SaveLoadData.saveInt("multiplier_coins", 2, false);
                DeadHunter.multiplier_coins = 2;
                SaveLoadData.saveInt("multiplier_secretbox", 2, false);
                DeadHunter.multiplier_secretbox = 2;
                mensaje = LoadLanguage.gettext("DOUBLE PACK PURCHASED!");
                break;
            case "com.peltara.zhunter.extremepack01":
            case "test.deadhunter.packs.pack03":
                this.purchase_Weapon(25, 0, 0);
                this.purchase_Weapon(23, 0, 0);
                // The extreme pack always unlocks weapons 25 and 23, but its 15 of each consumable
                // are given only the first time, which the itemspack03 key records.
                if (!UnityEngine.PlayerPrefs.HasKey("itemspack03"))
                {
                    this.purchase_Weapon(12, 15, 0);
                    this.purchase_Weapon(13, 15, 0);
                    this.purchase_Weapon(16, 15, 0);
                    UnityEngine.PlayerPrefs.SetInt("itemspack03", 1);
                    UnityEngine.PlayerPrefs.SetInt("itemspack03_radarcells", 1);
                    UnityEngine.PlayerPrefs.SetInt("pack03_bug_recover", 1);
                    this.upadte_consumibles_ui();
                }
                mensaje = LoadLanguage.gettext("EXTREME PACK PURCHASED!");
                break;
            case "com.peltara.zhunter.survivalpack":
            case "test.deadhunter.packs.pack05":
                // The survival pack gives 15 gold and 2000 money, or 10 and 1500 when nPack is
                // set. It also always gives 5 of each consumable and 5 more dogs.
                if (!UnityEngine.PlayerPrefs.HasKey("nPack"))
                {
                    this.add_gold(15);
                    this.add_coins(2000);
                }
                else
                {
                    this.add_gold(10);
                    this.add_coins(1500);
                }
                this.purchase_Weapon(12, 5, 0);
                this.purchase_Weapon(13, 5, 0);
                this.purchase_Weapon(16, 5, 0);
                int dogs = (SaveLoadData.loadInt("dogs_received", 0) + 5);
                SaveLoadData.saveInt("dogs_received", dogs, true);
                this.upadte_consumibles_ui();
                mensaje = LoadLanguage.gettext("SURVIVAL PACK PURCHASED!");
                break;
            case "com.peltara.zhunter.powerpack":
            case "test.deadhunter.packs.pack06":
                // The power pack gives 20 of each consumable, or 10 when nIAP is set.
                if (!UnityEngine.PlayerPrefs.HasKey("nIAP"))
                {
                    this.purchase_Weapon(12, 20, 0);
                    this.purchase_Weapon(13, 20, 0);
                    this.purchase_Weapon(16, 20, 0);
                }
                else
                {
                    this.purchase_Weapon(12, 10, 0);
                    this.purchase_Weapon(13, 10, 0);
                    this.purchase_Weapon(16, 10, 0);
                }
                this.upadte_consumibles_ui();
                mensaje = LoadLanguage.gettext("POWER PACK PURCHASED!");
                break;
            case "com.peltara.zhunter.goldpack01":
            case "test.deadhunter.gold.pack01":
                this.add_gold(100);
                // The message is put together from translated pieces around the amount.
                mensaje = LoadLanguage.gettext("Has conseguido") + " 100 " + LoadLanguage.gettext("GOLD") + " " + LoadLanguage.gettext("mas");
                break;
            case "com.peltara.zhunter.goldpack02":
            case "test.deadhunter.gold.pack02":
                this.add_gold(220);
                mensaje = LoadLanguage.gettext("Has conseguido") + " 220 " + LoadLanguage.gettext("GOLD") + " " + LoadLanguage.gettext("mas");
                break;
            case "com.peltara.zhunter.goldpack03":
            case "test.deadhunter.gold.pack03":
                this.add_gold(520);
                mensaje = LoadLanguage.gettext("Has conseguido") + " 520 " + LoadLanguage.gettext("GOLD") + " " + LoadLanguage.gettext("mas");
                break;
            case "com.peltara.zhunter.goldpack04":
            case "test.deadhunter.gold.pack04":
                this.add_gold(1120);
                mensaje = LoadLanguage.gettext("Has conseguido") + " 1120 " + LoadLanguage.gettext("GOLD") + " " + LoadLanguage.gettext("mas");
                break;
            case "com.peltara.zhunter.goldpack05":
            case "test.deadhunter.gold.pack05":
                this.add_gold(2400);
                mensaje = LoadLanguage.gettext("Has conseguido") + " 2400 " + LoadLanguage.gettext("GOLD") + " " + LoadLanguage.gettext("mas");
                // Sets the pirate key, which turns off the purchase log sending further down.
                UnityEngine.PlayerPrefs.SetInt("pirate", 1);
                break;
            case "com.peltara.zhunter.coinspack01":
            case "test.deadhunter.coins.pack01":
                this.add_coins(5000);
                mensaje = LoadLanguage.gettext("Has conseguido") + " 5000 " + LoadLanguage.gettext("COINS") + " " + LoadLanguage.gettext("mas");
                break;
            case "com.peltara.zhunter.coinspack02":
            case "test.deadhunter.coins.pack02":
                this.add_coins(11000);
                mensaje = LoadLanguage.gettext("Has conseguido") + " 11000 " + LoadLanguage.gettext("COINS") + " " + LoadLanguage.gettext("mas");
                break;
            case "com.peltara.zhunter.coinspack03":
            case "test.deadhunter.coins.pack03":
                this.add_coins(26000);
                mensaje = LoadLanguage.gettext("Has conseguido") + " 26000 " + LoadLanguage.gettext("COINS") + " " + LoadLanguage.gettext("mas");
                break;
            case "com.peltara.zhunter.coinspack04":
            case "test.deadhunter.coins.pack04":
                this.add_coins(120000);
                mensaje = LoadLanguage.gettext("Has conseguido") + " 120000 " + LoadLanguage.gettext("COINS") + " " + LoadLanguage.gettext("mas");
                break;
            case "com.peltara.zhunter.coinspack05":
            case "test.deadhunter.coins.pack05":
                this.add_coins(56000);
                mensaje = LoadLanguage.gettext("Has conseguido") + " 56000 " + LoadLanguage.gettext("COINS") + " " + LoadLanguage.gettext("mas");
                break;
            case "com.peltara.zhunter.editorpack":
            case "test.deadhunter.packs.pack04":
                // The editor pack grants nothing but this saved flag and has no message text.
                UnityEngine.PlayerPrefs.SetString("editorplus", "Z");
                break;
        }
        // Any purchase sets extraHearts, so create_items stops adding the advert item.
        UnityEngine.PlayerPrefs.SetInt("extraHearts", 1);
        // Makes closing the success panel close the whole store as well.
        this.purchased_succesfully_completed = true;
        this.open_ui_purchasing_info(LoadLanguage.gettext("PURCHASE SUCCESFULLY"), mensaje, true, false);
        UnityEngine.PlayerPrefs.Save();
        SaveLoadData.saveInt("usuarioPago", 1, false);
        // Read before it is increased, so the analytics order event reports the count before this
        // purchase. For example, 2 earlier purchases are stored as 3 but reported as 2.
        int compras_iap = UnityEngine.PlayerPrefs.GetInt("comprasIAP", 0);
        UnityEngine.PlayerPrefs.SetInt("comprasIAP", (compras_iap + 1));
        Metricas.flurry_logCompraIAP(identificador, DeadHunter.ultima_pantalla_visitada);
        DeadHunter.lastIAPPurchased = identificador;
        if (DeadHunter.sendGA)
        {
            // The analytics amount comes from the cached product details. If the product is not
            // found it is 1; otherwise int.TryParse writes the parsed price, or 0 when the price
            // text is not a plain integer.
            GoogleSkuInfo sku = this._skus.Find(s => s.productId == identificador);
            if (sku == null)
            {
                this.ga_amount = 1;
            }
            else
            {
                int.TryParse(sku.price, out this.ga_amount);
            }
            GameAnalyticsSDK.GA_Business.NewEventGooglePlay(this.ga_currency, this.ga_amount, "Pack", identificador, "shop", this.ga_receipt, this.ga_signature);
            // The map, mission type and mission number are joined with nothing between them. For
            // example, 2, 1 and 3 give "213".
            System.String last_mission = string.Concat(new object[] { LoadMission.last_map_played, string.Empty, LoadMission.last_type_mission_played, string.Empty, LoadMission.last_number_mission_played });
            int sesiones = UnityEngine.PlayerPrefs.GetInt("sesiones");
            System.String sesiones_text = sesiones.ToString();
            GameAnalyticsSDK.GA_Design.NewEvent("PurchaseByDay:ByDay:" + DeadHunter.actualday + ":" + identificador);
            GameAnalyticsSDK.GA_Design.NewEvent("PurchaseBySession:BySession:" + sesiones_text + ":" + identificador);
            GameAnalyticsSDK.GA_Design.NewEvent("PurchaseByDay:ByIAP:" + identificador + ":" + DeadHunter.actualday);
            GameAnalyticsSDK.GA_Design.NewEvent("PurchaseBySession:ByIAP:" + identificador + ":" + sesiones_text);
            if (DeadHunter.openIAPforOffer)
            {
                GameAnalyticsSDK.GA_Design.NewEvent("PurchaseByOneTimeOffer:" + identificador + ":" + DeadHunter.actualday);
            }
            GameAnalyticsSDK.GA_Design.NewEvent("PurchaseInfo:lastmissionplayed:" + last_mission + ":" + identificador);
            GameAnalyticsSDK.GA_Design.NewEvent("PurchaseInfo:OrdenPagosIAP:" + compras_iap + ":" + identificador);
        }
        if (UnityEngine.Application.loadedLevelName == "main")
        {
            this.resetscene = true;
        }
        // The pending key is saved with the consume request. If no success arrives, the next
        // inventory reply retries the consume, and consumePurchaseSucceededEvent removes the key
        // when the ids match.
        GoogleIAB.consumeProduct(identificador);
        UnityEngine.PlayerPrefs.SetString("consumopendiente", identificador);
        if (DeadHunter.ALLOW_LOGGER)
        {
            // The purchase log line and its sending are skipped once the pirate key is set.
            if (UnityEngine.PlayerPrefs.GetInt("pirate", 0) != 1)
            {
                ScreenCapture.logger_add_line("COMPRA SU " + compras_iap + " IAP:" + identificador);
                ScreenCapture.activaEnvioLogger(identificador);
            }
        }
    }

    /// <summary>
    /// The signature is saved first, because CompraRealizada passes ga_receipt to analytics.
    /// </summary>
    private void purchaseSucceededEvent(GooglePurchase purchase)
    {
        this.ga_receipt = purchase.signature;
        this.CompraRealizada(purchase.productId);
        return;
    }

    private void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
        UnityEngine.Debug.Log("consumePurchaseSucceededEvent: " + purchase);
        // The pending key is removed only when it names this product, so a consume of a different
        // product leaves it for the next retry.
        if ((UnityEngine.PlayerPrefs.HasKey("consumopendiente")) && (UnityEngine.PlayerPrefs.GetString("consumopendiente", System.String.Empty) == purchase.productId))
        {
            UnityEngine.PlayerPrefs.DeleteKey("consumopendiente");
        }
        return;
    }

    /// <summary>
    /// Shows a closable cancel message. purchased_succesfully_completed stays unchanged, so closing
    /// the panel after a failure leaves the store open unless an earlier purchase in this session
    /// succeeded.
    /// </summary>
    private void purchaseFailedEvent(string error, int response)
    {
        UnityEngine.Debug.Log("purchaseFailedEvent: " + error + ", response: " + response);
        this.open_ui_purchasing_info("PURCHASE CANCELLED", "PURCHASING PROCESS HAS BEEN CANCELLED", true, true);
        return;
    }

    /// <summary>
    /// Only logs the error. Any pending key stays in place, so the next inventory reply requests
    /// the consume again.
    /// </summary>
    private void consumePurchaseFailedEvent(string error)
    {
        UnityEngine.Debug.Log("consumePurchaseFailedEvent: " + error);
        return;
    }
}
