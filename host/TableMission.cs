// The mission's part of the scene table: the mission scenes room..room5 (one builder reading the loaded
// mission), the missions scene, and the persons, weapons and effects that a mission instantiates.
using System.Collections.Generic;
using UnityEngine;

public static partial class Table
{
	// Waypoints the mission files index, in front of the player (who looks down -Z): 0-1, 5-6, 9-0 and 7-8
	// stand within 3 units, so a zombie sent to one reaches a human on the other.
	static readonly Vector2[] puntos = {
		new Vector2(-4, -15), new Vector2(-2.5f, -15), new Vector2(-2, -18), new Vector2(0, -18), new Vector2(2, -18),
		new Vector2(3, -12), new Vector2(4.5f, -12), new Vector2(4.5f, -13.5f), new Vector2(6, -14), new Vector2(-4, -13.5f)
	};

	static partial void RegisterMissions()
	{
		// All five mission scenes share one builder, which reads LoadMission instead of the
		// scene's name.
		foreach (string s in new[] { "room", "room2", "room3", "room4", "room5" }) Engine.Scenes[s] = Mission;
		Engine.Scenes["missions"] = Missions;
		// One builder serves person_0 to person_36, 37 prefab names, so every person is built the
		// same way.
		for (int i = 0; i <= 36; i++) Engine.Prefabs["Prefabs/person_" + i] = Person;
		// weapon models by the clips their kind plays
		Armas("idle shoot recarga_bala_out recarga_bala recarga_bala_in", "rifle_hunting rifle_bolt sniper_heavy");
		Armas("idle shoot recarga_out recarga_in", "m16 rifle_marksman sniper_tactical rifle_antimateriel sniper_silenced assault_rifle smg rifle_longrange sniper_elite machinegun rifle_desert minigun rifle_extreme rifle_golden smg_extreme rifle_guaranteed");
		Armas("idle_pistol shoot_pistol pistol_reload_out pistol_reload_in", "pistol shotgun shotgun_combat");
		Armas("idle_rpg shoot_rpg recarga_rpg", "launcher");
		Armas("idle_arc shoot_arc recarga_arc", "crossbow");
		Engine.Prefabs["Prefabs/radarcells_game"] = () => {
			GameObject go = new GameObject("radarcells_game");
			go.AddComponent<RadarControl>().pantalla = go.AddComponent<tk2dTextMesh>();
			return go;
		};
		foreach (string n in new[] { "bulletline", "DH_flecha", "bloodsplatter", "concretesplatter", "glassplatter", "explosionFX" }) {
			// The foreach declares n anew on each pass, so each lambda keeps its own name. Every
			// effect gets a timetodestroy of 2.
			Engine.Prefabs["Prefabs/" + n] = () => {
				GameObject go = new GameObject(n);
				go.AddComponent<AutoDestruction>().timetodestroy = 2f;
				return go;
			};
		}
		foreach (string n in new[] { "bulletwithCamprefab", "bulletwithCamFlecha", "MisilwithCamprefab" }) BalaCam<BulletwithCam>(n);
		BalaCam<BulletSecundariawithCam>("bulletSecundariawithCamprefab");
	}

	/// <summary>
	/// Registers one prefab per name in nombres, with _game appended, so pistol becomes
	/// Prefabs/pistol_game. Each prefab has an Animation holding the kind's clips and a spawnweapon
	/// point 0.6 units along its local Z.
	/// </summary>
	static void Armas(string clips, string nombres)
	{
		foreach (string n in nombres.Split(' ')) {
			string nombre = n + "_game";
			Engine.Prefabs["Prefabs/" + nombre] = () => {
				GameObject go = new GameObject(nombre);
				Clips(go.AddComponent<Animation>(), clips);
				Transform punta = new GameObject("spawnweapon").transform;
				punta.parent = go.transform;
				punta.localPosition = new Vector3(0, 0, 0.6f);
				return go;
			};
		}
	}

	static void Clips(Animation a, string clips)
	{
		// Clips whose names start with weapon are 0.3 long and all others 1, so weaponZoomIN lasts
		// 0.3 and idle lasts 1. Each clip is added under its own name.
		foreach (string c in clips.Split(' ')) a.AddClip(new AnimationClip { name = c, length = c.StartsWith("weapon") ? 0.3f : 1f }, c);
	}

