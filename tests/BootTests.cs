/*
 * Boots the program twice on one save. The first start seeds weapon 1, tutorial status 0, session
 * 1 and the install date, shows the loading text and plays the room scene. The second start counts
 * session 2 and opens the main scene.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstStartSeedsTheSaveAndOpensTheTutorialThenASecondStartOpensTheMenu()
	{
		// Engine.Quit before Restart ends the first run, so the second start reads what the first
		// one saved.
		using (Play p = new Play()) {
			p.Do("wait 3");
			Assert.Equal(1, PlayerPrefs.GetInt("weapon_1_unlocked"));
			Assert.Equal(0, SaveLoadData.loadInt("tutorial_status", 99));
			Assert.Equal(1, PlayerPrefs.GetInt("sesiones"));
			Assert.True(PlayerPrefs.HasKey("install_date"));
			Assert.Equal(1, LoadMission.last_type_mission_selected);
			Assert.True(p.printed.Exists(s => s.StartsWith("loading_text: LOADING... ") && s.EndsWith("%")));
			Assert.Equal("room", Application.loadedLevelName);

			Engine.Quit();
			p.Restart();
			p.Do("wait 3");
			Assert.Equal(2, PlayerPrefs.GetInt("sesiones"));
			Assert.Equal("main", Application.loadedLevelName);
		}
	}
}
