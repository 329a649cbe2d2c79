/*
 * Plays missions from the menu of a second start and checks the in-game extras. These are each
 * power-up's confirm panel, cost, effect and timer, the buy panel's currency rules, pause and its
 * refusals, the helicopter and car missions, and the timed pop-ups and overlays. Every test builds
 * its run through Mission, which boots twice, lets a caller's setup edit the save while the menu
 * is up, then opens the missions scene and taps a mission. Results are read back from the save,
 * from printed label lines and from static fields on DeadHunter and Time, and each test checks
 * that the engine logged no errors.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ExtrasTests
{
	// Second start: boot, the save set as the test needs it in the menu, the missions scene, the mission (type, number) tapped.
	static Play Mission(Action setup = null, string mision = "1 1", string more = "wait 0.5")
	{
		// The first start takes the tutorial path, so quitting and restarting is what brings the
		// menu up.
		Play p = new Play();
		p.Do("wait 3");
		Engine.Quit();
		p.Restart();
		p.Do("wait 3");
		// setup runs after the second boot, so the values it saves override whatever the boot
		// seeded, yet before the missions scene reads them; a null setup changes nothing.
		if (setup != null) setup();
		p.Do("tap MenuControl load_next_scene", "wait 0.5");
		// mision is the type and number as two words, e.g. "3 3"; more runs after the tap, so
		// tests that need play underway pass a longer wait such as "wait 3".
		p.Do("tap MissionsControl play " + mision, more);
		return p;
	}

	// The special missions opened up to the helicopter one (1-3-3) or the car one (1-3-4).
	static Action Especiales(int n)
	{
		// The lambda is returned unrun; Mission invokes it as setup once the boot has finished, so
		// the boot cannot overwrite it.
		return () => SaveLoadData.saveInt("last_special_day_unblocked_1", n);
	}

	// the tint's colour, its pulsing alpha left out
	static Color Tinte(AutoFireCS af)
	{
		Color c = af.fx_freeze.GetComponent<fxfreezeloop>().mymaterial.GetColor("_TintColor");
		// The three-argument Color sets alpha to 1, so two tints compare equal whatever the pulse
		// is at that moment.
		return new Color(c.r, c.g, c.b);
	}

	[Fact]
	public void HollowBulletsAreAskedThenKillWithACriticalForTheirTimeAndTheCountIsSaved()
	{
		using (Play p = Mission()) {
			AutoFireCS af = p.Find<AutoFireCS>();
			// The tap only opens the confirm panel and stops time; the bullet is spent on
			// activate_powerup, which takes the saved count down to 2.
			p.Do("tap AutoFireCS activate_bullet_hollow");
			Assert.True(af.ui_aceptar_powerup.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(p.Printed("aceptar_powerup_text: ARE YOU SURE YOU WANT TO USE HOLLOW BULLETS?"));
			p.Do("tap AutoFireCS activate_powerup");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(8.1f, DeadHunter.multiplier_bullet_hollow);
			Assert.Equal(2, SaveLoadData.loadInt("bullets_hollow", 0));
			p.Do("wait 0.1");
			Assert.Equal(Color.red, Tinte(af));
			p.Shoot(Play.Person(0), 0.4f); // the legs: 40 x 0.5 x 8.1 and a critical
			Play.Until(() => Play.Person(0).isdead, 3); // the last one dies when the kill cam lands
			Assert.True(af.criticalhitUI.ui.activeSelf);
			p.Do("wait 10");
			// Both printed timer labels show the countdown ran from 9s down to 1s within the ten
			// seconds, after which the multiplier is back to 1.
			Assert.True(p.Printed("bullets_timer_hollow: 9s") && p.Printed("bullets_timer_hollow: 1s"));
			Assert.Equal(1f, DeadHunter.multiplier_bullet_hollow);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void TheSpankyBarSlowsAndTintsTheZombiesForItsTimeThenAllIsBack()
	{
		using (Play p = Mission(null, "1 1", "wait 3")) {
			AutoFireCS af = p.Find<AutoFireCS>();
			// n is read, not fixed, so the test holds whatever count the boot seeded.
			int n = SaveLoadData.loadInt("spankys", 0);
			p.Do("tap AutoFireCS activate_spanky", "tap AutoFireCS activate_powerup");
			Assert.Equal(n - 1, SaveLoadData.loadInt("spankys", 0));
			// The position is taken after the slow has started, so the one-second distance
			// measures only slowed walking.
			Vector3 z = Play.Person(0).transform.position;
			p.Do("wait 1");
			Assert.Equal(0.15f, Vector3.Distance(z, Play.Person(0).transform.position), 2); // 0.5 a second x 0.3
			Assert.Equal(new Color(1f, 0.6f, 0.2f), Play.Person(0).GetComponentInChildren<Renderer>().material.color);
			Assert.Equal(new Color(0.4f, 0.8f, 1f), Tinte(af));
			// 8.8 s after the 1 s wait is 9.8 s into the effect, still on; 0.3 s more passes 10 s
			// and the overlay is off, which brackets a ten-second duration.
			p.Do("wait 8.8");
			Assert.True(af.fx_freeze.activeSelf);
			p.Do("wait 0.3");
			Assert.False(af.fx_freeze.activeSelf);
			Assert.Equal(Color.white, Play.Person(0).GetComponentInChildren<Renderer>().material.color);
			z = Play.Person(0).transform.position;
			p.Do("wait 1");
			// Back to the full 0.5 a second, against 0.15 while slowed.
			Assert.Equal(0.5f, Vector3.Distance(z, Play.Person(0).transform.position), 2);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void ARadarCellShowsThePersonsInPlaceOfTheWeaponForItsTime()
	{
		using (Play p = Mission()) {
			AutoFireCS af = p.Find<AutoFireCS>();
			p.Do("tap AutoFireCS activate_radar", "tap AutoFireCS activate_powerup", "wait 0.2");
			Assert.True(p.Printed("radar_text: 2"));
			Assert.Equal(2, SaveLoadData.loadInt("radarcells", 0));
			// The overlay counts the one zombie and the one human of mission 1-1.
			Assert.True(p.Printed("radarcells_game(Clone): 1 ZOMBIES / 1 HUMANS"));
			Assert.True(af.weapon_object_radar.activeSelf);
			Assert.False(af.weapon_object.activeSelf);
			Assert.False(af.btn_fire.activeSelf);
			// While the radar is up, the zombie is frozen and coloured red and the human green,
			// and the weapon and fire button give way to the radar view.
			Assert.True(Play.Person(0).congelado);
			Assert.Equal(Color.red, Play.Person(0).GetComponentInChildren<Renderer>().material.color);
			Assert.Equal(Color.green, Play.Person(1).GetComponentInChildren<Renderer>().material.color);
			// 10.5 s passes the radar's time: its last printed second is 1s, and the weapon, fire
			// button, colour and movement all come back.
			p.Do("wait 10.5");
			Assert.True(p.Printed("radar_timer_text: 1s"));
			Assert.False(af.weapon_object_radar.activeSelf);
			Assert.True(af.weapon_object.activeSelf);
			Assert.True(af.btn_fire.activeSelf);
			Assert.False(Play.Person(0).congelado);
			Assert.Equal(Color.white, Play.Person(0).GetComponentInChildren<Renderer>().material.color);
			Assert.Empty(Engine.Errors);
		}
		using (Play p = Mission(Especiales(2), "3 2")) { // three to save: no weapon swap, before or after the radar
			AutoFireCS af = p.Find<AutoFireCS>();
			// The swap button stays hidden after the radar as well: ending the radar must not show
			// it in a mission that starts without it.
			Assert.False(af.btn_cambiarweapon.activeSelf);
			p.Do("tap AutoFireCS activate_radar", "tap AutoFireCS activate_powerup", "wait 10.5");
			Assert.True(af.btn_fire.activeSelf);
			Assert.False(af.btn_cambiarweapon.activeSelf);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void AHelperDogRunsToTheZombieAndBitesItAndWithNoDogLeftTheLogInNoticeOpens()
	{
		// One dog is saved in setup, so the first press spends it and the later press finds none.
		using (Play p = Mission(() => SaveLoadData.saveInt("dogs_received", 1))) {
			AutoFireCS af = p.Find<AutoFireCS>();
			p.Do("tap AutoFireCS activate_dog_helper");
			Assert.True(p.Printed("aceptar_powerup_text: ARE YOU SURE YOU WANT TO USE A HELPER DOG?"));
			Assert.Equal(0f, Time.timeScale);
			p.Do("tap AutoFireCS activate_powerup");
			Assert.Equal(0, SaveLoadData.loadInt("dogs_received", 1));
			dogControl dog = p.Find<dogControl>();
			// parado turns true once the dog holds the zombie; the second argument bounds the
			// wait.
			Play.Until(() => Play.Person(0).parado, 5);
			Assert.True((dog.transform.position - Play.Person(0).transform.position).magnitude < 1.5f);
			Assert.True(dog.doganimation.IsPlaying("bite"));
			Vector3 z = Play.Person(0).transform.position;
			p.Do("wait 4");
			Assert.Equal(z, Play.Person(0).transform.position); // held while bitten
			p.Do("wait 1.5", "tap AutoFireCS activate_radar", "tap AutoFireCS activate_powerup", "wait 0.5", "tap AutoFireCS activate_radar", "wait 0.5");
			Assert.False(Play.Person(0).parado); // the dog sent away bites no more, though the radar unfroze it
			p.Do("wait 3");
			Assert.False(dog.gameObject.activeSelf);
			Assert.NotEqual(z, Play.Person(0).transform.position);
			p.Do("tap AutoFireCS activate_dog_helper");
			// With no dog left, the press opens the log-in notice instead of the confirm panel,
			// and time stays stopped until it is closed.
			Assert.True(p.Printed("mensaje: REQUEST FREE DOGS TO YOUR FACEBOOK FRIENDS IN THE MAIN MENU"));
			Assert.Equal(0f, Time.timeScale);
			Assert.True(af.login_to_fb_opened);
			p.Do("tap DHFacebookInGame close");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(af.login_to_fb_opened);
			// Closing must destroy the notice object, not just hide it.
			Assert.Null(p.Find<DHFacebookInGame>());
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void WithNoneLeftTheBuyPanelAsksThePriceEnoughGoldBuysAndUsesItTooLittleOpensTheStore()
	{
		// Gold 7 against a spanky price of 5 is enough for one buy, and the 2 left is too little
		// for hollow bullets.
		using (Play p = Mission(() => { SaveLoadData.saveInt("spankys", 0); SaveLoadData.saveInt("bullets_hollow", 0); SaveLoadData.saveInt("gold", 7); })) {
			AutoFireCS af = p.Find<AutoFireCS>();
			p.Do("tap AutoFireCS activate_spanky");
			Assert.True(af.ui_comprar_mas.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(p.Printed("ui_comprar_mas_title: YOU DON'T HAVE ANY SPANKY BAR"));
			Assert.True(p.Printed("ui_comprar_mas_gold_value: 5"));
			Assert.True(af.ui_comprar_mas_gold_icon.activeSelf && !af.ui_comprar_mas_money_icon.activeSelf);
			// Buying takes 5 gold (7 → 2) and adds a pack of 5, then spends one at once, leaving
			// 4, with time back to 1.
			p.Do("tap AutoFireCS comprar_una_mas");
			Assert.Equal(2, SaveLoadData.loadInt("gold", 0));
			Assert.Equal(4, SaveLoadData.loadInt("spankys", 0)); // a pack of 5, one used
			Assert.True(p.Printed("spankys_timer_text: "));
			Assert.False(af.ui_comprar_mas.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			// With 2 gold, buying the hollow bullets opens the store instead, charges nothing and
			// hides the panel.
			p.Do("tap AutoFireCS activate_bullet_hollow", "tap AutoFireCS comprar_una_mas");
			Assert.NotNull(p.Find<DHStorekit>());
			Assert.False(af.ui_comprar_mas.activeSelf);
			Assert.Equal(2, SaveLoadData.loadInt("gold", 0));
			// Closing the store brings the buy panel back, and no_activate_powerup then closes it
			// and restarts time.
			p.Do("tap DHStorekit close_store");
			Assert.True(af.ui_comprar_mas.activeSelf);
			p.Do("tap AutoFireCS no_activate_powerup");
			Assert.False(af.ui_comprar_mas.activeSelf);
			Assert.Equal(1f, Time.timeScale);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void PauseStopsTimeShowsTheGoalResumesAndQuitsToTheMenuRecordingTheQuit()
	{
		using (Play p = Mission(null, "1 1", "wait 3")) {
			p.Do("tap AutoFireCS pause", "wait 0.2");
			Assert.Equal(0f, Time.timeScale);
			// status_game reads 99 while paused and 2 in play; the pause screen prints the goal
			// and the zombies left.
			Assert.Equal(99, DeadHunter.status_game);
			Assert.True(p.Printed("zombieslefttext: 1 zombie left"));
			Assert.True(p.Printed("mission_description: Kill one zombie before a human dies"));
			Vector3 z = Play.Person(0).transform.position;
			p.Do("wait 2");
			Assert.Equal(z, Play.Person(0).transform.position);
			p.Do("tap pause reanudar", "wait 0.5");
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(2, DeadHunter.status_game);
			Assert.Null(GameObject.Find("pause"));
			Assert.NotEqual(z, Play.Person(0).transform.position);
			// The harness's pause and resume commands leave time at 0 while the pause screen is
			// up; the screen's reanudar button is what resumed it above.
			p.Do("pause", "resume", "wait 0.2");
			Assert.Equal(0f, Time.timeScale);
			p.Do("tap pause menuprincipal", "wait 0.5");
			Assert.Equal("main", Application.loadedLevelName);
			Assert.Equal(1f, Time.timeScale);
			// Quitting appends a record to metricas.txt in the persistent data folder; only the
			// mission's part of the line is matched.
			Assert.Contains("mision;1_1_1;4;", File.ReadAllText(Path.Combine(Application.persistentDataPath, "metricas.txt")));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void TheHelicopterCarriesThePlayerAndTheCarDrivesBothSlowedByTheSpankyAndStoppedAtTheEnd()
	{
		// The longer first wait lets the helicopter get moving before the first measure.
		using (Play p = Mission(Especiales(3), "3 3", "wait 4.5")) {
			AutoFireCS af = p.Find<AutoFireCS>();
			Transform h = p.Find<HelicopterController>().transform;
			Assert.Equal(2, DeadHunter.status_game);
			Vector3 a = h.position;
			p.Do("wait 0.2");
			Assert.Equal(1f, Vector3.Distance(a, h.position), 2); // 5 a second
			Assert.True(Vector3.Distance(h.position, af.player.position) < 0.2f); // a frame behind
			p.Do("tap AutoFireCS activate_spanky", "tap AutoFireCS activate_powerup");
			a = h.position;
			p.Do("wait 1");
			// With the spanky on, the helicopter covers 1.5 a second, the same 0.3 factor that
			// takes the zombies from 0.5 to 0.15.
			Assert.Equal(1.5f, Vector3.Distance(a, h.position), 2);
			// Once the status is 4 (the end), a further second must move neither vehicle.
			Play.Until(() => DeadHunter.status_game == 4, 30);
			a = h.position;
			p.Do("wait 1");
			Assert.Equal(a, h.position);
			Assert.Empty(Engine.Errors);
		}
		using (Play p = Mission(Especiales(4), "3 4", "wait 1")) {
			Transform c = p.Find<AICar>().transform;
			Vector3 a = c.position;
			p.Do("wait 1");
			Assert.Equal(8f, Vector3.Distance(a, c.position), 2);
			Play.Until(() => DeadHunter.status_game == 4, 30);
			a = c.position;
			p.Do("wait 1");
			Assert.Equal(a, c.position);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void EffectsPlaceTheWeatherLightFadeTheRadarOverlayAndShowTheHeadshotPopUp()
	{
		using (Play p = Mission()) {
			AutoFireCS af = p.Find<AutoFireCS>();
			LightVolumeWeather lw = p.Find<LightVolumeWeather>();
			Assert.Equal(lw.weathers_pos[0].position, lw.trlight.position); // sunny
			Assert.Equal(0.3f, lw.shadow_volume.ShadowColor.a);
			initialdetector id = p.Find<initialdetector>();
			// The detector's radar overlay fades in, above 0.3 alpha at 2.5 s; by 4.5 s the
			// detector is off and its alpha is back at 0.
			Assert.False(id.objecttohide.activeSelf);
			p.Do("wait 2.5");
			Assert.True(id.RadarMaterial.color.a > 0.3f);
			p.Do("wait 2");
			Assert.False(id.gameObject.activeSelf);
			Assert.Equal(0f, id.RadarMaterial.color.a);
			// 1.6 hits the head, where 0.4 hit the legs in the hollow-bullet test, so the headshot
			// pop-up follows the kill.
			p.Shoot(Play.Person(0), 1.6f);
			Play.Until(() => af.fx_headshot.title.renderer.enabled, 3); // when the kill cam lands
			Assert.True(af.fx_headshot.icon.renderer.enabled);
			// The title stays up 1.9 s after it appears and is gone by 2.1 s.
			p.Do("wait 1.9");
			Assert.True(af.fx_headshot.title.renderer.enabled);
			p.Do("wait 0.2");
			Assert.False(af.fx_headshot.title.renderer.enabled);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void APowerUpLastsItsTimeIsNotTakenTwiceAtOnceAndTheSpankyKeepsTheRadarOff()
	{
		using (Play p = Mission()) {
			AutoFireCS af = p.Find<AutoFireCS>();
			int n = SaveLoadData.loadInt("bullets_hollow", 0), r = SaveLoadData.loadInt("radarcells", 0);
			// The second press comes while the bullets are on, so it opens no panel and spends
			// nothing: time stays at 1 and the count drops by one only.
			p.Do("tap AutoFireCS activate_bullet_hollow", "tap AutoFireCS activate_powerup", "tap AutoFireCS activate_bullet_hollow");
			Assert.Equal(1f, Time.timeScale); // the second press, while on, asks nothing
			Assert.Equal(n - 1, SaveLoadData.loadInt("bullets_hollow", 0));
			// The multiplier still holds at 9.8 s and is gone at 10.1 s: the bullets last ten
			// seconds.
			p.Do("wait 9.8");
			Assert.Equal(8.1f, DeadHunter.multiplier_bullet_hollow);
			p.Do("wait 0.3");
			Assert.Equal(1f, DeadHunter.multiplier_bullet_hollow);
			// While the spanky is on, the radar button's collider is off, so the radar tap does
			// nothing; the collider comes back after the spanky's time.
			p.Do("tap AutoFireCS activate_spanky", "tap AutoFireCS activate_powerup", "tap AutoFireCS activate_radar");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(af.button_radar_sprite.collider.enabled);
			p.Do("wait 10.2");
			Assert.True(af.button_radar_sprite.collider.enabled);
			p.Do("tap AutoFireCS activate_radar");
			Assert.True(af.ui_aceptar_powerup.activeSelf);
			// Opening the radar's panel again spends no cell until it is confirmed.
			Assert.Equal(r, SaveLoadData.loadInt("radarcells", 0));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void TheBuyPanelChargesOnlyWhenThereIsEnoughOfTheItemsCurrency()
	{
		// Gold 4 is exactly the hollow bullets' price and below the spanky's 5.
		using (Play p = Mission(() => { SaveLoadData.saveInt("bullets_hollow", 0); SaveLoadData.saveInt("spankys", 0); SaveLoadData.saveInt("gold", 4); })) {
			p.Do("tap AutoFireCS activate_bullet_hollow", "tap AutoFireCS comprar_una_mas");
			Assert.Equal(0, SaveLoadData.loadInt("gold", -1)); // exactly the price buys
			// A pack of 5 with one spent at once leaves 4, and the bullets' multiplier is on.
			Assert.Equal(4, SaveLoadData.loadInt("bullets_hollow", 0));
			Assert.Equal(8.1f, DeadHunter.multiplier_bullet_hollow);
			p.Do("tap AutoFireCS activate_spanky", "tap AutoFireCS comprar_una_mas");
			Assert.NotNull(p.Find<DHStorekit>()); // paid in gold: plenty of money does not buy it
			// Money stays untouched.
			Assert.Equal(999999888, SaveLoadData.loadInt("money", 0));
			Assert.Equal(0, SaveLoadData.loadInt("spankys", -1));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void PauseIsRefusedOverAnotherPanelOrAfterTheEndAndResumeGivesBackTheGamesTimeScale()
	{
		using (Play p = Mission(null, "1 1", "wait 3")) {
			p.Do("tap AutoFireCS activate_dog_helper", "pause"); // no dog: the log-in notice
			Assert.Null(GameObject.Find("pause"));
			// Two pause taps must leave a single ControlPause: the second is refused while one is
			// open.
			p.Do("tap DHFacebookInGame close", "tap AutoFireCS pause", "tap AutoFireCS pause", "wait 0.2");
			Assert.Single(UnityEngine.Object.FindObjectsOfType<ControlPause>());
			// Resume restores DeadHunter.TimeScaleGame rather than 1, so a game scale of 0.5 comes
			// back as 0.5; the scale is reset before play goes on.
			DeadHunter.TimeScaleGame = 0.5f;
			p.Do("tap pause reanudar");
			Assert.Equal(0.5f, Time.timeScale);
			DeadHunter.TimeScaleGame = 1f;
			p.Shoot(Play.Person(0), 1.6f);
			// After the end (status 4), the harness pause is refused as well.
			Play.Until(() => DeadHunter.status_game == 4, 3);
			p.Do("pause", "wait 0.2");
			Assert.Null(GameObject.Find("pause"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void APopUpShownAgainWithinItsTimeStaysItsFullTimeFromTheLastShow()
	{
		using (Play p = Mission()) {
			AutoFireCS af = p.Find<AutoFireCS>();
			// Shown again at 1 s, the critical-hit pop-up is still up at 2 s and gone at 2.6 s, so
			// its time restarts at the last show.
			p.Do("tap CriticalHitUI show", "wait 1", "tap CriticalHitUI show", "wait 1");
			Assert.True(af.criticalhitUI.ui.activeSelf);
			p.Do("wait 0.6");
			Assert.False(af.criticalhitUI.ui.activeSelf);
			// animar is called directly; the second call at 1.5 s keeps the title up at 3 s and
			// off by 3.6 s.
			af.fx_headshot.animar(Vector3.zero, Vector3.forward, 1f);
			p.Do("wait 1.5");
			af.fx_headshot.animar(Vector3.zero, Vector3.forward, 1f);
			p.Do("wait 1.5");
			Assert.True(af.fx_headshot.title.renderer.enabled);
			p.Do("wait 0.6");
			Assert.False(af.fx_headshot.title.renderer.enabled);
			Assert.Empty(Engine.Errors);
		}
	}
}