	/// <summary>
	/// The constraint lets BulletSecundariawithCam share this builder. The camera child starts
	/// disabled.
	/// </summary>
	static void BalaCam<T>(string nombre) where T : BulletwithCam
	{
		Engine.Prefabs["Prefabs/" + nombre] = () => {
			GameObject go = new GameObject(nombre);
			go.AddComponent<T>();
			GameObject cam = new GameObject("cam");
			cam.transform.parent = go.transform;
			cam.AddComponent<Camera>().enabled = false;
			return go;
		};
	}

	/// <summary>A person body: the script and its clips on the root, a collider per part on layer 8.</summary>
	static GameObject Person()
	{
		GameObject go = new GameObject("person");
		PersonControl2 p = go.AddComponent<PersonControl2>();
		Clips(go.AddComponent<Animation>(), "idle walk attack hit death up");
		Parte(go, "head", 1.6f, 0.3f, 3f, 1);
		p.pecho = Parte(go, "body", 1.1f, 0.7f, 1f, 2).transform;
		p.pecho.gameObject.AddComponent<MeshRenderer>();
		Parte(go, "legs", 0.4f, 0.8f, 0.5f, 3);
		return go;
	}

	/// <summary>
	/// Each part's box is 0.45 wide, alto tall and 0.3 deep, centred at height y. Head, body and
	/// legs take multipliers 3, 1 and 0.5 and zones 1, 2 and 3. Layer 8 is one of the layers in the
	/// player's HitLayers.
	/// </summary>
	static GameObject Parte(GameObject person, string name, float y, float alto, float mult, int zona)
	{
		GameObject g = new GameObject(name);
		g.layer = 8;
		g.transform.parent = person.transform;
		g.transform.localPosition = new Vector3(0, y, 0);
		g.AddComponent<BoxCollider>().size = new Vector3(0.45f, alto, 0.3f);
		ZombieBodyParameter z = g.AddComponent<ZombieBodyParameter>();
		z.damage_multiplier = mult;
		z.zone_body = zona;
		return g;
	}

