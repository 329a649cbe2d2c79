// The weapon shop's part of the scene table: scenes `tienda` and `improveweapon`, the one-time offer
// prefabs, the result screen's weapon offer, and the upgrade watcher that the menu scene `main` holds.
using UnityEngine;

public static partial class Table
{
	static partial void RegisterShop()
	{
		Engine.Scenes["tienda"] = Tienda;
		Engine.Scenes["improveweapon"] = ImproveWeapon;
		Engine.Prefabs["Prefabs/ui_ontimeoffer"] = () => ShopPrefab<ui_exclusivesale>("ui_ontimeoffer");
		Engine.Prefabs["Prefabs/ui_ontimeoffer_lastquestion"] = () => ShopPrefab<ui_exclusivesale_lastquestion>("ui_ontimeoffer_lastquestion");
		Engine.Prefabs["Prefabs/ui_offer_powerups_weapon"] = () => ShopPrefab<ui_offer_weapon>("ui_offer_powerups_weapon");
	}

	static partial void ShopInMain(GameObject root)
	{
		Add<CheckUpgradeWeapons>(Obj("CheckUpgradeWeapons"));
	}

	static GameObject ShopPrefab<T>(string name) where T : Component
	{
		GameObject go = Obj(name);
		Add<T>(go);
		Done();
		return go;
	}

	// The upper menu (hearts, rank, money and gold counters) placed in the scene.
	static void ShopCounters()
	{
		Object.Instantiate(Resources.Load("Prefabs/UIUpperMenu")).name = "UIUpperMenu";
	}

	static void Tienda()
	{
		ShopCounters();
		Add<WeaponShopControl>(Obj("WeaponShopControl")).ui_iap_prefab = (GameObject)Resources.Load("Prefabs/uiIAPurchases");
		Done();
	}

	static void ImproveWeapon()
	{
		ShopCounters();
		// Made first, so its Start lists the pending upgrades before the screen's Start reads them.
		Add<CheckUpgradeWeapons>(Obj("CheckUpgradeWeapons"));
		GameObject go = Obj("MejoraArmaMenuControl");
		MejoraArmaMenuControl m = Add<MejoraArmaMenuControl>(go);
		m.ui_iap_prefab = (GameObject)Resources.Load("Prefabs/uiIAPurchases");
		// Each cost text sits on its upgrade button, which the screen hides at the top level.
		m.bt_upgrade_power = Obj("bt_upgrade_power", Obj("btn_upgrade_power", go)).AddComponent<tk2dTextMesh>();
		m.bt_upgrade_stability = Obj("bt_upgrade_stability", Obj("btn_upgrade_stability", go)).AddComponent<tk2dTextMesh>();
		m.bt_upgrade_zoom = Obj("bt_upgrade_zoom", Obj("btn_upgrade_zoom", go)).AddComponent<tk2dTextMesh>();
		m.bt_upgrade_capacity = Obj("bt_upgrade_capacity", Obj("btn_upgrade_capacity", go)).AddComponent<tk2dTextMesh>();
		Done();
	}
}
