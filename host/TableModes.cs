// The scene table's modes: the intro cutscene and the bonus round in the mission scene, the trailer scene.
using UnityEngine;

public static partial class Table
{
	static partial void RegisterModes()
	{
		// no line opens the trailer: the host's `load trailer` does
		Engine.Scenes["trailer"] = () => {
			Obj("CameraBlack");
			Obj("ambientfx").AddComponent<AudioSource>();
			Add<MODETRAILER>(Obj("MODETRAILER"));
			Done();
		};
		// a secret box of the bonus round: shots hit it on the interactive layer 20 (made plain: the
		// mission scene loads it while it is being built)
		Engine.Prefabs["Prefabs/bonusbox"] = () => {
			GameObject go = new GameObject("secretbox");
			go.layer = 20;
			go.AddComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
			go.AddComponent<bonusbox>();
			return go;
		};
	}

	static partial void ModesInMission(GameObject root)
	{
		if (DeadHunter.MODE_CUTSCENE) IntroInMission();
		if (DeadHunter.MODE_BONUS) {
			MODEBONUS b = Add<MODEBONUS>(Obj("MODEBONUS"));
			b.secretbox_template = Resources.Load("Prefabs/bonusbox") as GameObject;
			b.obj_finish = Obj("obj_finish", b.gameObject);
			b.obj_finish.SetActive(false);
			// the player stands before the field where the boxes appear, and the shots hit them
			foreach (Component c in built) {
				if (c is SpawnPlayerValues) c.transform.position = new Vector3(10f, 1.6f, 60f);
				if (c is AutoFireCS) ((AutoFireCS)c).HitLayers |= 1 << 20;
			}
		}
	}

	static void IntroInMission()
	{
		// the mission scene has the blank CameraBlack; the cutscene mutes the ambient sound
		Obj("ambientfx").AddComponent<AudioSource>();
		// the cutscene's persons that mission 1-1-1 does not build
		foreach (string n in new[] { "person7", "person18", "person19" }) {
			GameObject p = Obj(n);
			Add<PersonControl2>(p);
			p.AddComponent<Animator>();
		}
		GameObject go = Obj("MODEINTRO");
		MODEINTRO m = Add<MODEINTRO>(go);
		// the cars' clip calls the cutscene's steps on this object
		m.cutscene_cars = go.AddComponent<Animation>();
		m.cutscene_cars.playAutomatically = false;
		AnimationClip cars = new AnimationClip { name = "cars", length = 8f };
		string[] steps = { "addbotonsaltar", "start_humo", "cae_zombiecar", "ralentizaZombie" };
		for (int i = 0; i < steps.Length; i++) cars.AddEvent(new AnimationEvent { time = 1f + i, functionName = steps[i] });
		m.cutscene_cars.AddClip(cars, "cars");
		GameObject car = Obj("zombiecar", go);
		m.linkcar = Obj("linkcar", car).transform;
		m.linkcar2 = Obj("linkcar2", car).transform;
		m.humo = Obj("humo", go);
		m.humo.SetActive(false);
		m.CameraTrailer = Obj("CameraTrailer", go);
		m.CameraTrailer.AddComponent<Camera>();
		// the camera paths play one after the other; the last one's 75% ends the cutscene
		CameraPathBezierAnimator last = null;
		for (int i = 0; i < 3; i++) {
			CameraPathBezierAnimator a = Obj("camerapath" + i, m.CameraTrailer).AddComponent<CameraPathBezierAnimator>();
			a.pathTime = 6f;
			if (last) last.nextAnimation = a;
			else m.primeraanimationcam = a;
			last = a;
		}
		m.ultimaanimation = last;
		m.CameraGUI = Obj("CameraGUI", go);
		m.boton_continua = Obj("boton_continua", m.CameraGUI);
		m.boton_continua.SetActive(false);
		m.boton_saltar = Obj("boton_saltar", m.CameraGUI);
		m.boton_saltar.SetActive(false);
	}
}