	/// <summary>room..room5: what the loaded mission needs around the player.</summary>
	static void Mission()
	{
		// There are always at least two spawns, and one more for each step of SpawnPlayerID: ID 3
		// gives 4 spawns and ID 0 gives 2.
		int spawns = Mathf.Max(2, LoadMission.SpawnPlayerID + 1);

		GameObject player = Obj("Player");
		GameObject camara = Obj("PlayerCamera", player);
		camara.AddComponent<Camera>();
		AutoFireCS af = Add<AutoFireCS>(camara);
		af.player = player.transform;
		// The mask is 257, made of layer 0 (the ground and the wall) and layer 8 (the persons'
		// parts). The UI's layer 5 is left out, and the bonus round adds layer 20.
		af.HitLayers = (1 << 0) | (1 << 8);
		af.bullets_remain_primaria = af.bullets_remain_secundaria = 0; // first magazines full
		af.weapon_offset = Obj("weapon_offset", camara).transform;
		af.weapon_zoomINOUT = af.weapon_offset.gameObject.AddComponent<Animation>();
		Clips(af.weapon_zoomINOUT, "weaponMoveStart weaponMoveStop weaponZoomIN weaponZoomOUT weaponChange");
		af.weapon_models = Obj("weapon_models", af.weapon_offset.gameObject);
		af.hand_animator = Obj("hands", af.weapon_models).AddComponent<Animation>();
		Clips(af.hand_animator, "idle shoot_dragunov");
		// the effects' templates (plain prefabs, safe to load while the scene is built)
		af.bulletwithCamprefab = Plantilla("bulletwithCamprefab");
		af.bulletSecundariawithCamprefab = Plantilla("bulletSecundariawithCamprefab");
		af.MisilwithCamprefab = Plantilla("MisilwithCamprefab");
		af.bloodsplatter = Plantilla("bloodsplatter");
		af.concretesplatter = new[] { Plantilla("concretesplatter") };
		af.glassplatter = new[] { Plantilla("glassplatter") };
		af.explosionFX = Plantilla("explosionFX");
		af.CamMordido_obj = Obj("CamMordido", camara).transform;
		af.CamMordido = af.CamMordido_obj.gameObject.AddComponent<Camera>();
		// The bite camera starts disabled. Its triangle is hidden, and its LookAt points it at the
		// player camera.
		af.CamMordido.enabled = false;
		af.CamMordido_triangle = Obj("CamMordido_triangle", af.CamMordido_obj.gameObject);
		Add<LookAt>(af.CamMordido_triangle).cam = camara.transform;
		af.CamMordido_triangle.SetActive(false);
		af.fx_freeze = Obj("fx_freeze", camara);
		Add<fxfreezeloop>(af.fx_freeze).mymaterial = new Material(Shader.Find("fx"));
		af.fx_freeze.SetActive(false);

		// the UI, seen by its own camera (layer 5, out of the shots' way)
		af.cameragui = Obj("cameragui");
		// cameragui is a root of its own, not a child of the player.
		af.cameragui.AddComponent<Camera>();
		af.button_fire_sprite = Boton<tk2dSprite>("button_fire_sprite", af.cameragui);
		af.button_zoom_sprite = Boton<tk2dSprite>("button_zoom_sprite", af.cameragui);
		af.button_radar_sprite = Boton<tk2dSlicedSprite>("button_radar_sprite", af.cameragui);
		af.button_spanky_sprite = Boton<tk2dSlicedSprite>("button_spanky_sprite", af.cameragui);
		af.button_hollowbullets_sprite = Boton<tk2dSlicedSprite>("button_hollowbullets_sprite", af.cameragui);
		af.button_dogs_sprite = Boton<tk2dSlicedSprite>("button_dogs_sprite", af.cameragui);
		af.gui_zoom_mirilla = Obj("gui_zoom_mirilla", af.cameragui).AddComponent<MeshRenderer>();
		af.gui_mirilla = Obj("gui_mirilla", af.cameragui).AddComponent<MeshRenderer>();
		af.ui_sms = Texto("ui_sms", af.cameragui);
		af.scrollzoombar = Add<tk2dUIScrollbar>(Obj("scrollzoombar", af.cameragui));
		// Scroll moves are sent as scroll_zoom to the player camera, the object AutoFireCS is on.
		af.scrollzoombar.SendMessageTarget = camara;
		af.scrollzoombar.SendMessageOnScrollMethodName = "scroll_zoom";
		GameObject fx = Obj("fx_headshot", af.cameragui);
		fxAnimation fa = Add<fxAnimation>(fx);
		fa.title = Texto("title", fx);
		fa.value = Texto("value", fx);
		fa.icon = Add<tk2dSprite>(Obj("icon", fx));
		fa.icon.gameObject.AddComponent<MeshRenderer>();
		// The headshot effect is kept on the UI camera as a template. Its texts and icon are
		// already set, so Done() leaves them alone.
		af.fx_headshot_template = fx;

		GameObject sp = Obj("SpawnsPlayer");
		for (int i = 0; i < spawns; i++) {
			SpawnPlayerValues v = Add<SpawnPlayerValues>(Obj("spawn" + i, sp));
			// Spawn i stands at (0, 1.6, 4i), so 3 spawns sit at z 0, 4 and 8. Each may shift up
			// to 3 units sideways and turn between 140 and 220 degrees, around 180, which faces
			// -Z.
			v.transform.position = new Vector3(0, 1.6f, 4 * i);
			v.offsetX_min = -3;
			v.offsetX_max = 3;
			v.ladooPuesto = true;
			v.yaw_min = 140;
			v.yaw_max = 220;
		}
		TriggerBulletCam tb = Add<TriggerBulletCam>(Obj("TriggerBulletCam"));
		// There is one disabled bullet camera per spawn, and all of them stand at the same world
		// point (2, 3, -8).
		tb.cameras = new Camera[spawns];
		for (int i = 0; i < spawns; i++) tb.cameras[i] = Camara("bulletcam" + i, tb.gameObject, new Vector3(2, 3, -8));
		tb.camref_whenzombiemuerde = Camara("camref_whenzombiemuerde", tb.gameObject, Vector3.zero);

		createmutantes cm = Add<createmutantes>(Obj("createmutantes"));
		// There are at least ten waypoints, more when the mission names a higher index: a highest
		// index of 12 gives 13.
		int n = 10;
		if (LoadMission.person_initial_position != null)
			foreach (List<int> l in new[] { LoadMission.person_initial_position, LoadMission.person_objetive_position, LoadMission.waypoint_intermedio_1, LoadMission.waypoint_intermedio_2, LoadMission.waypoint_intermedio_3 })
				foreach (int w in l) n = Mathf.Max(n, w + 1);
		cm.waypoints = new Transform[n];
		for (int i = 0; i < n; i++) {
			cm.waypoints[i] = Obj("waypoint" + i, cm.gameObject).transform;
			// The first ten take the fixed points, with (x, y) becoming (x, 0, y). The rest line
			// up along z = -16 from x = 0, so waypoint 12 is at (2, 0, -16).
			cm.waypoints[i].position = i < 10 ? new Vector3(puntos[i].x, 0, puntos[i].y) : new Vector3(i - 10, 0, -16);
		}
		GameObject muro = Obj("muro"); // behind the field: a miss hits concrete
		muro.AddComponent<BoxCollider>().size = new Vector3(60, 10, 1);
		muro.transform.position = new Vector3(0, 5, -30);
		AudioSource musica = Obj("music").AddComponent<AudioSource>();
		musica.loop = true;
		musica.playOnAwake = false;
		Obj("CameraBlack");
		// ExtrasInMission looks this root up by name among the pending roots to hang the
		// helicopter's path camera on it, so it must exist before that call.
		GameObject caminos = Obj("PathSpawnsCameras");
		Camara("CameraCuerda", caminos, new Vector3(0, 4, 2));
		// Spawn 0 gets no path camera: with 3 spawns only PathCamera1 and PathCamera2 are made.
		for (int i = 1; i < spawns; i++) Add<CameraPathBezierAnimator>(Obj("PathCamera" + i, caminos)).pathTime = 3f;
		Add<FingerManager>(Obj("FingerManager"));
		initialdetector id = Add<initialdetector>(Obj("initialdetector"));
		id.RadarMaterial = new Material(Shader.Find("radar"));
		id.objecttohide = Obj("marcas", id.gameObject);

		// Both hooks scan the scripts added above and change them, moving the spawns for the bonus
		// round, adding a hit layer and setting the pause template. They must run after those
		// scripts exist and before Done() fills whatever is still null.
		ModesInMission(player);
		ExtrasInMission(player);
		Done();
	}

