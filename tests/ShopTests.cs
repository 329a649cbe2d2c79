/*
 * Drives the weapon shop, the one-time sale and the weapon upgrade screens through host commands,
 * on a fresh save per test. Menu boots once, writes the given "key=n" values straight to
 * PlayerPrefs, then restarts so that the second start opens the main menu with them. The tests
 * read prices, currencies and owned items back from PlayerPrefs and SaveLoadData. Now gives the
 * same seconds clock that upgrade timestamps are kept in, so a test can move a timestamp into the
 * past or future before a restart or scene change.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTests
{
	// Boot, then a second start that opens the menu; "key=n" save values are set in between.
	static Play Menu(params string[] save)
	{
		Play p = new Play();
		p.Do("wait 3");
		// Values are written between the two starts so that the second start reads them; for
		// example, "money=5000" sets money to 5000.
		foreach (string kv in save) PlayerPrefs.SetInt(kv.Split('=')[0], int.Parse(kv.Split('=')[1]));
		Engine.Quit();
		p.Restart();
		p.Do("wait 3");
		// The second start must land on the menu, where every test begins.
		Assert.Equal("main", Application.loadedLevelName);
		return p;
	}

	static long Now()
	{
		// Seconds on the ConvertTime clock, compared with the upgrade timestamps saved below.
		return ConvertTime.convert_seconds(DateTime.Now);
	}

	const string shop = "tap WeaponShopControl ";
	/// <summary>
	/// A purchase takes two taps: buy opens the question and confirm answers it.
	/// </summary>
	const string buy = "tap WeaponShopControl purchase_weapon";
	const string confirm = "tap WeaponShopControl purchase_weapon_2";

	[Fact]
	public void BrowseTheCategoriesWithArrowsAndSwipesAndOpenStraightOnAnItem()
	{
		using (Play p = Menu()) {
			// The primary category opens on id 0 with no previous arrow; a left swipe moves to the
			// next primary, id 3, and a right swipe moves back.
			p.Do("tap MenuControl load_shop_scene", "wait 1", shop + "select_primary");
			WeaponShopControl w = p.Find<WeaponShopControl>();
			Assert.Equal(0, w.ID_WEAPON);
			Assert.False(w.btn_previous_weapon.activeSelf);
			p.Do("swipe left");
			Assert.Equal(3, w.ID_WEAPON);
			// An unbought weapon shows its money price, and "power_value: -" shows that it has no
			// current level.
			Assert.True(p.Printed("weapon_name: BOLT ACTION") && p.Printed("weapon_money: 3000") && p.Printed("power_min: 56") && p.Printed("power_value: -"));
			Assert.True(w.btn_money_icon.activeSelf && !w.btn_gold_icon.activeSelf);
			p.Do("swipe right");
			Assert.Equal(0, w.ID_WEAPON);
			// Fourteen next taps from 0 reach 27, the last primary, whose next arrow is hidden.
			for (int i = 0; i < 14; i++) p.Do(shop + "show_next_weapon");
			Assert.Equal(27, w.ID_WEAPON);
			Assert.False(w.btn_next_weapon.activeSelf);
			p.Do(shop + "atras", shop + "select_secundary");
			Assert.Equal(1, w.ID_WEAPON);
			p.Do(shop + "atras", shop + "select_consumibles");
			// Secondary opens on 1, and consumables on 12 with gold price icons.
			Assert.Equal(12, w.ID_WEAPON);
			Assert.True(w.btn_gold_icon2.activeSelf && w.consumible_icon_spankys.activeSelf);
			// each consumable's description text, not its key
			for (int i = 0; i < 3; i++) p.Do(shop + "show_next_weapon");
			// Four description lines, the first shown plus three from the next taps, none ending
			// in "description", so each one shows a translated text.
			Assert.Equal(4, p.printed.FindAll(s => s.StartsWith("consumibles_description: ") && !s.EndsWith("description")).Count);
			// The menu's radar cells button opens the shop straight on consumable 16 with its
			// description panel.
			p.Do(shop + "atras", shop + "atras", "wait 1", "tap MenuControl go_shop_radarcells", "wait 1");
			w = p.Find<WeaponShopControl>();
			Assert.Equal(16, w.ID_WEAPON);
			Assert.True(w.ui_container_consumibles_descrp.activeSelf && w.consumible_icon_radar.activeSelf);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void BuyWithMoneyEquipAnOwnedWeaponAndAShortfallOpensThePacksStore()
	{
		using (Play p = Menu("money=5000")) {
			// Buying weapon 3 takes 3000 from 5000, leaving 2000, unlocks it and equips it as the
			// primary.
			p.Do("tap MenuControl load_shop_scene", "wait 1", shop + "select_primary", "swipe left", buy, confirm, "wait 2");
			Assert.Equal(2000, PlayerPrefs.GetInt("money"));
			Assert.Equal(1, PlayerPrefs.GetInt("weapon_3_unlocked"));
			Assert.Equal(3, SaveLoadData.loadInt("id_arma_primaria"));
			Assert.True(p.Find<WeaponShopControl>().estuseleccion.activeSelf);
			p.Do("swipe left");
			Assert.Equal(4, p.Find<WeaponShopControl>().ID_WEAPON);
			// Weapon 4 costs more than the 2000 left, so nothing is charged or unlocked and the
			// packs store preloads instead.
			p.Do(buy, confirm);
			Assert.Equal(2000, PlayerPrefs.GetInt("money"));
			Assert.Equal(0, PlayerPrefs.GetInt("weapon_4_unlocked"));
			Assert.True(p.Printed("preload store") && p.Find<DHStorekit>() != null);
			// Two previous taps go from 4 to 3 to 0, and selecting equips id 0 both in Weapon and
			// in the save.
			p.Do(shop + "show_previous_weapon", shop + "show_previous_weapon", shop + "select_weapon");
			Assert.Equal(0, Weapon.id_arma_primaria);
			Assert.Equal(0, SaveLoadData.loadInt("id_arma_selected"));
			// From consumable 12, two next taps reach the missiles; the question names 20 items,
			// and confirming takes 1500, from 2000 down to 500.
			p.Do(shop + "atras", shop + "select_consumibles", shop + "show_next_weapon", shop + "show_next_weapon", buy);
			Assert.True(p.Printed("Do you want to buy 20 items of MISSILES?"));
			p.Do(confirm);
			Assert.Equal(20, PlayerPrefs.GetInt("missiles"));
			Assert.Equal(500, PlayerPrefs.GetInt("money"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void AGoldWeaponChecksAndTakesGoldAndAShortfallOpensTheGoldTab()
	{
		using (Play p = Menu("gold=100")) {
			// Secondary opens on 1, and two next taps reach 5, which is priced in gold.
			p.Do("tap MenuControl load_shop_scene", "wait 1", shop + "select_secundary");
			int money = PlayerPrefs.GetInt("money"), gold = PlayerPrefs.GetInt("gold");
			for (int i = 0; i < 2; i++) p.Do(shop + "show_next_weapon");
			Assert.Equal(5, p.Find<WeaponShopControl>().ID_WEAPON);
			p.Do(buy, confirm);
			// Buying weapon 5 takes 60 gold and no money, equips it as the secondary and gives
			// shop_pack_consumibles_count missiles.
			Assert.Equal(gold - 60, PlayerPrefs.GetInt("gold"));
			Assert.Equal(money, PlayerPrefs.GetInt("money"));
			Assert.Equal(5, SaveLoadData.loadInt("id_arma_secundaria"));
			Assert.Equal(DeadHunter.shop_pack_consumibles_count, PlayerPrefs.GetInt("missiles"));
			p.Do(shop + "atras", shop + "select_primary");
			// Primary from 0 with three next taps reaches 6; with the gold left after the 60, it
			// is neither charged nor unlocked, and the gold notice is printed.
			for (int i = 0; i < 3; i++) p.Do(shop + "show_next_weapon");
			Assert.Equal(6, p.Find<WeaponShopControl>().ID_WEAPON);
			p.Do(buy, confirm);
			Assert.Equal(gold - 60, PlayerPrefs.GetInt("gold"));
			Assert.Equal(0, PlayerPrefs.GetInt("weapon_6_unlocked"));
			Assert.True(p.Printed("ui_sms_text: NOT ENOUGH GOLD"));
		}
	}

	[Fact]
	public void TheOneTimeSaleSellsAtItsPriceAsksOnLeavingAndTheResultOfferOpensTheShopOnItsWeapon()
	{
		using (Play p = Menu("partidasjugadas=3")) {
			// Three games played bring the sale to the menu: 30% off BOLT ACTION, whose list price
			// is 3000, makes 2100.
			Assert.True(p.Printed("textoporcentaje: 30%") && p.Printed("textoarma: BOLT ACTION"));
			p.Do("tap ui_exclusivesale press_viewsale", "wait 1");
			int money = PlayerPrefs.GetInt("money");
			WeaponShopControl w = p.Find<WeaponShopControl>();
			Assert.Equal(3, w.ID_WEAPON);
			Assert.True(w.oneTimesaleOBJ.activeSelf && p.Printed("weapon_money: 2100") && p.Printed("weapon_money_before_sale: 3000"));
			// Leaving the sale asks a last question; continuing keeps the offer, so the purchase
			// charges 2100.
			p.Do(shop + "atras");
			Assert.NotNull(p.Find<ui_exclusivesale_lastquestion>());
			p.Do("tap ui_exclusivesale_lastquestion press_continueoffer", buy, confirm);
			Assert.Equal(money - 2100, PlayerPrefs.GetInt("money"));
			Assert.Equal(1, PlayerPrefs.GetInt("weapon_3_unlocked"));
			// One back goes from the weapon to the categories.
			p.Do(shop + "atras");
			Assert.True(w.ui_select_category.activeSelf);

			p.Do(shop + "atras", "wait 1");
			// Set before the prefab is instantiated, so the offer names weapon 4 and opens the
			// shop on it.
			LoadMission.mission_recomended_weapon = 4;
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ui_offer_powerups_weapon"));
			p.Do("wait 0.1");
			Assert.True(p.Printed("textoarma: MARKSMAN RIFLE"));
			p.Do("tap ui_offer_weapon press_viewsale", "wait 1");
			Assert.Equal("tienda", Application.loadedLevelName);
			Assert.Equal(4, p.Find<WeaponShopControl>().ID_WEAPON);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void TheOfferIsChargedAtTheShownPriceItsOwnPriceAndLevelsAndExpiresWhenRefused()
	{
		// After another purchase the offer no longer applies: shown and charged at list price.
		using (Play p = Menu("partidasjugadas=3")) {
			// A consumable bought first ends the sale: weapon 3 then shows no sale and costs its
			// list price of 3000.
			p.Do("tap MenuControl load_shop_scene", "wait 1", shop + "select_consumibles", buy, confirm, shop + "atras", shop + "select_primary", shop + "show_next_weapon");
			int money = PlayerPrefs.GetInt("money");
			Assert.False(p.Find<WeaponShopControl>().oneTimesaleOBJ.activeSelf);
			p.Do(buy, confirm);
			Assert.Equal(money - 3000, PlayerPrefs.GetInt("money"));
		}
		// An own-price offer: its price and currency, and the free upgrade levels.
		using (Play p = Menu("partidasjugadas=15", "onetimeoffer_0_shown=1", "onetimeoffer_1_shown=1")) {
			Assert.True(p.Printed("textolevel: UPGRADE TO LEVEL 3"));
			p.Do("tap ui_exclusivesale press_viewsale", "wait 1");
			int gold = PlayerPrefs.GetInt("gold");
			Assert.True(p.Printed("weapon_money: 60") && !p.Find<WeaponShopControl>().ObjectoPrecioAntiguo.activeSelf);
			p.Do(buy, confirm);
			Assert.Equal(gold - 60, PlayerPrefs.GetInt("gold"));
			Assert.Equal(2, PlayerPrefs.GetInt("status_weapon_6_zoom"));
		}
		// Refused at the last question: the offer ends and the shop is back on its categories.
		using (Play p = Menu("partidasjugadas=3")) {
			// Refusing sets offerToShow to -1, closes the question and shows the categories.
			p.Do("tap ui_exclusivesale press_viewsale", "wait 1", shop + "atras", "tap ui_exclusivesale_lastquestion press_expireoffer");
			Assert.Equal(-1, LoadOneTimeOffer.offerToShow);
			Assert.True(p.Find<WeaponShopControl>().ui_select_category.activeSelf && p.Find<ui_exclusivesale_lastquestion>() == null);
		}
	}

	[Fact]
	public void AnUpgradeRunsOnATimerFinishesWithGoldOrNoticedInTheMenuWhenTheTimeIsOver()
	{
		using (Play p = Menu()) {
			int money = PlayerPrefs.GetInt("money"), gold = PlayerPrefs.GetInt("gold");
			// Upgrading power costs 100 money and starts a timer: futurestatus is 1 with a
			// timestamp about 60 s ahead, the range allowing for a second passing, and the level
			// stays 0 until then.
			p.Do("tap MenuControl load_mejora_scene", "wait 1", "tap MejoraArmaMenuControl upgrade_power", "wait 1");
			Assert.Equal(money - 100, PlayerPrefs.GetInt("money"));
			Assert.Equal(1, PlayerPrefs.GetInt("future_weapon_0_power_futurestatus"));
			Assert.InRange(PlayerPrefs.GetInt("future_weapon_0_power_timestamp") - Now(), 58, 60);
			Assert.Equal(0, PlayerPrefs.GetInt("status_weapon_0_power"));
			MejoraArmaMenuControl m = p.Find<MejoraArmaMenuControl>();
			Assert.True(m.ui_wait_power.activeSelf && !m.ui_power.activeSelf);
			// Finishing now costs 3 gold, applies level 1 and removes the pending key.
			p.Do("tap MejoraArmaMenuControl upgrade_power_now");
			Assert.Equal(gold - 3, PlayerPrefs.GetInt("gold"));
			Assert.Equal(1, PlayerPrefs.GetInt("status_weapon_0_power"));
			Assert.False(PlayerPrefs.HasKey("future_weapon_0_power_futurestatus"));
			Assert.True(p.Printed("ui_line3_text: LEVEL 2"));
			// After the notice is accepted, stability is started; its timestamp is moved 5 s into
			// the past below.
			p.Do("tap CheckUpgradeWeapons aceptar_mejora", "tap MejoraArmaMenuControl upgrade_stability", "wait 1");
			Assert.True(m.ui_power.activeSelf && m.ui_wait_stability.activeSelf);

			// The player comes back after the upgrade time: the menu notices it.
			PlayerPrefs.SetInt("future_weapon_0_stability_timestamp", (int)Now() - 5);
			Engine.Quit();
			p.Restart();
			p.Do("wait 3");
			Assert.Equal(1, PlayerPrefs.GetInt("status_weapon_0_stability"));
			CheckUpgradeWeapons c = p.Find<CheckUpgradeWeapons>();
			Assert.True(c.uibtn.activeSelf && c.btn_show.activeSelf && !c.btn_ok.activeSelf);
			// Accepting the notice opens the upgrade scene.
			p.Do("tap CheckUpgradeWeapons aceptar_mejora", "wait 1");
			Assert.Equal("improveweapon", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void FinishingEarlyCostsGoldForTheTimeLeftAndASecondFinishedUpgradeWaitsForTheOpenNotice()
	{
		using (Play p = Menu()) {
			p.Do("tap MenuControl load_mejora_scene", "wait 1", "tap MejoraArmaMenuControl upgrade_zoom", "wait 1");
			int gold = PlayerPrefs.GetInt("gold");
			// Level 3 of zoom takes 900 s and 12 gold; with 160 s left: 160*12/900 = 2.13, rounded up to 3 gold.
			Assert.Equal(3, PlayerPrefs.GetInt("future_weapon_0_zoom_futurestatus"));
			// The timer is set to end in 160 s, and the scene is reopened so it reads the new
			// timestamp before finishing now.
			PlayerPrefs.SetInt("future_weapon_0_zoom_timestamp", (int)Now() + 160);
			p.Do("tap MejoraArmaMenuControl load_main_scene", "wait 1", "tap MenuControl load_mejora_scene", "wait 1", "tap MejoraArmaMenuControl upgrade_zoom_now");
			Assert.Equal(3, PlayerPrefs.GetInt("status_weapon_0_zoom"));
			Assert.Equal(gold - 3, PlayerPrefs.GetInt("gold"));

			// Two upgrades over while away: the menu shows one notice and the other waits for it to close.
			p.Do("tap CheckUpgradeWeapons aceptar_mejora", "tap MejoraArmaMenuControl upgrade_power", "tap MejoraArmaMenuControl upgrade_capacity", "wait 1");
			// Both timers ended 5 s ago while the upgrade scene had them pending.
			PlayerPrefs.SetInt("future_weapon_0_power_timestamp", (int)Now() - 5);
			PlayerPrefs.SetInt("future_weapon_0_capacity_timestamp", (int)Now() - 5);
			p.Do("tap MejoraArmaMenuControl load_main_scene", "wait 3");
			CheckUpgradeWeapons c = p.Find<CheckUpgradeWeapons>();
			// The menu applies power first and leaves capacity at 0 while the power notice is
			// open.
			Assert.Equal(1, PlayerPrefs.GetInt("status_weapon_0_power"));
			Assert.Equal(0, PlayerPrefs.GetInt("status_weapon_0_capacity"));
			Assert.True(c.icon_power.activeSelf);
			// Closing the notice applies capacity and shows its own notice.
			p.Do("tap CheckUpgradeWeapons cerrar", "wait 1");
			Assert.Equal(1, PlayerPrefs.GetInt("status_weapon_0_capacity"));
			Assert.True(c.icon_capacidad.activeSelf && c.uibtn.activeSelf);
			Assert.Empty(Engine.Errors);
		}
	}
}
