// The menu's part of the scene table: scene `main` (the weapon showcase, counters, event panels) and the prefabs that the menu opens.
using UnityEngine;

public static partial class Table
{
	static partial void RegisterMenus()
	{
		// Registers the builder of scene main. Every prefab builder below makes its object with
		// Obj and ends in its own Done(), so the object it returns is already wired and awake.
		Engine.Scenes["main"] = MainMenu;
		MenuPrefab<ModeTutorial>("MODE_TUTORIAL");
		Engine.Prefabs["Prefabs/ui_newsletter"] = () => {
			GameObject go = Obj("ui_newsletter");
			// Each change of the input's text is sent as update_levelname to the window itself,
			// where newsletterUI sits. Setting textinput here keeps Done() from giving that field
			// a blank object.
			tk2dUITextInput input = Add<tk2dUITextInput>(Obj("textinput", go));
			input.SendMessageTarget = go;
			input.SendMessageOnTextChangeMethodName = "update_levelname";
			Add<newsletterUI>(go).textinput = input;
			Done();
			return go;
		};
		MenuPrefab<AppoxeeRewardUI>("ui_appoxee_reward");
		// notices that only close
		foreach (string n in new[] { "ui_welcomeGift", "ui_box_unlockEXTREME", "ui_appoxee_firestormgif", "ui_appoxee_doblerewardui" })
			MenuPrefab<hideAction>(n);
		Engine.Prefabs["Prefabs/UI_LOADING_SCENE"] = () => {
			GameObject go = Obj("UI_LOADING_SCENE");
			ui_loading_scene ls = Add<ui_loading_scene>(go);
			ls.master = Obj("master", go);
			GameObject bg = Obj("loading_background", ls.master);
			bg.AddComponent<MeshFilter>();
			LoadingScreen sc = Add<LoadingScreen>(bg);
			sc.CameraUIString = "";
			// These fields are no longer null, so Done() leaves them as they are and fills only
			// the script's other empty engine-object fields.
			sc.loading_material = new Material(Shader.Find("Unlit/Texture"));
			Done();
			return go;
		};
	}

	/// <summary>
	/// Each load of the prefab builds a fresh inactive root named after it, with one script of type
	/// T, then wires it and wakes it.
	/// </summary>
	static void MenuPrefab<T>(string name) where T : Component
	{
		Engine.Prefabs["Prefabs/" + name] = () => {
			GameObject go = Obj(name);
			Add<T>(go);
			Done();
			return go;
		};
	}

	static void MainMenu()
	{
		GameObject root = Obj("MenuControl");
		// The -1 entries make Done() skip these three fields, so they stay null when the menu
		// wakes.
		MenuControl mc = Add<MenuControl>(root, "arma_primaria=-1", "arma_secundaria=-1", "calabaza=-1");
		mc.arma_pos_ref = MenuSpot("arma_pos_ref", root, 0, 0);
		mc.arma_pos_ref_Left = MenuSpot("arma_pos_ref_Left", root, -5, 0);
		mc.arma_pos_ref_Right = MenuSpot("arma_pos_ref_Right", root, 5, 0);
		mc.ui_options = Obj("ui_options", root);
		// Done() activates only roots, so this child keeps its own inactive state and stays hidden
		// after the menu wakes.
		mc.ui_options.SetActive(false);
		Add<AllocateObjects>(Obj("AllocateObjects"));
		ShopCounters();
		foreach (string k in new[] { "spankys", "bullets_hollow", "radarcells", "missiles", "dogs_received" }) {
			GameObject c = Obj(k, root);
			ui_consumibles u = Add<ui_consumibles>(c);
			u.clave = k;
			// The text mesh goes on with AddComponent, not Add, so it is not in Done()'s list and
			// its own fields are not filled.
			u.texto = c.AddComponent<tk2dTextMesh>();
		}
		generatorCoins gc = Add<generatorCoins>(Obj("generatorCoins"));
		// MenuSpot places by world position at depth 10, so pointA is at (0, -10, 10) and pointB
		// at (0, 0, 10).
		gc.pointA = MenuSpot("pointA", gc.gameObject, 0, -10);
		gc.pointB = MenuSpot("pointB", gc.gameObject, 0, 0);
		eventoBeZombieUI ez = Add<eventoBeZombieUI>(Obj("eventoBeZombieUI"));
		ez.pointA = MenuSpot("pointA", ez.gameObject, 0, -10);
		ez.pointB = MenuSpot("pointB", ez.gameObject, 0, 0);
		Add<AssetBundleLoader>(Obj("AssetBundleLoader"));
		// the play-time counter stays from the first menu on (it keeps itself across scenes)
		if (!Object.FindObjectOfType<ContadorSegundos>()) Add<ContadorSegundos>(Obj("ContadorSegundos"));
		// The social and shop parts are added before Done(), so they are wired and woken with the
		// rest of the menu.
		SocialInMain(root);
		ShopInMain(root);
		Done();
	}

	static Transform MenuSpot(string name, GameObject parent, float x, float y)
	{
		Transform t = Obj(name, parent).transform;
		t.position = new Vector3(x, y, 10);
		return t;
	}
}
