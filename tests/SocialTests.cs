// Facebook, Google Play Games and the exit window, from the menu through the sign-in stand-ins.
using System.Collections.Generic;
using Facebook;
using UnityEngine;
using Xunit;

public class SocialTests
{
	const string Me = FacebookHost.playerId, Anna = "10002", Ben = "10003", Carla = "10004";

	// The second start opens the menu (its loading waits on the local server); the Facebook screen shows its login panel.
	static Play Menu()
	{
		// The first start runs for three seconds before Start quits and restarts it, so the menu
		// every social test sees comes from the second start.
		Play p = new Play();
		p.Do("wait 3");
		Start(p);
		return p;
	}

	/// <summary>
	/// Quits and restarts play, then waits in one-second steps until the loaded level is "main",
	/// giving up after ten waits so a menu that never loads fails the caller's asserts instead of
	/// hanging; one more second lets the menu's sign-in chain run.
	/// </summary>
	static void Start(Play p)
	{
		Engine.Quit();
		p.Restart();
		for (int i = 0; i < 10 && Application.loadedLevelName != "main"; i++) p.Do("wait 1");
		p.Do("wait 1");
	}

	// Signed in, the new friends' reward taken: rows Anna 1200, Ben 800, Carla 350, the player 0.
	static Play Friends()
	{
		Play p = Menu();
		p.Do("tap DHFacebook FacebookInit", "wait 1", "tap DHFacebook aceptar_reward_newfriends", "wait 1");
		return p;
	}

	static void Relogin(Play p)
	{
		// Logs out and signs in again so the sign-in chain re-reads the host's current names,
		// scores and requests; tests change host data first and then call this to see the change.
		p.Do("tap DHFacebook facebook_logout", "wait 1", "tap DHFacebook FacebookInit", "wait 1");
	}

	/// <summary>
	/// Reads a saved integer, with 0 for a key never saved.
	/// </summary>
	static int Save(string key) { return SaveLoadData.loadInt(key, 0); }

	/// <summary>
	/// Rows are named "player" plus their display index from 0, so Row(2) is the third row; a
	/// missing row fails with a null reference because GameObject.Find returns null.
	/// </summary>
	static fb_player_info Row(int i) { return GameObject.Find("player" + i).GetComponent<fb_player_info>(); }

	/// <summary>
	/// Each request stores its "from" and "to" users as dictionaries holding an "id" string.
	/// </summary>
	static string Id(object user) { return (string)((Dictionary<string, object>)user)["id"]; }

	static int Held(string from, string to, string data)
	{
		// Counts the requests the host still holds that match sender, receiver and data exactly;
		// for example Held(Carla, Me, "gift") stays 1 until Carla's gift is collected and deleted.
		return FacebookHost.get.requests.FindAll(r => Id(r["from"]) == from && Id(r["to"]) == to && (string)r["data"] == data).Count;
	}

