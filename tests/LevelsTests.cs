/*
 * Tests the community-level screen, ServerMaps, against a level server started on a fresh folder
 * for each test. The tests cover downloading, counting and playing a code, replaying the local
 * copy, hearts, locked regions and superzombies, the top list's random pick, the local list's
 * tags, filter and deletion, and failures from an unknown code or a silent server. Level writes
 * mission text, either into the server folder or, through Open, into the save's myLocalScenes.
 * Open brings the menu up on a second start with the server's address in
 * DeadHunter.ZHunterEditorURL, then loads ServerMaps.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

// Community levels: the ServerMaps scene against the level server stand-in on a free loopback port.
public class LevelsTests : IDisposable
{
	readonly string folder = Path.Combine(Path.GetTempPath(), "levels-" + Guid.NewGuid().ToString("N"));
	readonly WebApplication server;

	public LevelsTests()
	{
		// xUnit builds a new instance for each test, so each test gets its own server and folder;
		// port 0 lets the system choose the port.
		server = LevelServer.Start(0, folder);
	}

	public void Dispose()
	{
		// The server is stopped before the folder it serves is deleted with all its contents.
		server.StopAsync().Wait();
		Directory.Delete(folder, true);
	}

	// A level in the mission file format; extra = optional header pairs (difficulty, tag, friend); body 10 is a
	// standing human at waypoint 5, where the zombies walk.
	static string Level(int region, string desc, string extra = "", int helicopter = 0, params int[] bodies)
	{
		// Only the region, description, extra pairs and helicopter flag vary; every level uses
		// scene room2 and declares one zombie and one human.
		string s = "map;" + region + ";id;1;1;" + desc + ";reward;25;power;10;stability;3;zoom;40;capacity;5;infrared;0;rank;0.2;oblig;0" + extra
			+ "\nzombies;1;humans;1;unblocktype;0;unblockmap;0;scene;room2;weather;sunny;helicopter;" + helicopter + ";helitime;0;carpath;0\nxoffset;0;rot;0;180;0;spawn;0";
		// Each body adds one person line: 10 is a still human at waypoint 5, any other number a
		// walker from waypoint 0 along 1, 2, 3 at speed 0.5. For example, bodies 0, 1, 0 give
		// three persons.
		foreach (int b in bodies) s += b == 10 ? "\npos;5;target;5;wp;5;5;5;rot;0;type;0;objective;0;anim;0;body;10;speed;0;up;0;walk;0;wait;0;0;0"
			: "\npos;0;target;5;wp;1;2;3;rot;90;type;1;objective;1;anim;0;body;" + b + ";speed;0.5;up;0;walk;2;wait;0;0;0";
		return s;
	}

	// A second start (the menu), then ServerMaps with these local levels (code, text...); the setting
	// (LEVEL_SERVER_URL at launch) points at the server.
	Play Open(params string[] localLevels)
	{
		Play p = new Play();
		p.Do("wait 3");
		Engine.Quit();
		p.Restart();
		// Set after the restart but before the boot frames run, so the game sees this address from
		// its start.
		DeadHunter.ZHunterEditorURL = server.Urls.First() + "/";
		p.Do("wait 3");
		Directory.CreateDirectory(p.save + "/myLocalScenes");
		// localLevels alternates code and text; an odd count throws on the missing text.
		for (int i = 0; i < localLevels.Length; i += 2) File.WriteAllText(p.save + "/myLocalScenes/" + localLevels[i] + ".txt", localLevels[i + 1]);
		p.Do("load ServerMaps", "wait 1");
		return p;
	}

	static string Said(Play p)
	{
		// The label prints each change, so the last line is the current message.
		return p.printed.FindLast(s => s.StartsWith("ui_downloading_text: "));
	}

	static localmission_info Row(string code)
	{
		return GameObject.Find(code).GetComponent<localmission_info>();
	}

	[Fact]
	public void ACodeIsDownloadedCountedAndPlayedThenPlayedAgainFromTheLocalCopy()
	{
		File.WriteAllText(folder + "/AB12.txt", Level(1, "Two at the gate", "", 0, 0, 1, 0));
		using (Play p = Open()) {
			// The download copies the server file unchanged, counts one download, spends one of 10
			// hearts and starts room2 in local-test mode.
			p.Do("tap textinput type AB12", "tap ui_download_level press_download", "wait 1");
			Assert.Equal(File.ReadAllText(folder + "/AB12.txt"), File.ReadAllText(p.save + "/myLocalScenes/AB12.txt"));
			Assert.Equal(1, PlayerPrefs.GetInt("mapdescargados"));
			Assert.Equal(9, EncryptedPlayerPrefs.GetInt("actual_hearts"));
			Assert.Equal(3, LoadMission.person_cuerpo.Count);
			Assert.Equal("AB12", LoadMission.localfilename);
			Assert.True(DeadHunter.MODE_TEST_LOCALMISSION);
			Assert.Equal("room2", Application.loadedLevelName);

			// With the server's file deleted, the second run must come from the local copy: no new
			// download count, and one more heart (9 → 8).
			File.Delete(folder + "/AB12.txt");
			p.Do("load ServerMaps", "wait 1", "tap textinput type AB12", "tap ui_download_level press_download", "wait 1");
			Assert.True(p.Printed("FILE ALREADY DOWNLOADED"));
			Assert.Equal(1, PlayerPrefs.GetInt("mapdescargados"));
			Assert.Equal(8, EncryptedPlayerPrefs.GetInt("actual_hearts"));
			Assert.Equal("room2", Application.loadedLevelName);

			// no hearts left: the copy is not played, the window closes and more energy is offered
			EncryptedPlayerPrefs.SetInt("actual_hearts", 0);
			p.Do("load ServerMaps", "wait 1", "tap textinput type AB12", "tap ui_download_level press_download", "wait 1");
			// The download window is destroyed and the energy offer shown, with the scene left as
			// it was.
			Assert.Null(p.Find<ui_download_level>());
			Assert.True(p.Find<HeartsControl>().ui_more_energy.activeSelf);
			Assert.Equal("ServerMaps", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void ALevelLinkOpensTheLevelsAtALaterStartAndItsWinLeavesTheCampaignAlone()
	{
		File.WriteAllText(folder + "/AB12.txt", Level(1, "Gate", "", 0, 0, 10));
		using (Play p = new Play()) {
			p.Do("wait 3");
			Engine.Quit();
			// A restart with a code acts as a level link: the boot goes to ServerMaps instead of
			// the menu and plays the level.
			p.Restart("AB12");
			DeadHunter.ZHunterEditorURL = server.Urls.First() + "/";
			// Campaign progress is read before the boot frames, so the win can be checked not to
			// move it.
			int progress = SaveLoadData.loadInt("last_diary_day_unblocked_1", 0);
			p.Do("wait 4");
			Assert.True(p.Printed("scene: ServerMaps"));
			Assert.False(p.Printed("scene: main"));
			Assert.Equal("room2", Application.loadedLevelName);
			p.Shoot(Play.Person(0), 1.6f);
			p.Do("wait 5");
			Assert.True(p.Printed("final_text: MISSION COMPLETED"));
			Assert.Equal(progress, SaveLoadData.loadInt("last_diary_day_unblocked_1", 0));
			p.Do("tap UIFinalGame go_to_main_menu", "wait 1");
			Assert.Equal("ServerMaps", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void ALevelPlayedFromHereComesBackFromThePauseScreenAndFromTheResultScreen()
	{
		File.WriteAllText(folder + "/AB12.txt", Level(1, "Gate", "", 0, 0, 10));
		using (Play p = Open()) {
			// Quitting from the pause screen returns to ServerMaps and clears the local-test flag.
			p.Do("tap textinput type AB12", "tap ui_download_level press_download", "wait 5", "pause", "tap pause menuprincipal", "wait 1");
			Assert.Equal("ServerMaps", Application.loadedLevelName);
			Assert.False(DeadHunter.MODE_TEST_LOCALMISSION);

			// 40 s lets the zombie reach the standing human, so the mission is lost; the result
			// screen returns here, the code's row is listed, and only the two plays cost hearts.
			p.Do("tap textinput type AB12", "tap ui_download_level press_download", "wait 40");
			Assert.True(p.Printed("HUMAN ATTACKED!!"));
			p.Do("tap UIFinalGame go_to_main_menu", "wait 1");
			Assert.Equal("ServerMaps", Application.loadedLevelName);
			Assert.NotNull(GameObject.Find("AB12"));
			Assert.Equal(8, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		}
	}

	[Fact]
	public void AnUnknownCodeSaysSoAndARetryOnAServerThatDoesNotAnswerIsCutOnlyByItsOwnTimeout()
	{
		TcpListener silent = new TcpListener(IPAddress.Loopback, 0);
		silent.Start();
		using (Play p = Open()) {
			// An unknown code saves nothing and costs no heart.
			p.Do("tap textinput type ZZ99", "tap ui_download_level press_download", "wait 0.5");
			Assert.Equal("ui_downloading_text: THE CODE DOES NOT EXIST", Said(p));
			Assert.False(File.Exists(p.save + "/myLocalScenes/ZZ99.txt"));

			p.Do("wait 2.5");
			// The listener accepts connections but never answers, so only the download's own
			// timeout ends the wait: the text still reads downloading at 7.5 s and has failed by
			// 10.5 s.
			DeadHunter.ZHunterEditorURL = "http://127.0.0.1:" + ((IPEndPoint)silent.LocalEndpoint).Port + "/";
			p.Do("tap textinput type QQ11", "tap ui_download_level press_download", "wait 7.5");
			Assert.Equal("ui_downloading_text: DOWNLOADING...", Said(p));
			p.Do("wait 3");
			Assert.Equal("ui_downloading_text: CANNOT CONNECT RIGHT NOW", Said(p));
			p.Do("wait 1");
			Assert.Empty(Engine.Errors);
			Assert.Equal(10, EncryptedPlayerPrefs.GetInt("actual_hearts"));
		}
		silent.Stop();
	}

	[Fact]
	public void ALockedRegionOrALockedSuperzombieRefusesTheLevelUnlessTheEditorPackWasBought()
	{
		File.WriteAllText(folder + "/R201.txt", Level(2, "North", "", 0, 0));
		File.WriteAllText(folder + "/SZ01.txt", Level(1, "Big ones", "", 0, 25, 21));
		using (Play p = Open()) {
			p.Do("tap textinput type R201", "tap ui_download_level press_download", "wait 1");
			Assert.Equal("ui_downloading_text: UNLOCK REGION 2 TO PLAY THIS LEVEL", Said(p));
			p.Do("tap ui_download_level cancel", "wait 1");
			// Cancel reloads ServerMaps, which is printed a second time.
			Assert.Equal(2, p.printed.Count(s => s == "scene: ServerMaps"));

			p.Do("tap textinput type SZ01", "tap ui_download_level press_download", "wait 1");
			Assert.Equal("ui_downloading_text: CONTAINS A SUPERZOMBIE LOCKED:SKINNY ZOMBIE ", Said(p));
			// Refused levels cost no heart.
			Assert.Equal(10, EncryptedPlayerPrefs.GetInt("actual_hearts"));
			Assert.Equal("ServerMaps", Application.loadedLevelName);
			Assert.Empty(Engine.Errors);

			// Setting editorplus lets the same region-2 level play, spending a heart.
			PlayerPrefs.SetString("editorplus", "Z");
			p.Do("load ServerMaps", "wait 1", "tap textinput type R201", "tap ui_download_level press_download", "wait 1");
			Assert.Equal(9, EncryptedPlayerPrefs.GetInt("actual_hearts"));
			Assert.Equal("room2", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TheTopListIsDownloadedAndARandomCodeNotHeldIsProposedUntilAllAreHeld()
	{
		File.WriteAllText(folder + "/topbest.txt", "AB12;1\nLONGCODE;2\nCD34;3\nEF56;4");
		using (Play p = Open("AB12", Level(1, "a", "", 0, 0), "CD34", Level(1, "c", "", 0, 0))) {
			Assert.Equal(File.ReadAllText(folder + "/topbest.txt"), File.ReadAllText(p.save + "/topbest.txt"));
			p.Do("tap ui_download_level getRandomCode");
			// AB12 and CD34 are held locally, and the assertion expects EF56 every time, so
			// LONGCODE must never be a candidate.
			Assert.Equal("EF56", p.Find<tk2dUITextInput>().Text);

			File.WriteAllText(p.save + "/myLocalScenes/EF56.txt", Level(1, "e", "", 0, 0));
			// With every candidate held, the pick leaves the field empty.
			p.Do("load ServerMaps", "wait 1", "tap ui_download_level getRandomCode");
			Assert.Equal("", p.Find<tk2dUITextInput>().Text);
			Assert.True(p.Printed("has BUSCADO DEMASIADO!"));
		}
	}

	[Fact]
	public void TheListShowsEachLevelAndSelectsFiltersByTagAndDeletesOnTheSecondPress()
	{
		using (Play p = Open("AB12", Level(1, "Gate", "", 0, 0, 21), "MY01", Level(2, "Mine", ";difficult;0;tag;0", 0, 0),
			"FR01", Level(1, "Hers", ";difficult;0;tag;1;friend;Ana", 1, 0))) {
			// AB12 has body 21 and shows the superzombie and lock marks; MY01 sets difficult and
			// tag 0; FR01 has tag 1, a friend name and the helicopter flag.
			localmission_info ab = Row("AB12"), my = Row("MY01"), fr = Row("FR01");
			Assert.True(p.Printed("ui_description: GATE"));
			Assert.Equal(my.bg_region.GetSpriteIdByName("btn_editmissions_2"), my.bg_region.spriteId);
			Assert.True(ab.ui_superz.activeSelf && ab.ui_candado.activeSelf && !ab.ui_girl.activeSelf);
			Assert.True(my.ui_girl.activeSelf && my.ui_candado.activeSelf);
			Assert.True(fr.ui_helic.activeSelf && !fr.ui_candado.activeSelf);
			Assert.Equal(new[] { "DOWNLOADED", "MY MISSION", "ANA" }, new[] { ab, my, fr }.Select(r => r.tagText.text));

			// Selecting a second row moves both the selection and its highlight.
			p.Do("tap AB12 select_this_mission", "tap FR01 select_this_mission");
			Assert.Equal("FR01", ServerMaps.local_map_selected.path);
			Assert.True(fr.bgbt.activeSelf && !ab.bgbt.activeSelf);

			// The first tag press filters the list to that row's tag; the second restores all
			// three rows.
			p.Do("tap FR01 pressTag");
			Assert.Equal(new[] { "FR01" }, p.Find<ServerMapsRequest>().GetComponentsInChildren<localmission_info>().Select(r => r.name));
			Assert.Equal(1f, Row("FR01").tagicon.color.a);
			p.Do("tap FR01 pressTag");
			Assert.Equal(3, p.Find<ServerMapsRequest>().GetComponentsInChildren<localmission_info>().Length);

			// The first delete press only asks; the second removes the file, the row and the list
			// entry.
			p.Do("tap MY01 delete_this_mission");
			Assert.True(Row("MY01").ui_sure_delete.activeSelf);
			Assert.True(File.Exists(p.save + "/myLocalScenes/MY01.txt"));
			p.Do("tap MY01 delete_this_mission");
			Assert.False(File.Exists(p.save + "/myLocalScenes/MY01.txt"));
			Assert.Null(GameObject.Find("MY01"));
			Assert.Equal(2, p.Find<ServerMapsRequest>().local_mapainfos.Count);
		}
	}
}
