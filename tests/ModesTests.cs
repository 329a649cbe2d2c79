/*
 * Runs the special modes through Play: the first start intro, the trailer and the bonus event.
 * Each test checks objects, printed text and saved values as time passes. fades holds the two
 * messages the fades log, and the tests compare Engine.Errors against it instead of expecting no
 * errors. Guardado reads the six saved counts named in claves, and Premios parses the six prizes
 * from the bonus screen in the same order, so the bonus test can check before plus prizes against
 * after. Apuntar simulates a drag that turns the aim onto a box in reach.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class ModesTests
{
	/// <summary>
	/// The slow fade message comes first, so the trailer test can check element 0 alone before the
	/// second fade.
	/// </summary>
	static readonly string[] fades = { "SendMessage activar_SLOW has no receiver!", "SendMessage activarfromblackSLOW has no receiver!" };

	[Fact]
	public void FirstStartIntroPlaysAfterContinueThenHandsOverToTheTutorial()
	{
		using (Play p = new Play()) {
			// At 5.5 s the continue button is up and person18 still has m.linkcar as its parent.
			p.Do("wait 5.5");
			MODEINTRO m = p.Find<MODEINTRO>();
			AutoFireCS af = p.Find<AutoFireCS>();
			Assert.True(m.boton_continua.activeSelf);
			Assert.Equal(m.linkcar, GameObject.Find("person18").transform.parent);
			p.Do("tap MODEINTRO Comienza", "wait 6");
			// the cars' clip has shown the skip button and dropped the zombie off the car
			PersonControl2 caido = GameObject.Find("person19").GetComponent<PersonControl2>();
			Assert.True(caido.isdead && caido.transform.parent == null);
			Assert.True(m.boton_saltar.activeSelf);
			Assert.False(af.weapon_models.activeSelf);
			// person7 moves at 0.5 during the clip.
			Assert.Equal(0.5f, GameObject.Find("person7").GetComponent<PersonControl2>().actualspeed);
			// After another 13 s the intro has handed over: MODEINTRO and its cameras are off, and
			// the weapon and reload button are on with no firing.
			p.Do("wait 13");
			Assert.False(m.enabled || m.CameraTrailer.activeSelf || m.CameraGUI.activeSelf);
			Assert.True(af.weapon_models.activeSelf && af.btn_recargarmanual.activeSelf && !af.isfiring);
			Assert.True(p.Printed("startgame5"));
			// CameraBlack is a blank object: each fade logs its missing receiver
			Assert.Equal(fades, Engine.Errors);
		}
	}

	[Fact]
	public void SkippingTheIntroHandsOverOnceAndTheCameraPathsEndDoesNotFadeAgain()
	{
		using (Play p = new Play()) {
			// Skipping 3 s into the clip hands over within 1.2 s. The 20 s wait after it lets the
			// camera path run out, and the errors still hold only the two fades.
			p.Do("wait 5.5", "tap MODEINTRO Comienza", "wait 3", "tap MODEINTRO saltar_intro", "wait 1.2");
			Assert.False(p.Find<MODEINTRO>().CameraTrailer.activeSelf);
			Assert.True(p.Printed("startgame5"));
			p.Do("wait 20");
			Assert.Equal(fades, Engine.Errors);
		}
	}

	[Fact]
	public void TheTrailerPlaysFadesOutAfterItsTimeAndReturnsToTheMenu()
	{
		using (Play p = new Play()) {
			// The trailer is loaded after the 3 s boot, and it mutes the ambient sound.
			p.Do("wait 3", "load trailer", "wait 1");
			MODETRAILER t = p.Find<MODETRAILER>();
			Assert.True(GameObject.Find("ambientfx").GetComponent<AudioSource>().mute);
			Assert.False(t.finalscreen.activeSelf);
			// By 85 s the first fade has logged. 4 s later the final screen shows, and 9 s after
			// that the second fade has logged and main is loaded.
			p.Do("wait 85");
			Assert.Equal(fades[0], Engine.Errors[0]);
			p.Do("wait 4");
			Assert.True(t.finalscreen.activeSelf);
			p.Do("wait 9");
			Assert.Equal(fades, Engine.Errors);
			Assert.Equal("main", Application.loadedLevelName);
		}
	}

	[Fact]
	public void TheMenusBonusEventPlaysARoundByTheDaysLoggedAndSavesThePrizesOnExit()
	{
		using (Play p = new Play()) {
			p.Do("wait 3");
			Engine.Quit();
			p.Restart();
			// the coin generator is due, and yesterday was logged too: one day in a row
			int hoy = (int)(ConvertTime.convert_seconds(System.DateTime.Now) / 86400);
			PlayerPrefs.SetInt("newnewRewards", 1);
			PlayerPrefs.SetInt("lastgencoins", (int)ConvertTime.convert_seconds(System.DateTime.Now.AddHours(-7)));
			// Both the first and the last logged day are set to yesterday.
			PlayerPrefs.SetInt("firstdaylogged", hoy - 1);
			PlayerPrefs.SetInt("nlastdaylogged", hoy - 1);
			// Taking the coins leads to room in bonus mode with a 35 s round, the same time the
			// theory rows give for one day logged.
			p.Do("wait 3", "tap generatorCoins GetCoins", "wait 3");
			Assert.Equal("room", Application.loadedLevelName);
			MODEBONUS b = p.Find<MODEBONUS>();
			Assert.Equal("35", b.timecrono_text.text);
			// 20 boxes stand before the round, and starting it adds more.
			Assert.Equal(20, Object.FindObjectsOfType<bonusbox>().Length);
			// antes is read before any prize is won, so the sum check at exit can compare against
			// it.
			int[] antes = Guardado();
			p.Do("tap MODEBONUS startbonus", "wait 1");
			Assert.True(Object.FindObjectsOfType<bonusbox>().Length > 20);
			// Apuntar returns the box aimed at. A Unity object tests true until destroyed, so the
			// shot turns caja false.
			bonusbox caja = Apuntar(p);
			Assert.True(caja);
			p.Do("tap AutoFireCS start_dispara", "wait 0.5");
			Assert.False(caja);
			Assert.True(Premios(b)[0] + Premios(b)[1] + b.counter_specialitems > 0);
			// After the 35 s round the finish panel shows and the timer panel hides.
			p.Do("wait 35");
			Assert.True(b.obj_finish.activeSelf && !b.panel_tiempo.activeSelf);
			int[] premios = Premios(b);
			// salir returns to main, ends MODE_BONUS and saves the prizes.
			p.Do("tap MODEBONUS salir", "wait 3");
			Assert.Equal("main", Application.loadedLevelName);
			Assert.False(DeadHunter.MODE_BONUS);
			int[] despues = Guardado();
			// Each saved count rose by exactly the prize shown for it.
			for (int i = 0; i < 6; i++) Assert.Equal(antes[i] + premios[i], despues[i]);
		}
	}

	[Theory]
	[InlineData(0, 30, 1)]
	[InlineData(1, 35, 2)]
	[InlineData(2, 40, 3)]
	[InlineData(9, 40, 5)]
	public void TheDaysLoggedSetTheRoundsTimeAndTheCategoryThatCapsItsPrizes(int dias, int segundos, int categoria)
	{
		using (Play p = new Play()) {
			// Setting MODE_BONUS and dayslogged directly and loading room skips the menu and coin
			// generator flow.
			DeadHunter.MODE_BONUS = true;
			DeadHunter.dayslogged = dias;
			p.Do("load room", "wait 0.5");
			MODEBONUS b = p.Find<MODEBONUS>();
			Assert.Equal(segundos + "", b.timecrono_text.text);
			Assert.EndsWith(": " + categoria, b.categoriapremios_text.text);
			// every box shot gives one prize: special items and gold up to the category's caps, else money
			bonusbox[] cajas = Object.FindObjectsOfType<bonusbox>();
			// activarCaja is called on every box directly, with no aiming or shots.
			foreach (bonusbox c in cajas) c.activarCaja(Vector3.forward, c.transform.position);
			p.Do("wait 0.1");
			int[] r = Premios(b);
			Assert.Empty(Object.FindObjectsOfType<bonusbox>());
			Assert.True(b.counter_specialitems <= categoria && r[1] <= 2 * categoria);
			Assert.Equal(b.counter_specialitems, r[2] + r[3] + r[4] + r[5]);
			// Money comes in steps of 10 times the category; for category 2 each box paid as money
			// adds 20. The next check counts money boxes as r[0] divided by that step, adds gold
			// and special items, and must match the number of boxes.
			Assert.Equal(0, r[0] % (10 * categoria));
			Assert.Equal(cajas.Length, r[0] / (10 * categoria) + r[1] + b.counter_specialitems);
		}
	}

	static readonly string[] claves = { "money", "gold", "spankys", "bullets_hollow", "radarcells", "dogs_received" };

	static int[] Guardado()
	{
		// Unsaved keys read as 0.
		return System.Array.ConvertAll(claves, k => SaveLoadData.loadInt(k, 0));
	}

	static int[] Premios(MODEBONUS b)
	{
		// The texts follow the order of claves: money, gold, then the four special items, whose
		// sum the theory checks against counter_specialitems.
		return System.Array.ConvertAll(new[] { b.money_text, b.gold_text, b.spankys_text, b.hollow_text, b.radar_text, b.dogs_text }, t => int.Parse(t.text));
	}

	// the player's finger turns the aim onto the nearest box in reach (0.01 degree a pixel across, half that up)
	static bonusbox Apuntar(Play p)
	{
		Transform ojo = p.Find<AutoFireCS>().transform;
		bonusbox caja = null;
		// mejor is the nearest distance found so far, and yaw and pitch are the angles to that
		// box.
		float yaw = 0, pitch = 0, mejor = float.MaxValue;
		foreach (bonusbox c in Object.FindObjectsOfType<bonusbox>()) {
			Vector3 d = c.transform.position - ojo.position;
			// y is the yaw to the box, brought into 0 to 360 degrees from Atan2 of x over z, and x
			// is its pitch above the horizontal.
			float y = (System.MathF.Atan2(d.x, d.z) * Mathf.Rad2Deg + 360f) % 360f, x = System.MathF.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg;
			// Only boxes between 145 and 215 degrees of yaw and under 25 degrees of pitch count as
			// in reach.
			if (y > 145f && y < 215f && x < 25f && d.magnitude < mejor) { mejor = d.magnitude; caja = c; yaw = y; pitch = x; }
		}
		Vector3 e = ojo.eulerAngles;
		// The drag is 100 px a degree across and 200 px a degree up. An eulerAngles.x above 180 is
		// mapped below 0, so 350 counts as -10. For example, a box at yaw 190 with the eye at 180
		// gives dx = 1000.
		float dx = (yaw - e.y) * 100f, dy = (pitch + (e.x > 180f ? e.x - 360f : e.x)) * 200f;
		// InvariantCulture keeps a dot as the decimal separator in the step text.
		p.Do("touch down 0 0", string.Format(CultureInfo.InvariantCulture, "touch move {0} {1}", dx, dy), "touch up");
		return caja;
	}
}