	[Fact]
	public void SignInReadsTheProfilePaysTheLoginRewardOnceAndPostsTheLifetimeKills()
	{
		using (Play p = Menu()) {
			// The login panel advertises the rewards before sign-in, and the balances checked
			// after sign-in must grow by exactly these amounts.
			Assert.True(p.Printed("ui_login_gold_value: +10") && p.Printed("ui_login_dogs_value: +3"));
			// Kills are saved before sign-in so the score posted during sign-in can be checked
			// against 250.
			SaveLoadData.saveInt("zombies_killed", 250);
			int gold = Save("gold"), dogs = Save("dogs_received");
			p.Do("tap DHFacebook FacebookInit", "wait 1");
			Assert.Equal("Sam", FBParameters.userName);
			Assert.Equal(gold + 10, Save("gold"));
			Assert.Equal(dogs + 3, Save("dogs_received"));
			Assert.Equal(250, FacebookHost.get.scores[Me]);
			// a player with no email signs in and posts all the same
			FacebookHost.get.email = null;
			// Relogin posts again, so the host's score moves to 260 even though the profile now
			// has no email.
			SaveLoadData.saveInt("zombies_killed", 260);
			Relogin(p);
			Assert.Equal(260, FacebookHost.get.scores[Me]);

			// the next start signs in by itself and pays nothing more
			Start(p);
			// The restart signs in without a tap; gold and dogs stay at their first-login values,
			// so the login reward is paid once only.
			Assert.True(FB.IsLoggedIn);
			Assert.Equal(gold + 10, Save("gold"));
			Assert.Equal(dogs + 3, Save("dogs_received"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void LeaderboardRowsGoInScoreOrderAndEachNewFriendIsPaidOnceUpToTheCap()
	{
		using (Play p = Menu()) {
			int money = Save("money");
			// With 500 kills the player's row falls between Ben's 800 and Carla's 350.
			SaveLoadData.saveInt("zombies_killed", 500);
			p.Do("tap DHFacebook FacebookInit", "wait 1");
			// Three new friends give +300 on first sign-in; with the two paid later for +200, that
			// is 100 per friend, matching money + 500 below.
			Assert.True(p.Printed("ui_panel_newfriends_reward: +300"));
			p.Do("tap DHFacebook aceptar_reward_newfriends", "wait 1");
			Assert.Equal(money + 300, Save("money"));
			// Rows are sorted by score, highest first: Anna 1200, Ben 800, the player 500, Carla
			// 350, and the player's row carries the "< YOU" mark.
			Assert.Equal(new[] { "Anna Lee", "Ben Ortiz", "Sam Player < YOU", "Carla Moss" },
				new[] { Row(0).ui_name.text, Row(1).ui_name.text, Row(2).ui_name.text, Row(3).ui_name.text });

			// the same friends again: no reward offered
			Relogin(p);
			Assert.False(p.Find<DHFacebook>().ui_panel_newfriends.activeSelf);

			// three more friends with a cap of two: two are paid, and never again
			DeadHunter.max_friends_rewards = 2;
			// The three ids get a name and a score of 10 in the host's data before the next
			// Relogin reads it.
			foreach (string id in new[] { "10005", "10006", "10007" }) {
				FacebookHost.get.names[id] = "Friend " + id;
				FacebookHost.get.scores[id] = 10;
			}
			Relogin(p);
			p.Do("tap DHFacebook aceptar_reward_newfriends", "wait 1");
			// 300 from the first reward plus 100 for each of the two capped friends gives money +
			// 500.
			Assert.Equal(money + 500, Save("money"));
			// The stored friend count is 7 although only two of the three new friends were paid,
			// so the unpaid one is not offered on the next sign-in.
			Assert.Equal(7, Save("maxfbfriends"));
			Relogin(p);
			Assert.False(p.Find<DHFacebook>().ui_panel_newfriends.activeSelf);

			// a row selected when the sign-in chain builds the rows again: the selection panel is kept, closed
			DHFacebook fb = p.Find<DHFacebook>();
			// A row is selected first, and sign-in then builds the rows again while that selection
			// is open.
			p.Do("tap player1 select_this_player", "tap DHFacebook FacebookInit", "wait 1");
			// A Unity object converts to true while it exists, so the panel must still exist and
			// be hidden.
			Assert.True(fb.ui_panel && !fb.ui_panel.activeSelf);
			p.Do("tap player1 select_this_player");
			Assert.True(fb.ui_panel.activeSelf);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void DogsAreCollectedSentAndAskedForThroughTheRowsAndUsedRequestsAreDeleted()
	{
		using (Play p = Friends()) {
			// Carla's row shows a received-dog bubble and Ben's a request bubble, both built from
			// the host's initial requests.
			Assert.True(Row(3).bubble_received_dog.activeSelf);
			Assert.True(Row(1).bubble_request_dog.activeSelf);
			int dogs = Save("dogs_received");
			// One collection credits one dog and deletes only Anna's gift; Carla's gift stays
			// held, as the next test's collect cooldown shows.
			p.Do("tap player3 select_this_player", "tap DHFacebook getDogsFromRequests", "wait 1");
			Assert.Equal(dogs + 1, Save("dogs_received"));
			Assert.Equal(0, Held(Anna, Me, "gift"));
			Assert.Equal(1, Held(Carla, Me, "gift"));

			// the dialog closed unsent: Ben's request stays and no cooldown starts
			FacebookHost.get.closeNextDialog = true;
			// Tapping Carla's row and then Ben's leaves Ben's row selected for the send.
			p.Do("tap player3 select_this_player", "tap player1 select_this_player", "tap DHFacebook senddog_toSelectedfriend", "wait 1");
			Assert.Equal(0, Held(Me, Ben, "gift"));
			Assert.Equal(1, Held(Ben, Me, "requestgift"));
			// The second send goes through: a gift to Ben is held and his request to the player is
			// deleted.
			p.Do("tap DHFacebook senddog_toSelectedfriend", "wait 1");
			Assert.Equal(1, Held(Me, Ben, "gift"));
			Assert.Equal(0, Held(Ben, Me, "requestgift"));
			// A countdown near a full day, such as 23:59:xx, makes the send counter begin "wait
			// 2".
			Assert.StartsWith("wait 2", p.Find<DHFacebook>().countertext.text);

			// Anna's row is selected to ask her for a dog; one requestgift to her is held and the
			// ask countdown starts just under 24 hours.
			p.Do("tap player1 select_this_player", "tap player0 select_this_player", "tap DHFacebook requestdog", "wait 1");
			Assert.Equal(1, Held(Me, Anna, "requestgift"));
			Assert.StartsWith("wait 23:59:", p.Find<DHFacebook>().countertext_request.text);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void CollectSendAndAskWaitOutTheirCooldownsAcrossLaterReads()
	{
		using (Play p = Friends()) {
			// The collect, send and ask from the test above run again in one sequence, so all
			// three cooldowns are running.
			p.Do("tap player3 select_this_player", "tap DHFacebook getDogsFromRequests", "wait 1",
				"tap player3 select_this_player", "tap player1 select_this_player", "tap DHFacebook senddog_toSelectedfriend", "wait 1",
				"tap player1 select_this_player", "tap player0 select_this_player", "tap DHFacebook requestdog", "wait 1");
			// Ben sends a gift after the player's send, so the Relogin reads two gifts waiting:
			// Carla's and Ben's.
			FacebookHost.get.send(Ben, Me, "gift");
			Relogin(p);
			DHFacebook fb = p.Find<DHFacebook>();
			int dogs = Save("dogs_received");

			// Carla's and Ben's gifts wait on the player's row; the collect cooldown holds them an hour
			Assert.Equal(new[] { "Carla Moss", "Ben Ortiz" }, fb.dog_received_friendsnames.ToArray());
			p.Do("tap player3 select_this_player", "tap DHFacebook getDogsFromRequests");
			Assert.StartsWith("wait ", fb.ui_received_title.text);
			Assert.Equal(dogs, Save("dogs_received"));
			// Subtracting GetOneDogEverySeconds from the saved collect time makes a full interval
			// appear to have passed, so the next collect is allowed.
			PlayerPrefs.SetInt("last_dog_get", PlayerPrefs.GetInt("last_dog_get") - DeadHunter.GetOneDogEverySeconds);
			p.Do("wait 1", "tap DHFacebook getDogsFromRequests");
			Assert.Equal(dogs + 1, Save("dogs_received"));

			// the dog sent to Ben is read back as sent: his row is plain, and sending again waits a day
			Assert.Equal(0, Row(1).situation);
			p.Do("tap player3 select_this_player", "tap player1 select_this_player", "tap DHFacebook senddog_toSelectedfriend", "wait 1");
			Assert.StartsWith("wait 2", fb.countertext.text);
			// There is still exactly one gift to Ben, because the cooldown blocked the second
			// send.
			Assert.Equal(1, Held(Me, Ben, "gift"));

			// asking Anna again waits a day too
			p.Do("tap player1 select_this_player", "tap player0 select_this_player", "tap DHFacebook requestdog", "wait 1");
			// There is still a single request to Anna, because the ask cooldown blocks the second
			// ask.
			Assert.StartsWith("wait 23:59:", fb.countertext_request.text);
			Assert.Equal(1, Held(Me, Anna, "requestgift"));
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void LogOutClearsTheFlagsAndReloadsTheMenuAndOfflineShowsTheNoConnectionPanel()
	{
		using (Play p = Friends()) {
			p.Do("tap DHFacebook facebook_logout", "wait 1");
			// Logout sets both saved flags to 0 and clears the user id.
			Assert.Equal(0, PlayerPrefs.GetInt("fblogged") + PlayerPrefs.GetInt("fb_publish"));
			Assert.Equal("", FBParameters.userId);
			Assert.False(FB.IsLoggedIn);
			DHFacebook fb = p.Find<DHFacebook>();
			// The login panel comes back without the gold reward container.
			Assert.True(fb.ui_container_login.activeSelf);
			Assert.False(fb.ui_container_login_gold.activeSelf);

			// With fb_publish set and no network, the next start shows the no-connection panel and
			// never initializes Facebook.
			PlayerPrefs.SetInt("fb_publish", 1);
			Application.internetReachability = NetworkReachability.NotReachable;
			try {
				Start(p);
				Assert.True(p.Find<DHFacebook>().ui_container_login_noconection.activeSelf);
				Assert.False(FB.IsInitialized);
			} finally {
				// Reachability is restored even when an assert fails, so later tests in the same
				// process have a network again.
				Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			}
		}
	}

	[Fact]
	public void GooglePlaySignsInPaysTheBonusOnceSubmitsTheKillsUnderTheCapAndUnlocksAchievements()
	{
		using (Play p = new Play()) {
			// The first start signs in to Google Play and pays 3 spankys; the second start
			// authenticates again and pays nothing more.
			p.Do("wait 3");
			int spankys = Save("spankys");
			Start(p);
			Assert.True(PlayGameServices.isSignedIn());
			Assert.Equal(spankys + 3, Save("spankys"));
			Start(p);
			Assert.True(p.Printed("PlayGameServices.authenticate"));
			Assert.Equal(spankys + 3, Save("spankys"));

			// back in the menu the kills go up (above the cap as 0); extreme mode also opens region 4
			SaveLoadData.saveInt("zombies_killed", 600);
			// Region 2 unlocked and extreme mode on are the saves the achievements below depend
			// on.
			SaveLoadData.saveInt("region_unlocked_2", 1);
			SaveLoadData.saveInt("mode_extreme", 1);
			DeadHunter.max_zombies_killed = 500;
			// Going to the shop and back re-enters the menu, which is when the score and
			// achievements are submitted.
			p.Do("tap MenuControl load_shop_scene", "wait 1", "tap WeaponShopControl atras", "wait 1");
			Assert.Equal(0, GPGManager.get.scores["LEADERBOARD_ID_PLACEHOLDER"]);
			Assert.Equal(new[] { "ACHIEVEMENT_ID_1_PLACEHOLDER", "ACHIEVEMENT_ID_3_PLACEHOLDER", "ACHIEVEMENT_ID_4_PLACEHOLDER" }, GPGManager.get.achievements.ToArray());
			// Raising the cap lets the same 600 kills through and adds a fourth achievement.
			DeadHunter.max_zombies_killed = 100000;
			p.Do("tap MenuControl load_shop_scene", "wait 1", "tap WeaponShopControl atras", "wait 1");
			Assert.Equal(600, GPGManager.get.scores["LEADERBOARD_ID_PLACEHOLDER"]);
			Assert.Equal(4, GPGManager.get.achievements.Count);

			// The leaderboard and achievement screens print what was submitted; logout signs out
			// and shows the Google Play sign-in button again.
			p.Do("tap DHGamecenter goLeaderboard", "tap DHGamecenter goAchievement", "tap DHGamecenter logOut", "wait 1");
			Assert.True(p.Printed("Leaderboard LEADERBOARD_ID_PLACEHOLDER: Local Player 600"));
			Assert.True(p.Printed("Achievements: ACHIEVEMENT_ID_1_PLACEHOLDER, ACHIEVEMENT_ID_3_PLACEHOLDER, ACHIEVEMENT_ID_4_PLACEHOLDER, ACHIEVEMENT_ID_5_PLACEHOLDER"));
			Assert.False(PlayGameServices.isSignedIn());
			Assert.True(p.Find<DHGamecenter>().login_googleplay_obj.activeSelf);
			Assert.Empty(Engine.Errors);
		}
	}

	[Fact]
	public void OneExitWindowStaysAcrossScenesAndListsTheFriendsWhoSentDogs()
	{
		using (Play p = Friends()) {
			// Logging out reloads the menu while Carla's row is selected, and afterwards there
			// must still be exactly one AppExit and no AppExitCreator.
			p.Do("tap player3 select_this_player", "tap DHFacebook facebook_logout", "wait 1");
			Assert.Single(Object.FindObjectsOfType<AppExit>());
			Assert.Null(GameObject.Find("AppExitCreator"));
			// Quitting prints the exit window's list of senders, Anna and Carla, from the gifts in
			// the host's initial requests.
			Engine.Quit();
			Assert.True(p.Printed("Anna Lee send you a dog!") && p.Printed("Carla Moss send you a dog!"));
		}
	}
}
