// The in-mission extras of the scene table: the pause panel, the helper dog, the log-in notice for
// dogs, the tints' colours, the weather light, and the helicopter or car of the missions that name one.
using System.Collections.Generic;
using UnityEngine;

public static partial class Table
{
	static partial void RegisterExtras()
	{
		// made plain: the pause panel is loaded while the mission scene is being built
		Engine.Prefabs["Prefabs/panel_pause"] = () => {
			GameObject go = new GameObject("panel_pause");
			ControlPause c = go.AddComponent<ControlPause>();
			c.posref = Hijo<Transform>("posref", go);
			c.zombieslefttext = Hijo<tk2dTextMesh>("zombieslefttext", go);
			c.mission_description = Hijo<tk2dTextMesh>("mission_description", go);
			return go;
		};
		// the dog runs on the ground (layer 0), itself out of the shots' and its probe's way
		Engine.Prefabs["Prefabs/dog"] = () => {
			GameObject go = new GameObject("dog");
			go.layer = 9;
			dogControl d = go.AddComponent<dogControl>();
			d.doganimation = go.AddComponent<Animation>();
			Clips(d.doganimation, "run bite idle");
			d.dogcollider = go.AddComponent<SphereCollider>();
			d.dog_raycast = Hijo<Transform>("probe", go);
			d.onlyRaycast = 1;
			d.waypoints_intermedios = new List<Transform>();
			return go;
		};
		Engine.Prefabs["Prefabs/ui_question_login_fb"] = () => {
			GameObject go = new GameObject("ui_question_login_fb");
			DHFacebookInGame f = go.AddComponent<DHFacebookInGame>();
			f.btn_login = Hijo<Transform>("btn_login", go).gameObject;
			f.btn_no = Hijo<Transform>("btn_no", go).gameObject;
			f.bnt_close = Hijo<Transform>("bnt_close", go).gameObject;
			f.mensaje = Hijo<tk2dTextMesh>("mensaje", go);
			return go;
		};
	}

	static T Hijo<T>(string name, GameObject parent) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	static partial void ExtrasInMission(GameObject root)
	{
		foreach (Component c in built) {
			if (c is AutoFireCS) ((AutoFireCS)c).panel_pause_template = (GameObject)Resources.Load("Prefabs/panel_pause");
			if (c is fxfreezeloop) {
				((fxfreezeloop)c).myredcolor = new Color(1f, 0f, 0f, 1f);
				((fxfreezeloop)c).myfreezecolor = new Color(0.4f, 0.8f, 1f, 1f);
			}
		}
		// the light's places for sunny, night and rain
		LightVolumeWeather lw = Add<LightVolumeWeather>(Obj("LightVolumeWeather"));
		lw.trlight = Obj("light", lw.gameObject).transform;
		lw.weathers_pos = new Transform[3];
		for (int i = 0; i < 3; i++) {
			lw.weathers_pos[i] = Obj("weather" + i, lw.gameObject).transform;
			lw.weathers_pos[i].position = new Vector3(10f * i - 10f, 30f, 10f);
			lw.weathers_pos[i].rotation = Quaternion.Euler(50f, 60f * i, 0f);
		}
		if (LoadMission.helicopter >= 1) {
			// the platform the player rides, flying to and fro before the scene; its intro camera path
			HelicopterController h = Add<HelicopterController>(Obj("helicopter"));
			h.transform.position = new Vector3(-6f, 8f, 6f);
			h.helicopter_obj = h.gameObject;
			h.ruta = Ruta("ruta_helicopter", new Vector3(6f, 8f, 6f), new Vector3(-6f, 8f, 6f));
			Sonido(h.gameObject);
			Add<CameraPathBezierAnimator>(Obj("PathCameraHelicopter", roots.Find(g => g.name == "PathSpawnsCameras"))).pathTime = 3f;
		}
		if (LoadMission.CarPathId >= 1) {
			AICar car = Add<AICar>(Obj("car"));
			car.transform.position = new Vector3(-20f, 0f, -22f);
			car.ruta = Ruta("ruta_car", new Vector3(20f, 0f, -22f), new Vector3(-20f, 0f, -22f));
			Sonido(car.gameObject);
		}
	}

	static Transform[] Ruta(string name, params Vector3[] puntos)
	{
		GameObject r = Obj(name);
		Transform[] t = new Transform[puntos.Length];
		for (int i = 0; i < puntos.Length; i++) {
			t[i] = Obj(name + i, r).transform;
			t[i].position = puntos[i];
		}
		return t;
	}

	static void Sonido(GameObject go)
	{
		AudioSource a = go.AddComponent<AudioSource>();
		a.loop = true;
		a.playOnAwake = false;
	}
}