	static GameObject Plantilla(string name)
	{
		return (GameObject)Resources.Load("Prefabs/" + name);
	}

	/// <summary>
	/// A UI button sits on layer 5, which the shots' mask leaves out, with a box collider to
	/// receive taps. Using Add rather than AddComponent lets Done() fill the sprite's null fields.
	/// </summary>
	static T Boton<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = Obj(name, parent);
		go.layer = 5;
		go.AddComponent<BoxCollider>();
		return Add<T>(go);
	}

	static tk2dTextMesh Texto(string name, GameObject parent)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		return Add<tk2dTextMesh>(go);
	}

	/// <summary>
	/// Makes a disabled camera placed by world position under parent.
	/// </summary>
	static Camera Camara(string name, GameObject parent, Vector3 pos)
	{
		GameObject go = Obj(name, parent);
		go.transform.position = pos;
		Camera c = go.AddComponent<Camera>();
		c.enabled = false;
		return c;
	}

	/// <summary>The missions scene: its script with the maps and missions lists, the hearts.</summary>
	static void Missions()
	{
		GameObject go = Obj("MissionsControl");
		Add<MissionsControl>(go);
		GameObject h = Obj("hearts", go);
		// Setting hearts_text here keeps Done() from giving that field a blank object.
		Add<HeartsControl>(h).hearts_text = h.AddComponent<tk2dTextMesh>();
		Done();
	}
}
