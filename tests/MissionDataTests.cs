/*
 * Checks LoadMission's static mission tables and unlock rules directly, without playing a scene.
 * Each test opens a Play session that the using block disposes at the end, calls LoadMission
 * methods, and reads back its static fields and the values held in SaveLoadData and PlayerPrefs.
 * The shared Unlock helper sets up one completed mission: the played type, the last unlocked id
 * for that type and the type the win opens. It then calls unlock_next_mission and returns what was
 * saved for region 1. The first test runs the region scan, the name load, the mission scan and
 * carga_mision in that order.
 */
using UnityEngine;
using Xunit;

public class MissionDataTests
{
	[Fact]
	public void RegionsAreFoundAndNamedAMapsListsAndProgressBuiltAndAMissionLoaded()
	{
		using (new Play()) {
			// The regions are checked first and named second, so the titles line up with the two
			// regions found, 1 and 2.
			LoadMission.check_available_regions();
			LoadMission.load_regions_names();
			Assert.Equal(new[] { 1, 2 }, LoadMission.available_regions);
			Assert.Equal(new[] { "JACKSONVILLE", "SAVANNAH" }, LoadMission.maps_titles);
			// Only type 2 gets a saved value before the scan. The asserts below show type 1
			// falling back to 1 and type 3 to 0 when nothing is saved.
			SaveLoadData.saveInt("last_zombie_day_unblocked_1", 2);
			// Scanning region 1 fills the id list of each of the four types, the special zombie
			// ids and the last unlocked id of each type.
			LoadMission.busca_misiones_existentes(1);
			Assert.Equal(new[] { 1, 2, 3, 4, 5 }, LoadMission.ids_type_mission_1);
			Assert.Equal(new[] { 1, 2 }, LoadMission.ids_type_mission_2);
			Assert.Equal(new[] { 1, 2, 3, 4 }, LoadMission.ids_type_mission_3);
			Assert.Equal(new[] { 1, 2 }, LoadMission.ids_type_mission_4);
			Assert.Equal(new[] { 25 }, LoadMission.special_zombies_ID);
			Assert.Equal(1, LoadMission.last_mission_1_unblocked); // the first diary id when nothing is saved
			Assert.Equal(2, LoadMission.last_mission_2_unblocked);
			Assert.Equal(0, LoadMission.last_mission_3_unblocked);
			// Region 7 is not among the available regions, so mission_map keeps the 1 from the
			// previous scan.
			LoadMission.busca_misiones_existentes(7); // no such region: nothing changes
			Assert.Equal(1, LoadMission.mission_map);

			// Loads mission 5 of type 1 in region 1 with an empty first argument. The fourth
			// person, the one person_type_human marks with 0, has body 10 and speed 0, while the
			// other three move at 0.5.
			LoadMission.carga_mision(string.Empty, 1, 1, 5);
			Assert.Equal("Protect the survivors", LoadMission.mission_description);
			Assert.Equal(50, LoadMission.mission_reward);
			Assert.Equal(18f, LoadMission.mission_recomended_power);
			Assert.Equal("room", LoadMission.scenename);
			Assert.Equal(99, LoadMission.unblock_next_type);
			Assert.Equal(2, LoadMission.unblock_next_map);
			Assert.Equal(new[] { 1, 1, 1, 0 }, LoadMission.person_type_human);
			Assert.Equal(new[] { 0, 4, 1, 10 }, LoadMission.person_cuerpo);
			Assert.Equal(new[] { 0.5f, 0.5f, 0.5f, 0f }, LoadMission.initial_speed);
		}
	}

	/// <summary>
	/// Any type other than 1, 2 or 3 goes to last_mission_4_unblocked. unblockType defaults to 0,
	/// the value the plain unlock checks use.
	/// </summary>
	static int Unlock(int type, int from, string key, int unblockType = 0)
	{
		// The rescan reloads the last unlocked fields from saved progress before the override
		// below replaces the one for this type.
		LoadMission.busca_misiones_existentes(1);
		LoadMission.mission_type = type;
		LoadMission.unblock_next_type = unblockType;
		switch (type) {
		case 1: LoadMission.last_mission_1_unblocked = from; break;
		case 2: LoadMission.last_mission_2_unblocked = from; break;
		case 3: LoadMission.last_mission_3_unblocked = from; break;
		default: LoadMission.last_mission_4_unblocked = from; break;
		}
		LoadMission.unlock_next_mission();
		// The default of -1 tells an unsaved key apart from any mission id.
		return SaveLoadData.loadInt(key + "1", -1);
	}

