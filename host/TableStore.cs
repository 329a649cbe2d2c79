// The packs store prefab (DHStorekit with its popup, texts, scroll area and row templates) and the power-pack offer.
using System.Collections.Generic;
using UnityEngine;

public static partial class Table
{
	/// <summary>
	/// Registers two pack-store builders. uiIAPurchases maps to Store, and the power-pack offer is
	/// built inline with its price text nested under precioobj.
	/// </summary>
	static partial void RegisterStore()
	{
		Engine.Prefabs["Prefabs/uiIAPurchases"] = Store;
		Engine.Prefabs["Prefabs/ui_offer_powerups_iappack"] = () => {
			GameObject go = Obj("ui_offer_powerups_iappack");
			Add<ui_offer_powerups>(go);
			DHStoreKit_PowerPack pp = Add<DHStoreKit_PowerPack>(go);
			pp.precioobj = Obj("precioobj", go);
			pp.precioenpantalla = Obj("precioenpantalla", pp.precioobj).AddComponent<tk2dTextMesh>();
			Done();
			return go;
		};
	}

	static GameObject Store()
	{
		GameObject go = Obj("uiIAPurchases");
		DHStorekit k = Add<DHStorekit>(go);
		k.items_shop = new List<GameObject>();
		k.itemskit = new List<DHStoreKit_Item>();
		Add<starterpack_counterdown>(Obj("starter_counter", go));
		// Row templates: instantiated by create_items under content_list.
		GameObject rows = Obj("rows", go);
		// The rows parent is inactive, so every template under it stays hidden.
		rows.SetActive(false);
		// Only item_template gets the extra packs_icons argument, which is the array the loop
		// after Done walks.
		DHStoreKit_Item template = Row(rows, "item_template", "packs_icons=5");
		DHStoreKit_Item starter = Row(rows, "item_starterpack");
		DHStoreKit_Item pack2 = Row(rows, "item_doublepack");
		DHStoreKit_Item extreme = Row(rows, "item_extremepack");
		DHStoreKit_Item survival = Row(rows, "item_survivalpack");
		// starter is both a starter pack and a special pack, and extreme and survival are special
		// packs too; survival is also flagged as the new survival pack, and pack2 as the double
		// pack.
		starter.starterpack = starter.specialpack = extreme.specialpack = survival.specialpack = true;
		survival.isNEWSurvivalPack = pack2.doublepack = true;
		k.item_template = template.gameObject;
		k.item_starterpack = starter.gameObject;
		k.item_doublepack = pack2.gameObject;
		k.item_extremepack = extreme.gameObject;
		k.item_survivalpack = survival.gameObject;
		Done();
		// Every pack icon of the template starts inactive.
		foreach (GameObject icon in template.packs_icons) icon.SetActive(false);
		// Set only by pre_load_store (the screen to give back on close).
		Object.DestroyImmediate(k.pre_loader_obj);
		k.pre_loader_obj = null;
		return go;
	}

	/// <summary>
	/// Makes a named child of parent with a DHStoreKit_Item and passes any array specs on to Add.
	/// </summary>
	static DHStoreKit_Item Row(GameObject parent, string name, params string[] arrays)
	{
		return Add<DHStoreKit_Item>(Obj(name, parent), arrays);
	}
}
