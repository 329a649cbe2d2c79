/*
 * Drives the in-game store through the Play harness: reach the menu or a mission's result screen,
 * open the special packs or the gold and money tabs, and buy. GoogleIAB pays a purchase only when
 * testPayNextPurchase is set just before it. The tests share saves, PlayerPrefs and DeadHunter
 * statics with the game. Which special rows appear is decided when the packs open, so install
 * time, region and starter flags must be set before go_packs.
 */
using System;
using UnityEngine;
using Xunit;

public class StoreTests
{
	static void ToMenu(Play p)
	{
		// The first start runs three seconds before the restart, and the second start's menu is
		// given three more.
		p.Do("wait 3");
		Engine.Quit();
		p.Restart();
		p.Do("wait 3");
	}

	// a mission's result screen, as a mission's end opens it (first start: the tutorial mission)
	static void ToResult(Play p)
	{
		p.Do("wait 3");
		// Setting status_game to 4 and creating UIFinalGame opens the result screen as a mission's
		// end would; the rename drops Unity's "(Clone)" suffix so taps can find it as
		// "UIFinalGame".
		DeadHunter.status_game = 4;
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/UIFinalGame")).name = "UIFinalGame";
		p.Do("wait 3");
	}

	static int Saved(string key)
	{
		return SaveLoadData.loadInt(key, 0);
	}

	static DHStoreKit_Item[] Rows()
	{
		return UnityEngine.Object.FindObjectsOfType<DHStoreKit_Item>();
	}

	static void SinceInstall(int seconds)
	{
		// Backdates install_date by the given number of seconds in ConvertTime's seconds form; for
		// example 25 * 3600 puts the install one day and one hour ago.
		EncryptedPlayerPrefs.SetInt("install_date", (int)ConvertTime.convert_seconds(DateTime.Now) - seconds);
	}

	// opens the packs from the menu and buys one pack, paid by the test's own call to the billing stand-in
	static void Buy(Play p, string sku)
	{
		// The pay flag is set right before the buy tap so only this purchase is paid; closing the
		// info panel returns to the store for the next Buy.
		p.Do("tap MenuControl go_packs", "wait 1");
		GoogleIAB.testPayNextPurchase = true;
		p.Do("tap uiIAPurchases buyproduct test.deadhunter." + sku, "wait 1", "tap uiIAPurchases close_ui_purchasing_info");
	}

