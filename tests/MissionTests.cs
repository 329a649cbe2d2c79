/*
 * Plays whole missions through the Play harness, checking what the game shows and saves. Scripted
 * steps such as waits, touches and taps on named methods drive the scenes. The tests then read
 * printed UI text, scene names, static game state and saved progress. Mission builds the common
 * start: a first session boots straight into the tutorial mission in room and applies any saved
 * progress and setup. A restart then goes through the menu and the missions scene and taps a
 * mission of region 1. Most tests end by asserting that Engine.Errors is empty.
 */
using System;
using UnityEngine;
using Xunit;

public class MissionTests
{
	// Second start: boot, the menu's play button, the missions scene, the mission tapped
	// (missions 1-1-1 .. 1-1-n unlocked for n > 1).
	static Play Mission(int n = 1, string more = "wait 0.5", Action setup = null)
	{
		Play p = new Play();
		p.Do("wait 3");
		Assert.Equal("room", Application.loadedLevelName); // the first start's tutorial mission
		Assert.Empty(Engine.Errors);
		// Saving n as the last unlocked diary id opens missions 1 to n on the second start. With n
		// of 1 nothing is saved, and mission 1 is open anyway.
		if (n > 1) SaveLoadData.saveInt("last_diary_day_unblocked_1", n);
		// setup runs in the first session, so its saved values are already in place when the
		// restart reads them.
		if (setup != null) setup();
		// Quitting and restarting gives a second start over the same saved data, which is how the
		// progress saved above reaches the missions scene.
		Engine.Quit();
		p.Restart();
		// The caller's more is appended as the last step, so a test can add a longer wait or
		// another tap after the mission is chosen.
		p.Do("wait 3", "tap MenuControl load_next_scene", "wait 0.5", "tap MissionsControl play 1 " + n, more);
		return p;
	}

