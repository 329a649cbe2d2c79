// The social part of the scene table: the exit window prefab, the Facebook screen and the Google Play panel of scene `main`.
using System.Collections.Generic;
using UnityEngine;

public static partial class Table
{
	static partial void RegisterSocial()
	{
		// The builder makes a bare AppExit object under the same path that SocialInMain passes to
		// Resources.Load, so the exit creator below receives this object.
		Engine.Prefabs["Prefabs/AppExit"] = () => {
			GameObject go = new GameObject("AppExit");
			go.AddComponent<AppExit>();
			return go;
		};
	}

	/// <summary>
	/// Builds the menu's social objects under root, and wires every Facebook field to a child
	/// object made here. The children are nested as the fields group: the login rewards, the
	/// new-friends panel, the scrollable player list and the panel under a selected row.
	/// </summary>
	static partial void SocialInMain(GameObject root)
	{
		Add<AppExitCreator>(Obj("AppExitCreator", root)).AppExitPrefab = (GameObject)Resources.Load("Prefabs/AppExit");
		Add<DHGamecenter>(Obj("googleplay", root));

		DHFacebook fb = Add<DHFacebook>(Obj("facebook", root));
		fb.initOnStart = true;
		// The player list starts empty rather than null.
		fb.players_obj = new List<GameObject>();
		fb.ui_container_login = Obj("ui_container_login", fb.gameObject);
		// The gold and dogs login values both sit inside the gold container, which itself sits
		// inside the login container.
		fb.ui_container_login_gold = Obj("ui_container_login_gold", fb.ui_container_login);
		fb.ui_login_gold_value = FbText("ui_login_gold_value", fb.ui_container_login_gold);
		fb.ui_login_dogs_value = FbText("ui_login_dogs_value", fb.ui_container_login_gold);
		fb.ui_panel_newfriends = Obj("ui_panel_newfriends", fb.gameObject);
		fb.ui_panel_newfriends_reward = FbText("ui_panel_newfriends_reward", fb.ui_panel_newfriends);
		fb.ui_container_players = Obj("ui_container_players", fb.gameObject);
		// The scroll area, the content list and both templates share this one parent object.
		GameObject scroll = Obj("scrollableArea", fb.ui_container_players);
		fb.scrollableArea = scroll.AddComponent<tk2dUIScrollableArea>();
		fb.content_list = Obj("content_list", scroll).transform;
		fb.player_template = Obj("player_template", scroll);
		// The template is inactive and carries an fb_player_info, so any copy instantiated from it
		// starts hidden and has that component.
		fb.player_template.SetActive(false);
		Add<fb_player_info>(fb.player_template);
		fb.more_friends_template = Obj("more_friends_template", scroll);

		// The panel under the selected row: send or ask (standard), a friend's request, the dogs received.
		fb.ui_panel = Obj("ui_panel", fb.gameObject);
		fb.ui_panel_standard = Obj("ui_panel_standard", fb.ui_panel);
		fb.countertext = FbText("countertext", fb.ui_panel_standard);
		fb.btn_send_dog1 = Obj("btn_send_dog1", fb.ui_panel_standard).AddComponent<tk2dSlicedSprite>();
		fb.countertext_request = FbText("countertext_request", fb.ui_panel_standard);
		fb.btn_request_dog1 = Obj("btn_request_dog1", fb.ui_panel_standard).AddComponent<tk2dSlicedSprite>();
		fb.ui_panel_requested_dog = Obj("ui_panel_requested_dog", fb.ui_panel);
		fb.ui_requested_title = FbText("ui_requested_title", fb.ui_panel_requested_dog);
		fb.countertext2 = FbText("countertext2", fb.ui_panel_requested_dog);
		fb.btn_send_dog2 = Obj("btn_send_dog2", fb.ui_panel_requested_dog).AddComponent<tk2dSlicedSprite>();
		fb.ui_panel_received_dog = Obj("ui_panel_received_dog", fb.ui_panel);
		fb.ui_received_title = FbText("ui_received_title", fb.ui_panel_received_dog);
		fb.ui_btn_getdog = Obj("ui_btn_getdog", fb.ui_panel_received_dog);
	}

	/// <summary>
	/// Makes a named child of parent with a tk2dTextMesh on it and returns the text, for the many
	/// Facebook labels.
	/// </summary>
	static tk2dTextMesh FbText(string name, GameObject parent)
	{
		return Obj(name, parent).AddComponent<tk2dTextMesh>();
	}
}
