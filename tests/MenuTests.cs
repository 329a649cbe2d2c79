/*
 * Drives the main menu through repeated starts of the program on one save. It checks the weapon
 * showcase, navigation, the newsletter, start-up gifts and offers, push rewards, timed events, the
 * mission bundle, seconds played, the login streak and the money and gold counters. Menu gives the
 * menu of a second start; Start quits and restarts on the same save and runs an optional action
 * between the restart and the boot frames, so what it sets is what the boot reads. Saved dates are
 * set relative to the present through Now and Today.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Xunit;

public class MenuTests
{
	/// <summary>
	/// Uses the game's own time conversion, so the values match the scale of the dates the game
	/// saves.
	/// </summary>
	static int Now() { return (int)ConvertTime.convert_seconds(DateTime.Now); }
	/// <summary>
	/// Whole days, e.g. 172800 s → day 2; the streak keys hold days in this unit.
	/// </summary>
	static int Today() { return Now() / 86400; }

	// First start (the tutorial mission), then the menu on the second start.
	static Play Menu(Action save = null)
	{
		Play p = new Play();
		p.Do("wait 3");
		Start(p, save);
		return p;
	}

	// The program started again on the same save, with what the save (or a push) brings set first.
	static void Start(Play p, Action save = null)
	{
		Engine.Quit();
		p.Restart();
		if (save != null) save();
		p.Do("wait 3");
	}

	static void Set(params object[] kv)
	{
		// Keys and values alternate; each value must be a boxed int, or the cast throws.
		for (int i = 0; i < kv.Length; i += 2) PlayerPrefs.SetInt((string)kv[i], (int)kv[i + 1]);
	}

	static bool Shown(string name) { return GameObject.Find(name) != null; }

	// Runs frames until the condition holds (a web request answers in real time).
	static void Until(Play p, Func<bool> done)
	{
		Stopwatch w = Stopwatch.StartNew();
		// The loop is capped at 20 s of real time and returns without failing, leaving the next
		// assertion to catch a timeout; the short sleep lets real time pass between frames.
		while (!done() && w.Elapsed.TotalSeconds < 20) { p.Do("wait 0.1"); System.Threading.Thread.Sleep(5); }
	}

	[Fact]
	public void ShowcaseSwitchesWeaponsBySwipeAndButtonAndShowsTheirStats()
	{
		using (Play p = Menu()) {
			MenuControl mc = p.Find<MenuControl>();
			Assert.Equal("main", Application.loadedLevelName);
			Assert.True(p.Printed("ui_weapon_name: HUNTING RIFLE") && p.Printed("ui_maxzoom_value: 8.0x") && p.Printed("ui_stability_value: 60%"));
			// A left swipe moves to weapon 1: the secondary slides to x 0 and the primary to -5.
			p.Do("swipe left", "wait 1.5");
			Assert.Equal(1, Weapon.id_arma_selected);
			Assert.Equal(0f, mc.arma_secundaria.transform.position.x, 2);
			Assert.Equal(-5f, mc.arma_primaria.transform.position.x, 2);
			Assert.True(mc.btn_firstweapon.activeSelf && !mc.btn_secondweapon.activeSelf);
			foreach (string s in new[] { "ui_weapon_name: PISTOL", "ui_power_value: 20", "ui_maxzoom_value: 2.0x", "ui_stability_value: 39%", "ui_capacity_value: 8", "ui_infrared_value: 5s" })
				Assert.True(p.Printed(s), s);
			p.Do("tap MenuControl show_firstweapon", "wait 1.5");
			Assert.Equal(0, Weapon.id_arma_selected);
			Assert.Equal(0f, mc.arma_primaria.transform.position.x, 2);
			// an open window holds the showcase still
			p.Do("tap MenuControl open_options", "swipe left");
			Assert.Equal(0, Weapon.id_arma_selected);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void NavigationOpensEachScreen()
	{
		using (Play p = Menu()) {
			p.Do("tap MenuControl open_options");
			Assert.True(Shown("ui_options") && DeadHunter.is_ui_window_opened);
			// A second tap on the same button closes the window and clears the window-open flag.
			p.Do("tap MenuControl open_options");
			Assert.False(Shown("ui_options") || DeadHunter.is_ui_window_opened);
			p.Do("tap MenuControl emailus");
			Assert.True(p.Printed("E-mail to helpdesk@studio.example: "));
			p.Do("tap MenuControl go_packs");
			Assert.True(Shown("uiIAPurchases"));
			p.Do("swipe left", "tap MenuControl load_next_scene");
			Assert.Equal("missions", Application.loadedLevelName);
			// The swipe came with the packs window open, so the showcase stayed on weapon 0, which
			// the scene change saved.
			Assert.Equal(0, SaveLoadData.loadInt("id_arma_selected", -1));
			foreach (string[] nav in new[] { new[] { "load_mejora_scene", "improveweapon", "" }, new[] { "load_shop_scene", "tienda", "" },
				new[] { "go_shop_spankys", "tienda", "12" }, new[] { "go_shop_bullets", "tienda", "13" },
				new[] { "go_shop_radarcells", "tienda", "16" }, new[] { "go_shop_missiles", "tienda", "14" } }) {
				// Each case reloads main first, so every button is pressed from the menu.
				p.Do("load main", "tap MenuControl " + nav[0]);
				Assert.Equal(nav[1], Application.loadedLevelName);
				// the shop opens on that item
				Assert.Equal(nav[2] != "", p.Printed("ir a producto:" + nav[2]));
				// Clearing the log keeps one case's shop line from passing the next case.
				p.printed.Clear();
			}
		}
	}

	[Fact]
	public void NewsletterRefusesABadAddressThenSavesAGoodOneUnlocksTheM16AndOpensTheShop()
	{
		// With mission 15 unlocked, the newsletter prompt appears and records that it asked.
		using (Play p = Menu(() => Set("last_mission_number_unblocked", 15))) {
			Assert.True(Shown("ui_newsletter(Clone)"));
			Assert.Equal(1, PlayerPrefs.GetInt("questionnews"));
			p.Do("tap textinput type not-an-address", "tap newsletterUI aceptar");
			// A bad address saves nothing and shows the error in the input's empty label.
			Assert.True(p.Printed("emptyDisplayLabel: Invalid email..."));
			Assert.False(PlayerPrefs.HasKey("emailnews"));
			p.Do("tap textinput type me@example.com", "tap newsletterUI aceptar");
			Assert.Equal("me@example.com", PlayerPrefs.GetString("emailnews", ""));
			// A good address is saved, and weapon 2 becomes the unlocked secondary.
			Assert.Equal(2, Weapon.id_arma_secundaria);
			Assert.Equal(1, SaveLoadData.loadInt("weapon_2_unlocked", 0));
			Until(p, () => Application.loadedLevelName == "tienda");
			p.Do("wait 0.5");
			Assert.Equal("tienda", Application.loadedLevelName);
			Assert.True(p.Printed("ir a producto:2"));
			// asked once only
			Start(p, () => PlayerPrefs.DeleteKey("emailnews"));
			Assert.False(Shown("ui_newsletter(Clone)"));
		}
	}

	[Fact]
	public void StartUpGiftsLoanTutorialOfferAndReview()
	{
		// the gift's promotion time (the boot closes it by the clock)
		using (Play p = Menu(() => { DeadHunter.ALLOW_M16GIFT = true; Set("last_diary_day_unblocked_1", 3, "last_mission_number_unblocked", 2, "partidasjugadas", 3); })) {
			// The gift makes weapon 2 the secondary; the tutorial text and the one-time offer show
			// as well.
			Assert.True(Shown("ui_welcomeGift(Clone)"));
			Assert.Equal(2, SaveLoadData.loadInt("id_arma_secundaria", 0));
			Assert.True(p.Printed("tutorial_text: TUTORIAL MENU 1"));
			Assert.True(Shown("ui_ontimeoffer(Clone)"));
			Assert.Equal(0, LoadOneTimeOffer.offerToShow);
			p.Do("tap MenuControl show_secondweapon");
			Assert.True(p.Printed("ui_weapon_name: SEMIAUTO M16"));

			// the loan of weapon 24 while it lasts, then the weapon and stats of before
			Start(p, () => Set("appoxeefirestorm_datefin", Now() + 600, "weapon_24_unlocked", 1));
			Assert.True(Shown("ui_appoxee_firestormgif(Clone)") && p.Printed("ui_weapon_name: GOLDEN RIFLE"));
			// Past the end date the loan ends: the date key is removed, weapon 24 is relocked, its
			// power is restored from the pre_ copy, and weapon 3 is shown again.
			Start(p, () => Set("appoxeefirestorm_datefin", Now() - 1, "lastweaponprimaria", 3, "poseiaarma24", 0, "pre_status_weapon_24_power", 1));
			Assert.False(PlayerPrefs.HasKey("appoxeefirestorm_datefin"));
			Assert.Equal(0, SaveLoadData.loadInt("weapon_24_unlocked", 1));
			Assert.Equal(1, SaveLoadData.loadInt("status_weapon_24_power", 0));
			Assert.True(p.Printed("ui_weapon_name: BOLT ACTION"));

			// the review prompt once 36 hours have passed since the install
			Assert.False(Shown("ui_reviewgame(Clone)"));
			// 37 hours is past the 36-hour mark.
			Start(p, () => EncryptedPlayerPrefs.SetInt("install_date", Now() - 37 * 3600));
			Assert.True(Shown("ui_reviewgame(Clone)"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void PushRewardsGrantTheirGift()
	{
		using (Play p = Menu()) {
			int money = PlayerPrefs.GetInt("money"), gold = PlayerPrefs.GetInt("gold");
			// The push flags are set after the restart, so this start delivers the gift; closing
			// the reward panel applies it.
			Start(p, () => { DeadHunter.PUSH_active = true; DeadHunter.PUSH_GIFT = "1000coins"; });
			p.Do("tap AppoxeeRewardUI close", "wait 1");
			Assert.Equal(money + 1000, PlayerPrefs.GetInt("money"));
			Assert.True(p.Printed("money: " + (money + 1000)));
			Start(p, () => { DeadHunter.PUSH_active = true; DeadHunter.PUSH_GIFT = "10gold"; });
			p.Do("tap AppoxeeRewardUI close", "wait 1.5");
			Assert.True(p.Printed("gold: " + (gold + 10)));

			Start(p, () => { DeadHunter.PUSH_active = true; DeadHunter.PUSH_GIFT = "doublecoins"; });
			Assert.Equal(2, DeadHunter.multiplier_coins);
			// The double runs ten minutes; the label reads 0:10:00, or 0:09:.. once a second has
			// passed.
			Assert.True(p.Printed("premio_type2_counter_text: 0:09:") || p.Printed("premio_type2_counter_text: 0:10:00"));
			// A start without a push keeps the double while its end date lies ahead.
			Start(p);
			Assert.Equal(2, DeadHunter.multiplier_coins);
			// An end date in the past ends it.
			Start(p, () => Set("appoxeedouble_datefin", Now() - 1));
			Assert.Equal(1, DeadHunter.multiplier_coins);

			Start(p, () => { DeadHunter.PUSH_active = true; DeadHunter.PUSH_GIFT = "firestorm10min"; });
			p.Do("tap AppoxeeRewardUI close");
			Assert.Equal("main", Application.loadedLevelName);
			// The weapon is lent as primary with zoom status 4.
			Assert.Equal(24, Weapon.id_arma_primaria);
			Assert.Equal(4, SaveLoadData.loadInt("status_weapon_24_zoom", 0));

			Start(p, () => { DeadHunter.PUSH_active = true; DeadHunter.PUSH_GIFT = "m16free"; });
			p.Do("tap AppoxeeRewardUI close");
			Assert.Equal("tienda", Application.loadedLevelName);
			Assert.Equal(2, SaveLoadData.loadInt("id_arma_secundaria", 0));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void BonusEventEverySixHoursOpensABonusRoundThroughTheLoadingOverlay()
	{
		// The last run was 1h 0' 30" ago on a six-hour cycle, which leaves 4h 59' 30", shown as 4h
		// 59'.
		using (Play p = Menu(() => Set("newnewRewards", 1, "lastgencoins", Now() - 3600 - 30))) {
			Assert.True(p.Printed("remembertext: PLAY A BONUS EVENT EVERY 6 HOURS ( 4h 59' LEFT )"));
			Start(p, () => Set("lastgencoins", Now() - 6 * 3600));
			p.Do("tap generatorCoins Activar", "wait 0.5"); // run again before the claim: the panel comes back
			Assert.True(p.Find<generatorCoins>().master.activeSelf);
			p.Do("tap generatorCoins GetCoins");
			Assert.True(DeadHunter.MODE_BONUS);
			Assert.True(p.Printed("consejo: Do not shoot the humans"));
			p.Do("wait 1");
			// The test expects the overlay at 61% one second in.
			Assert.True(p.Printed("loading_text: LOADING... 61%"));
			Assert.Equal("room", Application.loadedLevelName);
			// Claiming saves the current time as the last run, within two seconds.
			Assert.InRange(PlayerPrefs.GetInt("lastgencoins") - Now(), -2, 0);
		}
	}

	[Fact]
	public void PlayAsZombieCountsDownThenPlaysItsRoundAndTheMissionsAfterItAreNormal()
	{
		using (Play p = Menu(() => Set("last_diary_day_unblocked_1", 5))) {
			// Either text passes, as a second may tick between the boot and the check.
			Assert.True(p.Printed("remembertext: PLAY AS A ZOMBIE EVERY 4 HOURS ( 2' 0s LEFT )") || p.Printed("( 1' 59s LEFT )"));
			// Six minutes after the last event it opens; with region 2 unlocked either region can
			// be picked, and progress 2 is checked after the win.
			Start(p, () => Set("lasteventoBeZombie", Now() - 360, "region_unlocked_2", 1, "last_diary_day_unblocked_1", 2));
			p.Do("tap eventoBeZombieUI PlayEvent", "wait 1");
			Assert.True(DeadHunter.MODE_MULTIPLAYER && DeadHunter.MODE_MULTIPLAYER_ISZOMBIE);
			Assert.True(p.printed.Exists(s => s.StartsWith("consejo: BE A ZOMBIE: ")));
			Assert.Equal(DeadHunter.region_multiplayer == 1 ? "room" : "room2", Application.loadedLevelName);
			// the round plays that region's mission of the beZombie set, won, then back to the menu
			Assert.Equal("Play as a zombie", LoadMission.mission_description);
			Assert.Equal(DeadHunter.region_multiplayer, LoadMission.mission_map);
			Assert.True(p.Printed("zombies_uipanel_counter: 2") && p.Printed("humans_uipanel_counter: 2"));
			foreach (PersonControl2 z in UnityEngine.Object.FindObjectsOfType<PersonControl2>())
				if (!z.ishuman) p.Shoot(z, 1.6f);
			Play.Until(() => DeadHunter.status_game == 4, 40);
			p.Do("wait 3", "tap UIFinalGame go_to_main_menu", "wait 1");
			Assert.True(p.Printed("final_text: MISSION COMPLETED"));
			Assert.Equal("main", Application.loadedLevelName);
			// its win moves no campaign progress; the mission that the progress allows is the normal one
			Assert.Equal(2, SaveLoadData.loadInt("last_diary_day_unblocked_1"));
			// Mission 1-2 then gives the campaign's own description.
			p.Do("tap MenuControl load_next_scene", "wait 0.5", "tap MissionsControl play 1 2", "wait 1");
			Assert.Equal("Kill the zombies", LoadMission.mission_description);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void MenuStartReadsTheMissionBundleFromALocalFileElseMissionsComeFromResources()
	{
		using (Play p = Menu()) {
			// With no bundle file, the menu loads none.
			Assert.Null(AssetBundleManager.getAssetBundle());
			string text = System.IO.File.ReadAllText(System.IO.Path.Combine(Engine.ResourcesRoot, "scenes/2/1/mission_2_1_1.txt"));
			// A zip with the bundle's file name holds one mission whose description is changed, so
			// a later load shows which source it came from.
			using (var zip = System.IO.Compression.ZipFile.Open(Application.persistentDataPath + "/missions1.unity3d", System.IO.Compression.ZipArchiveMode.Create))
			using (var w = new System.IO.StreamWriter(zip.CreateEntry("mission_2_1_1.txt").Open()))
				w.Write(text.Replace("Kill the zombies", "From the bundle"));
			// A saved loadAssetBundle of 0 keeps the bundle from loading.
			Start(p, () => PlayerPrefs.SetInt("loadAssetBundle", 0));
			Assert.Null(AssetBundleManager.getAssetBundle());
			Start(p, () => PlayerPrefs.DeleteKey("loadAssetBundle"));
			// With the key deleted, the boot loads the bundle and the mission reads from it.
			LoadMission.carga_mision(string.Empty, 2, 1, 1);
			Assert.Equal("From the bundle", LoadMission.mission_description);
		}
	}

	[Fact]
	public void SecondsPlayedAreAddedToTheSavedTotalOnPause()
	{
		using (Play p = Menu()) {
			p.Do("wait 4");
			int counted = DeadHunter.contadorsegundosjugados;
			Assert.True(counted >= 4);
			p.Do("pause");
			// Pausing adds the counted seconds to timeplayed and zeroes the counter, which stays 0
			// while paused.
			Assert.Equal(counted, PlayerPrefs.GetInt("timeplayed"));
			Assert.Equal(0, DeadHunter.contadorsegundosjugados);
			p.Do("wait 3");
			Assert.Equal(0, DeadHunter.contadorsegundosjugados);
			p.Do("resume", "wait 2.5", "pause");
			// 2.5 s of play adds 2: only whole seconds count.
			Assert.Equal(counted + 2, PlayerPrefs.GetInt("timeplayed"));
		}
	}

	// The login streak: a next day grows it, the same day keeps it, a gap restarts it today.
	[Fact]
	public void LoginStreakRulesInEachBranch()
	{
		using (Play p = Menu()) {
			int t = Today();
			// newnewRewards: a break restarts the streak, which then grows day by day
			Start(p, () => Set("newnewRewards", 1, "nlastdaylogged", t - 3, "firstdaylogged", t - 10));
			// A last login three days back is a break: the streak is 0 and the last day is set to
			// today.
			Assert.Equal(0, DeadHunter.dayslogged);
			Assert.Equal(t, PlayerPrefs.GetInt("nlastdaylogged"));
			for (int day = 1; day <= 2; day++) {
				// the next day: the saved days one day back
				Start(p, () => Set("nlastdaylogged", PlayerPrefs.GetInt("nlastdaylogged") - 1, "firstdaylogged", PlayerPrefs.GetInt("firstdaylogged") - 1));
				Assert.Equal(day, DeadHunter.dayslogged);
			}
			// Another start on the same day leaves the streak at 2.
			Start(p);
			Assert.Equal(2, DeadHunter.dayslogged);

			// explorer: the tickets window on a new day while the streak is at most 5
			PlayerPrefs.DeleteKey("newnewRewards");
			Start(p, () => Set("newRewardExplorer", 1, "nlastdayloggedv2", t - 1, "firstdayloggedv2", t - 5));
			// With the first day 5 back and the last one yesterday, the streak is 5 and the
			// tickets show.
			Assert.Equal(5, DeadHunter.dayslogged);
			Assert.True(Shown("ui_ticketsdailyExplorer(Clone)"));
			// On the same day the window does not show again.
			Start(p);
			Assert.False(Shown("ui_ticketsdailyExplorer(Clone)"));
			// A streak of 6 is over 5, so no window.
			Start(p, () => Set("nlastdayloggedv2", t - 1, "firstdayloggedv2", t - 6));
			Assert.False(Shown("ui_ticketsdailyExplorer(Clone)"));
			// Two days back restarts the streak at 0, with today as the first day.
			Start(p, () => Set("nlastdayloggedv2", t - 2));
			Assert.Equal(0, DeadHunter.dayslogged);
			Assert.Equal(t, PlayerPrefs.GetInt("firstdayloggedv2"));
			Assert.False(Shown("ui_ticketsdailyExplorer(Clone)"));

			// nuevoRewards: the 5-day tickets after mission 1-1-7 until weapons 22 and 5 are owned; the M16 gift goes first
			PlayerPrefs.DeleteKey("newRewardExplorer");
			Start(p, () => Set("last_mission_number_unblocked", 7));
			Assert.True(Shown("DAILY REWARD"));
			// Owning weapons 22 and 5 stops the tickets.
			Start(p, () => Set("weapon_22_unlocked", 1, "weapon_5_unlocked", 1));
			Assert.False(Shown("DAILY REWARD"));
			// The M16 gift takes this start instead of the tickets.
			Start(p, () => { DeadHunter.ALLOW_M16GIFT = true; Set("weapon_22_unlocked", 0, "last_diary_day_unblocked_1", 3); });
			Assert.True(Shown("ui_welcomeGift(Clone)"));
			Assert.False(Shown("DAILY REWARD"));
		}
	}

	[Fact]
	public void CountersCountUpAndDownToTheSavedBalance()
	{
		using (Play p = Menu(() => Set("money", 1000, "gold", 50))) {
			moneycontrol money = p.Find<moneycontrol>();
			goldcontrol gold = p.Find<goldcontrol>();
			Assert.True(p.Printed("money: 1000") && p.Printed("gold: 50"));
			money.sumacoins(25, true);
			p.Do("wait 1");
			// Adding 25 with the count shows steps from 1003 to 1024 and ends on the total, 1025,
			// within a second.
			Assert.True(p.Printed("money: 1003") && p.Printed("money: 1024"));
			Assert.Equal("money: 1025", p.printed.FindLast(s => s.StartsWith("money: ")));
			// restacoins saves 1025 − 300 = 725 at once, while the label counts down from 1025,
			// showing 1015 after 0.1 s and 725 at the end.
			money.restacoins(300);
			Assert.Equal(725, PlayerPrefs.GetInt("money"));
			p.Do("wait 0.1");
			Assert.True(p.Printed("money: 1015"));
			p.Do("wait 1.5");
			Assert.Equal("money: 725", p.printed.FindLast(s => s.StartsWith("money: ")));
			// gold under 5 has no steps: the total shows after a second
			gold.sumacoins(3, true);
			p.Do("wait 0.5");
			// At 0.5 s the label still shows 50; by 1.1 s it shows 53.
			Assert.Equal("gold: 50", p.printed.FindLast(s => s.StartsWith("gold: ")));
			p.Do("wait 0.6");
			Assert.Equal("gold: 53", p.printed.FindLast(s => s.StartsWith("gold: ")));
			// Subtracting 5 shows 48 at once, with no count.
			gold.restacoins(5);
			Assert.Equal("gold: 48", p.printed.FindLast(s => s.StartsWith("gold: ")));
			// A new start shows the saved 725 and 48.
			Start(p);
			Assert.True(p.Printed("money: 725") && p.Printed("gold: 48"));
		}
	}
}
