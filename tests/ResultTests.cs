/*
 * Drives the game through its mission result screen on a fresh save per test, using Play to
 * restart the program and send host commands. Jugar and First build the starting state: a tutorial
 * run, an optional saved value and a restart. Otra enters a mission from the menu, and PlayOut or
 * End bring it to a result. PlayOut plays the mission through shots and frames. End sets
 * DeadHunter's counters directly and calls AutoFireCS.final, so the counts it is given are exactly
 * what the result screen scores. Game state is static and shared across these helpers, so the
 * order of calls within a test matters.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The mission result screen: from the start through a mission played to its end, then its rules.
public class ResultTests
{
	// Second start, then the mission tapped in the missions scene (a heart spent); map 0: the menu.
	static Play Jugar(int map = 1, string mision = "1 1", string seed = null)
	{
		// First leaves the save after the tutorial start, so the restart below is a second start
		// on that save.
		Play p = First();
		// The seed string is "key=value": for example, "last_diary_day_unblocked_1=4" saves the
		// int 4 under last_diary_day_unblocked_1 before the restart reads it.
		if (seed != null) SaveLoadData.saveInt(seed.Split('=')[0], int.Parse(seed.Split('=')[1]));
		// Quitting before Restart ends the running program, so the next start reads the save anew,
		// as when a player reopens the game.
		Engine.Quit();
		p.Restart();
		p.Do("wait 3");
		// With map 0 the run stays on the menu, for tests that go elsewhere first.
		if (map > 0) Otra(p, map, mision);
		return p;
	}

	// From the menu: the missions scene, the map, the mission.
	static void Otra(Play p, int map, string mision)
	{
		// Each tap needs the scene loaded by the one before it, so the half-second waits let the
		// missions scene and then the mission load.
		p.Do("tap MenuControl load_next_scene", "wait 0.5", "tap MissionsControl select_map " + map, "tap MissionsControl play " + mision, "wait 0.5");
	}

	// Headshots every zombie left (won); without shots a zombie bites the human (lost). Then the result's reveal.
	static void PlayOut(Play p, bool win = true)
	{
		// A lost run fires no shot and relies on a zombie reaching the human while the frames
		// below run.
		if (win)
			foreach (PersonControl2 z in UnityEngine.Object.FindObjectsOfType<PersonControl2>())
				if (!z.ishuman && !z.isdead) p.Shoot(z, 1.6f);
		// Runs up to 40 seconds of game time at 30 frames a second and stops as soon as
		// status_game reaches 4; the wait after it lets the result reveal finish.
		for (int i = 0; i < 40 * 30 && DeadHunter.status_game != 4; i++) Engine.Frame();
		p.Do("wait 3");
	}

	// A short way to an end with these counts: the mission's own end (AutoFireCS.final), then the reveal.
	static void End(Play p, bool won, int kills = 1, int heads = 1, int shots = 1)
	{
		// These counters are what the result screen reads, so setting them skips playing and makes
		// the totals exact.
		DeadHunter.zombies_died = kills;
		DeadHunter.headshots = heads;
		DeadHunter.disparos = shots;
		p.Find<AutoFireCS>().final(won);
		p.Do("wait 3");
	}

	// The first start: the tutorial mission 1-1-1.
	static Play First()
	{
		Play p = new Play();
		p.Do("wait 3");
		// Saved before any restart, so later starts on this save can select map 2.
		SaveLoadData.saveInt("region_unlocked_2", 1);
		return p;
	}

	static bool Enabled(string button)
	{
		// A button counts as enabled when its BoxCollider is enabled.
		return GameObject.Find(button).GetComponent<BoxCollider>().enabled;
	}

	static ui_resultado Result(Play p)
	{
		return p.Find<ui_resultado>();
	}

	[Fact]
	public void AWonMissionShowsItsLinesCreditsItsTotalAddsRankAndCountsTheGame()
	{
		// Jugar's start already spent a heart and the save holds the tutorial, so money and rank
		// are read here rather than assumed to be zero.
		using (Play p = Jugar()) {
			int money = SaveLoadData.loadInt("money", 0);
			float rank = SaveLoadData.loadFloat("rank", 0);
			// Makes an interstitial available, so the result can show one.
			admobScript.testAdAvailable = true;
			PlayOut(p);
			Assert.True(p.Printed("final_text: MISSION COMPLETED") && p.Printed("objetivo_text: 25"));
			Assert.True(p.Printed("Interstitial ad shown"));
			Assert.True(p.Printed("zombiesdied_text: 10") && p.Printed("headshots_text: 5"));
			Assert.True(p.Printed("ui_resultado_perfect_total: 48") && p.Printed("total_text: 48"));
			Assert.Equal(money + 48, SaveLoadData.loadInt("money", 0));
			Assert.True(p.Printed("money: " + (money + 48)));
			// Rank is a float, so it is compared to three decimals and printed with two in the
			// invariant culture.
			Assert.Equal(rank + 0.2f, SaveLoadData.loadFloat("rank", 0), 3);
			Assert.True(p.Printed("rank: " + (rank + 0.2f).ToString("0.00", System.Globalization.CultureInfo.InvariantCulture)));
			Assert.Equal(1, SaveLoadData.loadInt("partidasjugadas", 0));
			Assert.Equal(1, SaveLoadData.loadInt("partidasjugadas_1", 0));
			// The metrics file holds a line for the mission 1_1_1 with 1 and the total 48.
			Assert.Contains("mision;1_1_1;1;48;", File.ReadAllText(Path.Combine(p.save, "metricas.txt")));
			Assert.True(File.Exists(Path.Combine(p.save, "estadisticas.txt")));
			// After a win, retry is off and next is on; the loss test asserts the opposite for
			// retry.
			Assert.False(Enabled("btn_reiniciar"));
			Assert.True(Enabled("btn_siguiente"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void ALostMissionSaysWhyPaysNoObjectiveAddsNoRankAndOffersTheRetry()
	{
		using (Play p = Jugar()) {
			float rank = SaveLoadData.loadFloat("rank", 0);
			PlayOut(p, false);
			// Lost by a bite: the objective and the total are both 0.
			Assert.True(p.Printed("final_text: MISSION FAILED") && p.Printed("objetivo_text: 0") && p.Printed("total_text: 0"));
			Assert.Equal(3, Metricas.played_mission_completada);
			Assert.True(Enabled("btn_reiniciar"));

			// Retry reloads the mission, and shooting person1 at height 1.1 gives the other way to
			// lose.
			p.Do("tap UIFinalGame reiniciar", "wait 1");
			p.Shoot(GameObject.Find("person1").GetComponent<PersonControl2>(), 1.1f);
			PlayOut(p, false);
			Assert.True(p.Printed("final_text: YOU SHOT A HUMAN"));
			// played_mission_completada differs with the way of losing: 3 for the bite, 2 for the
			// shot human.
			Assert.Equal(2, Metricas.played_mission_completada);
			// Neither loss changes the rank, while partidasjugadas still counts both runs.
			Assert.Equal(rank, SaveLoadData.loadFloat("rank", 0));
			Assert.Equal(2, SaveLoadData.loadInt("partidasjugadas", 0));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void TheTotalIsScaledByTheCoinMultiplierAndOnlyAWonRunWithinTheShotsIsPerfect()
	{
		using (Play p = First()) {
			int money = SaveLoadData.loadInt("money", 0);
			// multiplier_coins and the secret box amount are static fields, so they are set before
			// End for the result to read them.
			DeadHunter.multiplier_coins = 2;
			DeadHunter.secretbox_dinero_conseguido = 50;
			End(p, true, 3, 2, 2);
			Assert.True(p.Printed("total_text: 180")); // (25 + 3 x 10 + 2 x 5) x 2, and the box's 50 shown only
			// Money gets 130, the doubled total without the box's 50, which only appears in the
			// shown 180.
			Assert.Equal(money + 130, SaveLoadData.loadInt("money", 0));
			Assert.True(Result(p).ui_doble_coins.activeSelf && !Result(p).ui_resultado_perfect.activeSelf);

			p.Do("load room", "wait 1");
			DeadHunter.secretbox_dinero_conseguido = 0;
			// The same counts with 1 shot make the run perfect, and the perfect total printed is
			// 156.
			End(p, true, 3, 2, 1);
			Assert.True(p.Printed("ui_resultado_perfect_zombies: 1 zombies 1 shots!") && p.Printed("ui_resultado_perfect_total: 156"));
			Assert.Equal(money + 130 + 156, SaveLoadData.loadInt("money", 0));

			p.Do("load room", "wait 1");
			// A loss with 0 shots shows no perfect panel, and the 80 credited matches (3 x 10 + 2
			// x 5) x 2 without the 25 objective.
			End(p, false, 3, 2, 0);
			Assert.False(Result(p).ui_resultado_perfect.activeSelf);
			Assert.Equal(money + 130 + 156 + 80, SaveLoadData.loadInt("money", 0));
		}
	}

	[Fact]
	public void TheDoubleCoinsPromoOpensThePacksStoreOnTheSpecialTab()
	{
		using (Play p = Jugar(2)) {
			PlayOut(p);
			// On map 2 the won total is 108, and the promo shows it doubled as 216.
			Assert.True(p.Printed("total_text: 108") && p.Printed("doble_coins_text: (216)"));
			p.Do("tap UIFinalGame go_double_pack");
			// The tap instantiates the packs store, found by its clone name, which must open with
			// only the special tab shown.
			DHStorekit kit = GameObject.Find("uiIAPurchases(Clone)").GetComponent<DHStorekit>();
			Assert.True(kit.show_special_packs && !kit.show_gold_packs && !kit.show_money_packs);
		}
	}

	[Fact]
	public void ThePromoAndTheVideoStayOutOfTheTutorialMissionsAndOfADoubledGameAndTheVideoOfALoss()
	{
		using (Play p = First()) {
			// The first start's mission is the tutorial, where neither the promo nor the video
			// shows.
			End(p, true);
			Assert.False(Result(p).promo_doblecoins_obj.activeSelf || Result(p).extra_premio_obj.activeSelf);
			p.Do("tap UIFinalGame go_to_main_menu", "wait 1");
			Otra(p, 2, "1 1");
			End(p, false);
			// On map 2 a loss shows the promo but not the video.
			Assert.True(Result(p).promo_doblecoins_obj.activeSelf);
			Assert.False(Result(p).extra_premio_obj.activeSelf);
			// With coins already doubled, the retried and won run shows neither.
			DeadHunter.multiplier_coins = 2;
			p.Do("tap UIFinalGame reiniciar", "wait 1");
			End(p, true);
			Assert.False(Result(p).promo_doblecoins_obj.activeSelf || Result(p).extra_premio_obj.activeSelf);
		}
	}

	[Fact]
	public void TheRewardedVideoSaysWhenThereIsNoneAndCreditsMapTimesAHundredOnce()
	{
		using (Play p = Jugar(2)) {
			PlayOut(p);
			// The video's reward is shown before any tap; on map 2 it is +200.
			Assert.True(p.Printed("extra_premio_text: +200"));
			int money = SaveLoadData.loadInt("money", 0);
			// With no video available, the tap prints a notice, disables the reward button and
			// credits nothing.
			p.Do("tap UIFinalGame go_video_reward", "wait 1");
			Assert.True(p.Printed("extra_premio_title_text: NO VIDEO AVAILABLE"));
			Assert.False(GameObject.Find("extra_premio_obj").GetComponent<BoxCollider>().enabled);
			Assert.Equal(money, SaveLoadData.loadInt("money", 0));

			p.Do("tap UIFinalGame go_to_main_menu", "wait 1");
			SaveLoadData.saveInt("last_diary_day_unblocked_2", 1); // the won mission playable again
			Otra(p, 2, "1 1");
			PlayOut(p);
			money = SaveLoadData.loadInt("money", 0);
			// The mission won again offers the video, now available, and crediting it adds 200.
			SponsorPay.SponsorPayPlugin.testVideoAvailable = true;
			p.Do("tap UIFinalGame go_video_reward", "wait 1");
			Assert.True(p.Printed("Rewarded video shown") && p.Printed("extra_premio_title_text: EXTRA REWARD!"));
			Assert.Equal(money + 200, SaveLoadData.loadInt("money", 0));
			// Making a video available again shows that the reward is credited once per result,
			// because a second tap leaves money unchanged.
			SponsorPay.SponsorPayPlugin.testVideoAvailable = true;
			p.Do("tap UIFinalGame go_video_reward", "wait 1");
			Assert.Equal(money + 200, SaveLoadData.loadInt("money", 0));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void RetrySpendsOneHeartAndReloadsTheMissionAndWithoutHeartsShowsTheNotice()
	{
		using (Play p = Jugar()) {
			PlayOut(p, false);
			p.printed.Clear();
			// Two taps before the wait spend only one heart: hearts go to 8 and never to 7.
			p.Do("tap UIFinalGame reiniciar", "tap UIFinalGame reiniciar", "wait 1");
			Assert.True(p.Printed("hearts: 8") && !p.Printed("hearts: 7"));
			Assert.True(p.Printed("scene: room") && p.Find<AutoFireCS>());

			// Sets hearts straight to 0, so the next retry has none.
			EncryptedPlayerPrefs.SetInt("actual_hearts", 0);
			PlayOut(p, false);
			p.printed.Clear();
			p.Do("tap UIFinalGame reiniciar", "wait 1");
			// Without hearts the notice opens and no room scene loads, and both buttons stay
			// enabled so the player can choose again.
			Assert.True(p.Printed("NO MORE ENERGY") && p.Find<HeartsControl>().ui_more_energy.activeSelf);
			Assert.False(p.Printed("scene: room"));
			Assert.True(Enabled("btn_reiniciar") && Enabled("btn_siguiente"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void EveryThirdRetryPastTheTutorialOffersPowerUpsInsteadAndDecliningRetries()
	{
		using (Play p = First()) {
			// In the tutorial no offer appears: three lost runs, each retried, spend three hearts
			// and leave 7.
			for (int i = 0; i < 3; i++) {
				End(p, false);
				p.Do("tap UIFinalGame reiniciar", "wait 1");
			}
			Assert.Equal(7, EncryptedPlayerPrefs.GetInt("actual_hearts"));

			// Past the tutorial, two retries spend two hearts (down to 5), and the third retry is
			// held by the offer.
			SaveLoadData.saveInt("last_mission_number_unblocked", 6);
			for (int i = 0; i < 2; i++) {
				End(p, false);
				p.Do("tap UIFinalGame reiniciar", "wait 1");
			}
			End(p, false);
			UnityEngine.Random.seed = 3; // the radar cells' offer
			p.printed.Clear();
			p.Do("tap UIFinalGame reiniciar", "wait 1");
			Assert.NotNull(GameObject.Find("ui_offer_powerups(Clone)"));
			Assert.Equal(5, EncryptedPlayerPrefs.GetInt("actual_hearts"));
			// While the offer is open, the result's buttons are off and the mission has not
			// reloaded.
			Assert.False(Enabled("btn_reiniciar") || Enabled("btn_siguiente") || p.Printed("scene: room"));

			// Declining retries at once and only then spends the heart, so 5 becomes 4.
			p.Do("tap ui_offer_powerups rechazar_oferta", "wait 1");
			Assert.Equal(4, EncryptedPlayerPrefs.GetInt("actual_hearts"));
			Assert.True(p.Printed("scene: room"));
		}
	}

	[Fact]
	public void APowerUpOfferLeadsToThePacksOrToTheShop()
	{
		using (Play p = First()) {
			SaveLoadData.saveInt("last_mission_number_unblocked", 6);
			// Setting counter_show_offer_powerups to 2 lets this retry open the offer without two
			// earlier retries.
			DeadHunter.counter_show_offer_powerups = 2;
			End(p, false);
			UnityEngine.Random.seed = 1; // the hollow bullets' offer
			// show_iap must open the special packs and leave no bullets offer object behind.
			p.Do("tap UIFinalGame reiniciar", "tap ui_offer_powerups show_iap");
			Assert.True(GameObject.Find("uiIAPurchases").GetComponent<DHStorekit>().show_special_packs);
			Assert.Null(GameObject.Find("ui_offer_powerups_bullets(Clone)"));

			// The counter and seed are set again, so the second retry gives the same offer.
			DeadHunter.counter_show_offer_powerups = 2;
			UnityEngine.Random.seed = 1;
			p.Do("tap UIFinalGame reiniciar", "tap ui_offer_powerups show_shop", "wait 0.5");
			Assert.Equal("tienda", Application.loadedLevelName);
			// The shop opens on one of the ids 12, 13, 14 or 16, whichever the seeded offer picks.
			Assert.Contains(p.Find<WeaponShopControl>().ID_WEAPON, new[] { 12, 13, 14, 16 });
		}
	}

	[Fact]
	public void TheResultLeadsToTheMenuOrTheUpgrades()
	{
		using (Play p = Jugar()) {
			PlayOut(p);
			// From a won result the menu button loads main; from a lost one the upgrades button
			// loads improveweapon.
			p.Do("tap UIFinalGame go_to_main_menu", "wait 0.5");
			Assert.Equal("main", Application.loadedLevelName);
			Otra(p, 1, "1 2");
			PlayOut(p, false);
			p.Do("tap UIFinalGame go_to_improve_weapon");
			Assert.Equal("improveweapon", Application.loadedLevelName);
		}
	}

	[Fact]
	public void ALentWeaponMissionOpensTheLentWeaponOfferElseItsOneTimeOfferWhenDueAndTheShopOnIt()
	{
		// Saving 4 for last_diary_day_unblocked_1 lets mission 1 4 be tapped; losing it opens the
		// lent-weapon offer rather than the one-time offer, and retry stays off.
		using (Play p = Jugar(1, "1 4", "last_diary_day_unblocked_1=4")) {
			PlayOut(p, false);
			Assert.NotNull(GameObject.Find("ui_arma_cedida(Clone)"));
			Assert.Null(GameObject.Find("ui_ontimeoffer(Clone)"));
			Assert.False(Enabled("btn_reiniciar"));
			p.Do("tap UIFinalGame go_to_weapon_shop", "wait 0.5");
			// The weapon shop opens on the lent weapon, id 3.
			Assert.Equal(3, p.Find<WeaponShopControl>().ID_WEAPON);
			// the next mission, with the player's own weapon, is no lent-weapon mission
			p.Do("tap WeaponShopControl atras", "tap WeaponShopControl atras", "wait 1");
			// Back to day 1, so that mission 1 1, with the player's own weapon, is played.
			SaveLoadData.saveInt("last_diary_day_unblocked_1", 1);
			Otra(p, 1, "1 1");
			PlayOut(p, false);
			Assert.Null(GameObject.Find("ui_arma_cedida(Clone)"));
			Assert.True(Enabled("btn_reiniciar"));

			// Two games played and mission 1 4 again, after a restart that reads these values; a
			// win now brings the one-time offer.
			SaveLoadData.saveInt("partidasjugadas", 2);
			SaveLoadData.saveInt("last_diary_day_unblocked_1", 4);
			Engine.Quit();
			p.Restart();
			p.Do("wait 3");
			Otra(p, 1, "1 4");
			admobScript.testAdAvailable = true;
			PlayOut(p);
			Assert.NotNull(GameObject.Find("ui_ontimeoffer(Clone)"));
			Assert.False(p.Printed("Interstitial ad shown")); // never with an offer
			p.Do("tap UIFinalGame go_to_main_menu", "wait 1");
			// Going to the menu sets offerToShow to 0, and the offer stays open there.
			Assert.Equal(0, LoadOneTimeOffer.offerToShow);
			Assert.NotNull(GameObject.Find("ui_ontimeoffer(Clone)"));
		}
	}

	[Fact]
	public void ACommunityLevelPaysItsDifficultyUntilTestedAndGoesBackToTheLevels()
	{
		// Jugar(0) stops at the menu, and the level is copied into myLocalScenes under the code
		// AB12, which ServerMaps then loads.
		using (Play p = Jugar(0)) {
			int money = SaveLoadData.loadInt("money", 0);
			Directory.CreateDirectory(p.save + "/myLocalScenes");
			string[] level = File.ReadAllLines(Path.Combine(Engine.ResourcesRoot, "scenes/1/1/mission_1_1_1.txt"));
			// Appends a difficulty of 100 and a tag to the level's first line.
			level[0] += ";difficulty;100;tag;2";
			File.WriteAllLines(p.save + "/myLocalScenes/AB12.txt", level);
			// The level is played twice, and money must equal money + 100 both times, so only the
			// first run, before AB12_tested is set, pays.
			for (int i = 0; i < 2; i++) {
				p.Do("load ServerMaps", "wait 1", "tap textinput type AB12", "tap ui_download_level press_download", "wait 1");
				PlayOut(p);
				Assert.Equal(money + 100, SaveLoadData.loadInt("money", 0));
				Assert.Equal(1, PlayerPrefs.GetInt("AB12_tested"));
				p.Do("tap UIFinalGame go_to_main_menu", "wait 1");
				// Leaving a community level returns to ServerMaps, and partidasjugadas stays 0
				// after both runs.
				Assert.Equal("ServerMaps", Application.loadedLevelName);
			}
			Assert.Equal(0, SaveLoadData.loadInt("partidasjugadas", 0));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void HeartsComeBackOneAPeriodUpToTheMaximumAndAreShown()
	{
		using (Play p = First()) {
			// last_heart_time is set two 30-minute periods and 100 s back. Two hearts return (5 to
			// 7) and the mission spends one (6). The time moves forward two periods to now - 100,
			// which keeps the 100 s already elapsed.
			int now = (int)ConvertTime.convert_seconds(DateTime.Now);
			EncryptedPlayerPrefs.SetInt("actual_hearts", 5);
			EncryptedPlayerPrefs.SetInt("last_heart_time", now - 2 * 30 * 60 - 100);
			Engine.Quit();
			p.Restart();
			p.Do("wait 3");
			Otra(p, 1, "1 1");
			Assert.True(p.Printed("hearts: 7") && p.Printed("hearts: 6"));
			Assert.Equal(now - 100, EncryptedPlayerPrefs.GetInt("last_heart_time"));
			p.printed.Clear();
			PlayOut(p, false);
			Assert.True(p.Printed("hearts: 6"));

			// Nine periods would give 6 + 9 = 15, but hearts stop at 10.
			EncryptedPlayerPrefs.SetInt("last_heart_time", now - 9 * 30 * 60);
			p.printed.Clear();
			p.Do("wait 1");
			Assert.True(p.Printed("hearts: 10"));
			Assert.Equal(10, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		}
	}
}
