// The game's hearts (energy) in the upper menu: one spent per play, one back every DeadHunter.heart_every_minutes.
using UnityEngine;

public class HeartsControl : MonoBehaviour
{
	public int maxHearts = 10;
	public int actual_hearts;
	public bool presstoplay = false;
	public tk2dTextMesh hearts_text;
	public GameObject ui_more_energy;

	/// <summary>
	/// Loads the saved refill period, falling back to the static default. A heart count that is
	/// missing or fails its md5 check reads as 0.
	/// </summary>
	void Awake()
	{
		DeadHunter.heart_every_minutes = SaveLoadData.loadInt("heart_every_minutes", DeadHunter.heart_every_minutes);
		actual_hearts = EncryptedPlayerPrefs.GetInt("actual_hearts");
	}

	void Start()
	{
		// Refilling once right away puts the right count on screen before the first repeat, and
		// the count is then rechecked every second.
		refill();
		InvokeRepeating("refill", 1f, 1f);
	}

	// Adds one heart for each full period since the saved time of the last refill.
	void refill()
	{
		long now = ConvertTime.convert_seconds(System.DateTime.Now);
		int every = Mathf.Max(1, DeadHunter.heart_every_minutes) * 60;
		// At the cap, or with no saved time, the clock restarts from now, so time spent full never
		// turns into hearts later.
		if (actual_hearts >= maxHearts || !EncryptedPlayerPrefs.HasKey("last_heart_time"))
		{
			EncryptedPlayerPrefs.SetInt("last_heart_time", (int)now);
		}
		else
		{
			long last = EncryptedPlayerPrefs.GetInt("last_heart_time");
			// With every at 1800, last at 10000 and now at 14000, gained is 2 and the saved time
			// becomes 13600, so the leftover 400 seconds count toward the next heart; the new
			// total is capped at maxHearts.
			int gained = (int)((now - last) / every);
			if (gained > 0)
			{
				EncryptedPlayerPrefs.SetInt("last_heart_time", (int)(last + gained * every));
				update_hearts(Mathf.Min(maxHearts, actual_hearts + gained));
			}
		}
		show();
	}

	public void delete_heart()
	{
		// Spending from a full bar starts the refill period at this moment.
		if (actual_hearts >= maxHearts) EncryptedPlayerPrefs.SetInt("last_heart_time", (int)ConvertTime.convert_seconds(System.DateTime.Now));
		update_hearts(Mathf.Max(0, actual_hearts - 1));
	}

	/// <summary>
	/// Saves through EncryptedPlayerPrefs and redraws. No clamp is applied here; delete_heart and
	/// refill bound the value themselves.
	/// </summary>
	public void update_hearts(int hearts)
	{
		actual_hearts = hearts;
		EncryptedPlayerPrefs.SetInt("actual_hearts", hearts);
		show();
	}

	void show()
	{
		hearts_text.text = actual_hearts + "";
		hearts_text.Commit();
	}

	public void show_more_energy()
	{
		ui_more_energy.SetActive(true);
		Debug.Log(LoadLanguage.gettext("NO MORE ENERGY"));
	}

	public void check_energy_flurry()
	{
		// The event is sent only at zero hearts and with sendGA on, named "SinEnergia:" followed
		// by the day number.
		if (actual_hearts == 0 && DeadHunter.sendGA) GameAnalyticsSDK.GA_Design.NewEvent("SinEnergia:" + DeadHunter.actualday);
	}
}
