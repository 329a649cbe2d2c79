// The game's rank in the upper menu: suma adds to the saved "rank" and counts the shown value up.
using UnityEngine;
using System.Collections;

public class rankcontrol : MonoBehaviour
{
	public tk2dTextMesh rank_text;

	void Start()
	{
		show(SaveLoadData.loadFloat("rank", 0f));
	}

	public void suma(float amount, float time)
	{
		float from = SaveLoadData.loadFloat("rank", 0f);
		SaveLoadData.saveFloat("rank", from + amount, true);
		StopAllCoroutines();
		StartCoroutine(contar(from, from + amount, time));
	}

	IEnumerator contar(float from, float to, float time)
	{
		for (float t = 0; t < time; t += Time.deltaTime)
		{
			show(Mathf.Lerp(from, to, t / time));
			yield return null;
		}
		show(to);
	}

	void show(float rank)
	{
		rank_text.text = rank.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
		rank_text.Commit();
	}
}