	[Fact]
	public void ThePacksButtonOpensTheSpecialPacksAndTheTabsShowGoldAndMoneyRows()
	{
		using (Play p = new Play()) {
			ToMenu(p);
			// Twenty-five hours is past the one day the survival pack waits for.
			SinceInstall(25 * 3600);
			p.Do("tap MenuControl go_packs", "wait 1");
			DHStoreKit_Item[] rows = Rows();
			// the extreme pack waits for region 2, the survival pack for a day since install
			Assert.Equal(new[] { "test.deadhunter.packs.pack01", "test.deadhunter.packs.pack02", "test.deadhunter.packs.pack05" }, Array.ConvertAll(rows, r => r.productidentifier));
			// each row as the store lists it: its own price and title
			Assert.Equal(new[] { "$4.99 STARTER PACK", "$9.99 DOUBLE PACK", "$2.99 SURVIVAL PACK" }, Array.ConvertAll(rows, r => r.button_text.text + " " + r.pack_text.text));
			int[] left = Array.ConvertAll(rows[0].starterpack_countertext.text.Split(':'), int.Parse);
			// The starter countdown is parsed as H:M:S; 25 hours elapsed plus 47 left gives a
			// 72-hour offer, and the 5-second slack covers the time the test takes.
			Assert.InRange(left[0] * 3600 + left[1] * 60 + left[2], 47 * 3600 - 5, 47 * 3600);

			p.Do("tap uiIAPurchases show_gold", "wait 1");
			rows = Rows();
			// Gold rows list their amounts, smallest first.
			Assert.Equal(new[] { "100", "220", "520", "1120", "2400" }, Array.ConvertAll(rows, r => r.item_text.text));
			Assert.All(rows, r => Assert.True(r.icon_gold.activeSelf && !r.icon_money.activeSelf && r.btn_buy.activeSelf));
			// Only the fourth gold row carries the deal icon.
			Assert.Equal(new[] { false, false, false, true, false }, Array.ConvertAll(rows, r => r.dealicon.activeSelf));
			// The largest gold row shows 60%, while the smallest has no percentage object at all.
			Assert.Equal("60%", rows[4].porcentaje_value.text);
			Assert.False(rows[0].porcentageobj.activeSelf);
			Assert.True(rows[4].packs_icons[4].activeSelf);

			p.Do("tap uiIAPurchases show_money", "wait 1");
			rows = Rows();
			// The fourth money row holds 120000, the amount coins.pack04 credits in a later test.
			Assert.Equal("120000", rows[3].item_text.text);
			Assert.All(rows, r => Assert.True(r.icon_money.activeSelf && !r.icon_gold.activeSelf));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void TheTimeSinceInstallTheRegionAndTheStarterFlagChooseTheSpecialRows()
	{
		using (Play p = new Play()) {
			ToMenu(p);
			// Four days is past the starter's 72 hours, so pack01 drops, and region 2 opens the
			// extreme pack03.
			SinceInstall(4 * 86400);
			SaveLoadData.saveInt("region_unlocked_2", 1);
			p.Do("tap MenuControl go_packs", "wait 1");
			Assert.Equal(new[] { "pack02", "pack03", "pack05" }, Array.ConvertAll(Rows(), r => r.productidentifier.Substring(r.productidentifier.Length - 6)));
			p.Do("tap uiIAPurchases close_store");
			// An hour since install would bring the starter back, but starterlastoffer hides it,
			// and pack05 still waits for a day.
			SinceInstall(3600);
			PlayerPrefs.SetInt("starterlastoffer", 1);
			p.Do("tap MenuControl go_packs", "wait 1");
			Assert.Equal(new[] { "pack02", "pack03" }, Array.ConvertAll(Rows(), r => r.productidentifier.Substring(r.productidentifier.Length - 6)));
		}
	}

	[Fact]
	public void AnUnpaidPurchaseShowsPurchaseCancelledAndCreditsNothing()
	{
		using (Play p = new Play()) {
			ToMenu(p);
			int spankys = Saved("spankys");
			// testPayNextPurchase is not set, so the purchase goes unpaid: the title shows the
			// process first and reads cancelled a second later.
			p.Do("tap MenuControl go_packs", "wait 1", "tap item_starterpack(Clone) press_button");
			Assert.True(p.Printed("ui_purchasing_mensaje_title: PURCHASE PROCESS"));
			p.Do("wait 1");
			Assert.True(p.Printed("ui_purchasing_mensaje_title: PURCHASE CANCELLED"));
			Assert.Equal(0, Saved("weapon_6_unlocked"));
			Assert.Equal(spankys, Saved("spankys"));
			Assert.Equal(0, PlayerPrefs.GetInt("comprasIAP"));
			p.Do("tap uiIAPurchases close_ui_purchasing_info");
			// Closing the info panel leaves the store open.
			Assert.True(GameObject.Find("uiIAPurchases"));
		}
	}

	[Fact]
	public void EachPackCreditsWhatTheCreditTableSaysAndIsConsumed()
	{
		using (Play p = new Play()) {
			ToMenu(p);
			int gold = Saved("gold"), money = Saved("money"), spankys = Saved("spankys"), dogs = Saved("dogs_received");
			Buy(p, "gold.pack05");
			// Each += inside an assert keeps the running balance that later checks build on.
			Assert.Equal(gold += 2400, Saved("gold"));
			// Buying gold also sets the pirate flag to 1.
			Assert.Equal(1, PlayerPrefs.GetInt("pirate"));
			Buy(p, "coins.pack04");
			Assert.Equal(money += 120000, Saved("money"));
			// the menu's one gold and one money counter show the new balances
			Assert.Equal(gold + "", Assert.Single(UnityEngine.Object.FindObjectsOfType<goldcontrol>()).GetComponent<tk2dTextMesh>().text);
			Assert.Equal(money + "", Assert.Single(UnityEngine.Object.FindObjectsOfType<moneycontrol>()).GetComponent<tk2dTextMesh>().text);
			// new installs ("nIAP", "nPack") get the smaller contents
			Buy(p, "packs.pack01");
			Assert.Equal(1, Saved("weapon_6_unlocked") * Saved("weapon_27_unlocked"));
			// The starter pack makes weapon 27 the primary weapon.
			Assert.Equal(27, Weapon.id_arma_primaria);
			Assert.Equal(spankys += 5, Saved("spankys"));
			Assert.Equal(1, PlayerPrefs.GetInt("starterlastoffer"));
			Buy(p, "packs.pack05");
			Assert.Equal(gold += 10, Saved("gold"));
			Assert.Equal(money += 1500, Saved("money"));
			Assert.Equal(spankys += 5, Saved("spankys"));
			Assert.Equal(dogs + 5, Saved("dogs_received"));
			// the extreme pack's consumables come once only
			Buy(p, "packs.pack03");
			Buy(p, "packs.pack03");
			// Both extreme buys together add 15 spankys, so the second one credits none.
			Assert.Equal(1, Saved("weapon_25_unlocked") * Saved("weapon_23_unlocked"));
			Assert.Equal(spankys += 15, Saved("spankys"));
			// Under the new-install contents pack06 gives +10; once nIAP and nPack are deleted the
			// same pack gives +20, and pack05 gives 15 gold and 2000 money instead of 10 and 1500.
			Buy(p, "packs.pack06");
			Assert.Equal(spankys += 10, Saved("spankys"));
			Buy(p, "packs.pack04");
			// The pack04 purchase stores "Z" under editorplus.
			Assert.Equal("Z", PlayerPrefs.GetString("editorplus"));
			PlayerPrefs.DeleteKey("nIAP");
			PlayerPrefs.DeleteKey("nPack");
			Buy(p, "packs.pack06");
			Assert.Equal(spankys += 20, Saved("spankys"));
			Buy(p, "packs.pack05");
			Assert.Equal(gold + 15, Saved("gold"));
			Assert.Equal(money + 2000, Saved("money"));

			// Ten calls to Buy make ten counted purchases, and any purchase marks the user as
			// paying.
			Assert.Equal(10, PlayerPrefs.GetInt("comprasIAP"));
			Assert.Equal(1, Saved("usuarioPago"));
			// Every purchase was consumed: nothing is left owned and no pending consumption is
			// saved.
			Assert.Empty(GoogleIABManager.get.owned);
			Assert.False(PlayerPrefs.HasKey("consumopendiente"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void ThePaidPowerPackOfferCreditsTheConsumablesIsConsumedAndRestartsTheMatch()
	{
		using (Play p = new Play()) {
			ToResult(p);
			int spankys = Saved("spankys");
			// what a third retry may open
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/ui_offer_powerups_iappack"));
			p.Do("wait 1");
			GoogleIAB.testPayNextPurchase = true;
			// The paid offer credits 10 spankys and is consumed, and a second later the match
			// restarts in the room scene.
			p.Do("tap ui_offer_powerups_iappack(Clone) purchase_pack", "wait 1");
			Assert.Equal(spankys + 10, Saved("spankys"));
			Assert.Empty(GoogleIABManager.get.owned);
			p.Do("wait 1");
			Assert.True(p.Printed("scene: room"));
		}
	}

	[Fact]
	public void TheDoublePackFromTheResultPromoRefillsTheHeartsAndDoublesCoinsAndBoxes()
	{
		using (Play p = new Play()) {
			ToResult(p);
			HeartsControl hearts = p.Find<HeartsControl>();
			// Hearts are set to 2 so the refill to the maximum can be seen.
			hearts.update_hearts(2);
			p.Do("tap UIFinalGame go_double_pack", "wait 1");
			// The result promo opens the store scrolled to 0.9.
			Assert.Equal(0.9f, p.Find<DHStorekit>().scrollableArea.Value);
			GoogleIAB.testPayNextPurchase = true;
			p.Do("tap item_doublepack(Clone) press_button", "wait 1");
			Assert.Equal(hearts.maxHearts, hearts.actual_hearts);
			// The double pack sets the heart refill time to 5 minutes and doubles coins and secret
			// boxes, both in memory and in the saves.
			Assert.Equal(5, DeadHunter.heart_every_minutes);
			Assert.Equal(new[] { 2, 2, 2, 2 }, new[] { DeadHunter.multiplier_coins, DeadHunter.multiplier_secretbox, Saved("multiplier_coins"), Saved("multiplier_secretbox") });
		}
	}

	[Fact]
	public void ClosingTheStoreGivesBackTheMissionsBuyMorePanelOrTheMenu()
	{
		using (Play p = new Play()) {
			// The first start is the tutorial mission, where AutoFireCS opens the store.
			p.Do("wait 3");
			AutoFireCS fire = p.Find<AutoFireCS>();
			float size = fire.camaraUI.orthographicSize;
			p.Do("tap AutoFireCS open_IAP_purchases", "wait 1");
			Assert.False(fire.ui_comprar_mas.activeSelf);
			// The UI camera is set to 80 while the store is open, and closing the store restores
			// the earlier size and the buy-more panel.
			Assert.Equal(80f, fire.camaraUI.orthographicSize);
			p.Do("tap uiIAPurchases(Clone) close_store");
			Assert.True(fire.ui_comprar_mas.activeSelf);
			Assert.Equal(size, fire.camaraUI.orthographicSize);

			Engine.Quit();
			p.Restart();
			// From the menu the store marks a UI window as open; closing it destroys the store,
			// clears the flag and leaves the menu in place.
			p.Do("wait 3", "tap MenuControl go_packs", "wait 1");
			Assert.True(DeadHunter.is_ui_window_opened);
			p.Do("tap uiIAPurchases close_store");
			Assert.False(GameObject.Find("uiIAPurchases"));
			Assert.False(DeadHunter.is_ui_window_opened);
			Assert.True(p.Find<MenuControl>());
		}
	}
}