	[Fact]
	public void EachTypeUnlocksItsNextMissionAndWrapsByItsOwnRule()
	{
		using (new Play()) {
			// Type 1 from 2 saves 3. From 5, the last of its ids 1 to 5, it saves
			// DeadHunter.nivel_id_completado instead of wrapping, since extreme mode is off.
			Assert.Equal(3, Unlock(1, 2, "last_diary_day_unblocked_"));
			Assert.Equal(DeadHunter.nivel_id_completado, Unlock(1, 5, "last_diary_day_unblocked_"));
			Assert.Equal(DeadHunter.nivel_id_completado, Unlock(2, 2, "last_zombie_day_unblocked_")); // never wraps
			Assert.Equal(1, Unlock(2, 0, "last_zombie_day_unblocked_")); // 0 is no id: the first one
			Assert.Equal(1, Unlock(3, 4, "last_special_day_unblocked_")); // wraps and counts a lap
			// The lap count in vueltas1 becomes 1 after type 3 wraps from 4, its last id, back to
			// 1.
			Assert.Equal(1, PlayerPrefs.GetInt("vueltas1"));
			Assert.Equal(1, Unlock(4, 2, "last_daily_day_unblocked_")); // wraps with no lap
			Assert.Equal(1, PlayerPrefs.GetInt("vueltas1"));
			// The last Unlock call leaves its type, 4, saved as the selected type for region 1.
			Assert.Equal(4, SaveLoadData.loadInt("last_type_mission_selected1", 0));

			// a mission that opens another type starts it at its first mission
			SaveLoadData.deleteKey("last_special_day_unblocked_1");
			// The key is deleted first because the earlier type 3 wrap had already saved 1 there,
			// so the 1 read back must come from this call opening type 3.
			Unlock(1, 2, "last_diary_day_unblocked_", 3);
			Assert.Equal(1, SaveLoadData.loadInt("last_special_day_unblocked_1", 0));
			Assert.Equal(3, SaveLoadData.loadInt("new_type_unblocked", 0));
			Assert.Equal(1, SaveLoadData.loadInt("last_type_mission_unblocked", 0));
			// Opening type 4 sets the couldplay_daily flag of region 1 to 1.
			Unlock(1, 3, "last_diary_day_unblocked_", 4);
			Assert.Equal(1, SaveLoadData.loadInt("couldplay_daily_1", 0));
		}
	}

	[Fact]
	public void ExtremeModeRestartsEveryRegionAndMakesALoadedMissionHarder()
	{
		using (new Play()) {
			Assert.Equal(1, Unlock(1, 5, "last_diary_day_unblocked_", 99)); // every region restarts at its first diary mission
			Assert.True(DeadHunter.MODE_EXTREME);
			Assert.Equal(1, LoadMission.mission_map); // still the map played, for its result
			// The second extreme stage stays off here; a win that opens type 999 turns it on at
			// the end of this test.
			Assert.False(DeadHunter.MODE_EXTREMEv2);
			Assert.True(DeadHunter.show_MODE_EXTREME);
			// mode_extreme is saved as 1 for the first stage and as 2 for the second.
			Assert.Equal(1, SaveLoadData.loadInt("mode_extreme", 0));
			// Region 2 restarts as well, its diary and daily missions both back at 1.
			Assert.Equal(1, SaveLoadData.loadInt("last_diary_day_unblocked_2", 0));
			Assert.Equal(1, SaveLoadData.loadInt("last_daily_day_unblocked_2", 0));
			Assert.Equal(99, DeadHunter.tutorial_status);
			Assert.Equal(1, Unlock(1, 5, "last_diary_day_unblocked_")); // in extreme mode the diary wraps

			// The same mission reloaded under extreme mode. The reward halves from 50 to 25, each
			// speed of 0.5 grows by half to 0.75, and the human's speed of 0 stays 0.
			LoadMission.carga_mision(string.Empty, 1, 1, 5);
			Assert.Equal(25, LoadMission.mission_reward); // half of 50
			Assert.Equal(new[] { 0.75f, 0.75f, 0.75f, 0f }, LoadMission.initial_speed);
			Assert.Equal(21, LoadMission.person_cuerpo[0]); // the harder body
			Assert.Equal(10, LoadMission.person_cuerpo[3]); // the human keeps its body

			Unlock(1, 1, "last_diary_day_unblocked_", 999);
			Assert.True(DeadHunter.MODE_EXTREMEv2);
			Assert.Equal(2, SaveLoadData.loadInt("mode_extreme", 0));
		}
	}
}
