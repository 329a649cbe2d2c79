// The community levels' scene ServerMaps: the level list (ServerMapsRequest, one row holding localmission_info
// per level), the download window (ui_download_level) and the hearts it spends.
using UnityEngine;

public static partial class Table
{
	static partial void RegisterLevels()
	{
		Engine.Scenes["ServerMaps"] = ServerMapsScene;
	}

	static void ServerMapsScene()
	{
		Add<HeartsControl>(Obj("HeartsControl"));
		GameObject list = Obj("ServerMapsRequest");
		Add<ServerMapsRequest>(list).row_template = Add<localmission_info>(Obj("row", list));
		GameObject window = Obj("ui_download_level");
		tk2dUITextInput input = Add<tk2dUITextInput>(Obj("textinput", window));
		input.SendMessageTarget = window;
		input.SendMessageOnTextChangeMethodName = "update_codename";
		Add<ui_download_level>(window).textinput = input;
		Done();
	}
}
