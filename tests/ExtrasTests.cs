using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ExtrasTests
{
	readonly ITestOutputHelper o;
	public ExtrasTests(ITestOutputHelper o) { this.o = o; }

	static Play Mission(Action setup = null, int mapa = 1, string mision = "1 1", string more = "wait 0.5")
	{
		Play p = new Play();
		p.Do("wait 3");
		Engine.Quit();
		p.Restart();
		p.Do("wait 3");
		if (setup != null) setup();
		p.Do("tap MenuControl load_next_scene", "wait 0.5");
		if (mapa != 1) p.Do("tap MissionsControl select_map " + mapa);
		p.Do("tap MissionsControl play " + mision, more);
		return p;
	}

	void Dump(Play p) { foreach (string s in p.printed) o.WriteLine(s); foreach (string s in Engine.Errors) o.WriteLine("ERR " + s); }

	[Fact]
	public void Explore()
	{
		using (Play p = Mission()) {
			p.Do("tap AutoFireCS pause", "wait 0.5");
			o.WriteLine("ts " + Time.timeScale + " st " + DeadHunter.status_game);
			p.Do("tap pause reanudar", "wait 1");
			o.WriteLine("ts " + Time.timeScale + " st " + DeadHunter.status_game);
			p.Do("tap AutoFireCS activate_dog_helper", "wait 0.5");
			o.WriteLine("ts " + Time.timeScale);
			p.Do("tap DHFacebookInGame close", "wait 0.5");
			o.WriteLine("ts " + Time.timeScale);
			p.Do("tap AutoFireCS activate_radar", "tap AutoFireCS activate_powerup", "wait 3");
			o.WriteLine("radar " + p.Find<AutoFireCS>().weapon_object_radar.activeSelf);
			p.Do("wait 8");
			o.WriteLine("radar " + p.Find<AutoFireCS>().weapon_object_radar.activeSelf);
			p.Do("pause", "wait 0.5", "tap pause menuprincipal", "wait 1");
			Dump(p);
		}
	}

	[Fact]
	public void XExploreHeli()
	{
		using (Play p = Mission(() => { SaveLoadData.saveInt("region_unlocked_2", 1); SaveLoadData.saveInt("last_special_day_unblocked_2", 2); }, 2, "3 1")) {
			AutoFireCS af = p.Find<AutoFireCS>();
			for (int i = 0; i < 8; i++) { p.Do("wait 2"); o.WriteLine(af.player.position + " " + DeadHunter.status_game + " " + GameObject.Find("helicopter").transform.position); }
			p.Do("tap AutoFireCS activate_spanky", "tap AutoFireCS activate_powerup");
			for (int i = 0; i < 12; i++) { p.Do("wait 2"); o.WriteLine(af.player.position + " " + DeadHunter.status_game + " " + GameObject.Find("helicopter").transform.position); }
			Dump(p);
		}
	}

	[Fact]
	public void ExploreDog()
	{
		using (Play p = Mission(() => SaveLoadData.saveInt("dogs_received", 2))) {
			PersonControl2 z = GameObject.Find("person0").GetComponent<PersonControl2>();
			p.Do("tap AutoFireCS activate_dog_helper", "tap AutoFireCS activate_powerup");
			GameObject dog = GameObject.Find("dog(Clone)");
			for (int i = 0; i < 16; i++) { p.Do("wait 0.5"); o.WriteLine(dog.transform.position + " " + dog.activeSelf + " z " + z.transform.position + " " + z.parado + " st " + DeadHunter.status_game); }
			Dump(p);
		}
	}
}