	[Fact]
	public void ChoosingAMissionShowsTheUnlockedOnesAndOpensTheTappedOne()
	{
		// With only mission 1 open, the extra tap on mission 2 lands on a locked mission.
		using (Play p = Mission(1, "tap MissionsControl play 1 2")) {
			Assert.True(p.Printed("maps_text: 1 JACKSONVILLE\n2 SAVANNAH LOCKED"));
			Assert.True(p.Printed("missions_text: JACKSONVILLE\n1: 1\n2:\n3:\n4:"));
			// One heart is spent for the mission played, leaving 9 shown.
			Assert.True(p.Printed("hearts: 9"));
			Assert.False(p.Printed("hearts: 8")); // the second tap, on a locked mission, spent nothing
			p.Do("wait 0.5");
			Assert.Equal("room", Application.loadedLevelName);
			Assert.Equal(1, LoadMission.last_number_mission_played);
			Assert.Equal(1, LoadMission.last_type_mission_selected);
			Assert.Equal("Shoot the zombie", LoadMission.mission_description);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void TheMissionStartsOnItsSpawnWithItsWeaponAndPanelsPlaysTheIntroAndSetsTheZombiesGoing()
	{
		using (Play p = Mission(2)) {
			AutoFireCS af = p.Find<AutoFireCS>();
			// Mission 2 places the player at spawn 1, with the rifle active and the secondary
			// weapon hidden.
			Assert.Equal(new Vector3(0, 1.6f, 4), af.player.position); // spawn 1
			Assert.Equal("rifle_hunting_game(Clone)", af.weapon_object.name);
			Assert.True(af.weapon_object.activeSelf);
			Assert.False(af.weapon_object_secundaria.activeSelf);
			Assert.True(p.Printed("gui_bullets_remain: 5/5"));
			// Two zombies are objectives, and the humans panel stays hidden when only one human
			// loss is allowed.
			Assert.True(p.Printed("zombies_uipanel_counter: 2"));
			Assert.False(af.humans_uipanel_obj.activeSelf); // one human loss allowed: no panel
			// The intro runs on the CameraCuerda camera under PathSpawnsCameras. The player camera
			// stays off until about 4 s in, when status_game becomes 2.
			Assert.True(GameObject.Find("PathSpawnsCameras/CameraCuerda").GetComponent<Camera>().enabled);
			Assert.False(af.camaraplayer.enabled);
			// The first person's position is kept so the later check can show the zombies started
			// walking after the intro.
			Vector3 z = Play.Person(0).transform.position;
			p.Do("wait 4");
			Assert.True(af.camaraplayer.enabled);
			Assert.Equal(2, DeadHunter.status_game);
			p.Do("wait 2");
			Assert.NotEqual(z, Play.Person(0).transform.position);
			// This mission prints an empty tutorial text.
			Assert.True(p.Printed("tutorial_text: "));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void DraggingAimsMovingStaysWithinTheSpawnAndZoomFollowsTheSlider()
	{
		using (Play p = Mission()) {
			AutoFireCS af = p.Find<AutoFireCS>();
			p.Do("touch down 500 400", "touch move 1500 400", "touch up");
			Assert.Equal(190f, af.player.eulerAngles.y, 1); // 1000 px across: 10 degrees
			// One second of moving left stops at x = -3, within the spawn.
			p.Do("tap AutoFireCS StartMoveLeft", "wait 1", "tap AutoFireCS StopMove");
			Assert.Equal(-3f, af.player.position.x, 2);
			// fov0 is the unzoomed view, which leaving zoom must bring back.
			float fov0 = af.camaraplayer.fieldOfView;
			p.Do("tap AutoFireCS cambiazoom", "wait 0.5");
			Assert.True(DeadHunter.iszoom);
			Assert.True(af.scrollzoombar.gameObject.activeSelf);
			// fov is the zoomed view with the slider where zoom mode put it.
			float fov = af.camaraplayer.fieldOfView;
			// The slider at 1 widens the view and shows 5.0x. Back at 0 it returns to fov and
			// shows 8.0x, so the low end of the slider is the strongest zoom.
			p.Do("touch down 900 300", "tap scrollzoombar drag 1", "touch up");
			Assert.True(af.camaraplayer.fieldOfView > fov);
			Assert.True(p.Printed("scroolzoomtext: 5.0x")); // the rifle's widest scope view
			p.Do("touch down 900 300", "tap scrollzoombar drag 0", "touch up");
			Assert.Equal(fov, af.camaraplayer.fieldOfView, 2);
			Assert.True(p.Printed("scroolzoomtext: 8.0x")); // its upgraded zoom
			p.Do("tap AutoFireCS cambiazoom", "wait 0.5");
			Assert.False(DeadHunter.iszoom);
			Assert.Equal(fov0, af.camaraplayer.fieldOfView, 2);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void AShotHitsWhatIsAimedAtCountsTheKillSpendsARoundReloadsAndSwapsTheWeapon()
	{
		// Waiting 4 s lets the intro end before shooting.
		using (Play p = Mission(2, "wait 4")) {
			// A shot at height 1.6 on the first person is a headshot. It kills that zombie, leaves
			// the second alive and spends one round of five.
			p.Shoot(Play.Person(0), 1.6f);
			Assert.True(Play.Person(0).isdead);
			Assert.False(Play.Person(1).isdead);
			Assert.Equal(1, DeadHunter.zombies_objetivo);
			Assert.Equal(1, DeadHunter.headshots);
			Assert.True(p.Printed("gui_bullets_remain: 4/5"));
			p.Do("wait 0.5");
			// The zombie counter shows the kill only after a short wait.
			Assert.True(p.Printed("zombies_uipanel_counter: 1"));
			// Zoom is left before the manual reload. The 0.8 s wait covers 0.25 s plus 0.5 s for
			// the one missing round.
			p.Do("tap AutoFireCS cambiazoom", "wait 0.5", "tap AutoFireCS recarga_manual", "wait 0.8");
			Assert.Equal(5, p.Find<AutoFireCS>().bullets_remain); // 0.25 s + 0.5 s a round
			// The swap selects the secondary weapon id and shows its full 8 rounds.
			p.Do("wait 0.5", "tap AutoFireCS swap_weapon", "wait 1");
			Assert.Equal(Weapon.id_arma_secundaria, Weapon.id_arma_selected);
			Assert.True(p.Printed("gui_bullets_remain: 8/8"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void AZombieThatReachesTheHumanBitesItAndTheMissionFails()
	{
		using (Play p = Mission()) {
			// No shot is fired, so within 40 s a zombie reaches the human and status_game turns to
			// 4.
			Play.Until(() => DeadHunter.status_game == 4, 40);
			Assert.True(p.Printed("ui_sms: HUMAN ATTACKED!!"));
			Assert.Equal(1, DeadHunter.humanos_alcanzados);
			Assert.False(DeadHunter.iscompleted);
			p.Do("wait 1.5");
			Assert.NotNull(GameObject.Find("UIFinalGame"));
			// A lost mission leaves the saved diary progress at 1.
			Assert.Equal(1, SaveLoadData.loadInt("last_diary_day_unblocked_1", 1));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void KillingTheLastObjectivePlaysTheKillCamAndWinsUnlockingTheNextMissionTheOnlyOneToPlay()
	{
		using (Play p = Mission()) {
			// Killing the only objective starts the kill cam: a BulletwithCam exists and the
			// player camera turns off.
			p.Shoot(Play.Person(0), 1.6f);
			Assert.NotNull(p.Find<BulletwithCam>());
			Assert.False(p.Find<AutoFireCS>().camaraplayer.enabled);
			p.Do("wait 2");
			Assert.Equal(4, DeadHunter.status_game);
			Assert.True(DeadHunter.iscompleted);
			Assert.NotNull(GameObject.Find("UIFinalGame"));
			// The win saves 2 as the last diary id of region 1 and adds one to the saved kill
			// count.
			Assert.Equal(2, SaveLoadData.loadInt("last_diary_day_unblocked_1", 1));
			Assert.Equal(1, SaveLoadData.loadInt("zombies_killed", 0));
			p.Do("tap UIFinalGame go_to_main_menu", "wait 1", "tap MenuControl load_next_scene", "wait 0.5");
			Assert.True(p.Printed("missions_text: JACKSONVILLE\n1: 1 WON 2\n"));
			p.Do("tap MissionsControl play 1 1", "wait 1"); // the won one plays no more
			Assert.Equal("missions", Application.loadedLevelName);
			// The tap on the won mission spent no heart, leaving the 9 left after the first play.
			Assert.Equal(9, EncryptedPlayerPrefs.GetInt("actual_hearts"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void DamageGoesByBodyPartACriticalKillsAnywayAndTheWinOpensTheNextMissionAndType()
	{
		using (Play p = Mission(2, "wait 4")) {
			// a collider with no body part (a helmet) takes no damage, and the shot goes on
			GameObject casco = new GameObject("casco");
			casco.layer = 8;
			casco.transform.parent = Play.Person(0).transform;
			casco.transform.localPosition = new Vector3(0, 2.1f, 0);
			// The box sits at 2.1 on the first person, so the shot at that height meets it.
			casco.AddComponent<BoxCollider>().size = new Vector3(0.45f, 0.3f, 0.3f);
			p.Shoot(Play.Person(0), 2.1f);
			Assert.True(p.Printed("gui_bullets_remain: 4/5"));
			Assert.Equal(0f, Play.Person(0).damage);
			UnityEngine.Object.Destroy(casco);
			// power 40 against 2 x 12 (the mission's power): legs x0.5 take two shots, the head x3 one
			p.Shoot(Play.Person(0), 0.4f);
			Assert.False(Play.Person(0).isdead);
			// One leg hit does 40 x 0.5 = 20 against a total of 24, so the zombie lives. The
			// second hit brings the damage to 40, which is past 24, and it dies.
			Assert.Equal(20f, Play.Person(0).damage);
			p.Shoot(Play.Person(0), 0.4f);
			Assert.True(Play.Person(0).isdead);
			// Kills by leg hits add no headshot.
			Assert.Equal(0, DeadHunter.headshots);
			DeadHunter.lastCriticalHit = 1; // the countdown reaching 0 forces a critical
			p.Shoot(Play.Person(1), 0.4f);
			p.Do("wait 0.5"); // the last one dies when the kill cam lands
			Assert.True(Play.Person(1).isdead);
			Assert.True(p.Find<AutoFireCS>().criticalhitUI.ui.activeSelf);
			// Once the forced critical lands, the countdown is reset to its maximum.
			Assert.Equal(DeadHunter.MaxlastCriticalHit, DeadHunter.lastCriticalHit);
			p.Do("wait 1.5");
			Assert.True(DeadHunter.iscompleted);
			// Winning mission 2 saves 3 for the diary.
			Assert.Equal(3, SaveLoadData.loadInt("last_diary_day_unblocked_1", 1));
			Assert.Equal(1, SaveLoadData.loadInt("last_zombie_day_unblocked_1", 0)); // the mission opens type 2
			Assert.Equal(2, SaveLoadData.loadInt("zombies_killed", 0));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void AMissileBlowsUpTheZombiesAroundWhereItLandsCountsThemAndWinsAndOnAHumanFails()
	{
		// The setup saves secondary weapon id 5 and 2 missiles before the restart.
		Action lanzacohetes = () => { SaveLoadData.saveInt("id_arma_secundaria", 5); SaveLoadData.saveInt("missiles", 2); };
		using (Play p = Mission(5, "wait 4", lanzacohetes)) {
			p.Do("tap AutoFireCS swap_weapon", "wait 1");
			// A missile aimed at the second person at height 1.1 kills it and the first person
			// near it.
			p.Shoot(Play.Person(1), 1.1f);
			p.Do("wait 1");
			Assert.True(Play.Person(0).isdead && Play.Person(1).isdead);
			Assert.False(Play.Person(2).isdead); // over 3 units away
			Assert.True(p.Printed("zombies_uipanel_counter: 1"));
			p.Do("wait 3"); // the next missile
			p.Shoot(Play.Person(2), 1.1f);
			p.Do("wait 0.5");
			Assert.True(DeadHunter.iscompleted);
			Assert.Equal(3, SaveLoadData.loadInt("zombies_killed", 0));
			Assert.Equal(0, SaveLoadData.loadInt("missiles", -1)); // both missiles spent
			Assert.Empty(Engine.Errors);
		}
		// In mission 1 the second person is a human, so the same missile shot fails the mission
		// and one missile is left.
		using (Play p = Mission(1, "wait 4", lanzacohetes)) {
			p.Do("tap AutoFireCS swap_weapon", "wait 1");
			p.Shoot(Play.Person(1), 1.1f);
			p.Do("wait 0.5");
			Assert.Equal(4, DeadHunter.status_game);
			Assert.True(DeadHunter.has_disparado_humano);
			Assert.False(DeadHunter.iscompleted);
			Assert.Equal(1, SaveLoadData.loadInt("missiles", -1));
		}
	}

	[Fact]
	public void WinningTheMissionThatNamesTheNextMapOpensThatMap()
	{
		using (Play p = Mission(5, "wait 4")) {
			// Mission 5 has three objectives, each shot in the head with a second's wait between.
			for (int i = 0; i < 3; i++) {
				p.Shoot(Play.Person(i), 1.6f);
				p.Do("wait 1");
			}
			p.Do("wait 2");
			Assert.True(DeadHunter.iscompleted);
			// Clearing printed makes the checks below read only the menu text printed after the
			// win.
			p.printed.Clear();
			p.Do("tap UIFinalGame go_to_main_menu", "wait 1", "tap MenuControl load_next_scene", "wait 0.5");
			Assert.True(p.Printed("maps_text: 1 JACKSONVILLE\n2 SAVANNAH"));
			Assert.False(p.Printed("2 SAVANNAH LOCKED"));
			// Mission 5 names map 2 to unlock, and selecting it shows region 2 open at its first
			// mission.
			p.Do("tap MissionsControl select_map 2");
			Assert.True(p.Printed("missions_text: SAVANNAH\n1: 1\n"));
		}
	}

	[Fact]
	public void RoundsReloadOneByOneByHandAndWhenTheMagazineIsEmpty()
	{
		using (Play p = Mission()) {
			AutoFireCS af = p.Find<AutoFireCS>();
			p.Do("touch down 500 400", "touch move 500 4400", "touch up"); // into the sky
			// Two shots 1.2 s apart leave 3 of 5 rounds.
			for (int i = 0; i < 2; i++) p.Do("wait 1.2", "tap AutoFireCS start_dispara", "tap AutoFireCS stop_dispara");
			Assert.Equal(3, af.bullets_remain);
			p.Do("tap AutoFireCS recarga_manual", "wait 1.1");
			Assert.Equal(3, af.bullets_remain); // 0.25 s + 0.5 s for each of the 2 rounds
			p.Do("wait 0.3");
			Assert.Equal(5, af.bullets_remain);
			// Five more shots 1.6 s apart empty the magazine, which then reloads by itself.
			for (int i = 0; i < 5; i++) p.Do("wait 1.6", "tap AutoFireCS start_dispara", "tap AutoFireCS stop_dispara");
			Assert.Equal(0, af.bullets_remain);
			p.Do("wait 3.1");
			Assert.Equal(0, af.bullets_remain); // 0.5 s, then 0.25 s + 5 x 0.5 s
			p.Do("wait 0.3");
			Assert.Equal(5, af.bullets_remain);
			Assert.True(p.Printed("gui_bullets_remain: 0/5"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void TheHumansAllowedMayBeBittenPastThemOrOnShootingAHumanTheMissionFails()
	{
		using (Play p = Mission(3)) { // two human losses allowed
			// With two losses allowed, the first bite leaves the game running in status 2 and
			// updates the counters.
			Play.Until(() => DeadHunter.humanos_alcanzados == 1, 40);
			p.Do("wait 0.5");
			Assert.Equal(2, DeadHunter.status_game);
			Assert.True(p.Printed("humans_uipanel_counter: 1"));
			Assert.True(p.Printed("zombies_uipanel_counter: 3")); // the bitten human turned zombie
			// The second bite reaches the allowed count and ends the mission in status 4.
			Play.Until(() => DeadHunter.status_game == 4, 20);
			Assert.Equal(2, DeadHunter.humanos_alcanzados);
			Assert.False(DeadHunter.iscompleted);
		}
		using (Play p = Mission()) {
			// Shooting the human in mission 1 ends the game at once, with no wait.
			p.Shoot(Play.Person(1), 1.1f);
			Assert.Equal(4, DeadHunter.status_game);
			Assert.True(DeadHunter.has_disparado_humano);
			Assert.False(DeadHunter.iscompleted);
			Assert.Empty(Engine.Errors);
		}
	}
}
