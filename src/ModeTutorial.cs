// The game's tutorial panel (Prefabs/MODE_TUTORIAL): shows the hint of the step it is opened on; a tap on close hides it.
using UnityEngine;

public class ModeTutorial : MonoBehaviour
{
	public tk2dTextMesh tutorial_text;

	public void ActivarTutorialMenu(int mode) { show("TUTORIAL MENU " + mode); }
	public void ActivarTutorialGame(int tipo) { show("TUTORIAL GAME " + tipo); }
	public void ActivarTutorialImprove() { show("TUTORIAL IMPROVE"); }

	void show(string key)
	{
		tutorial_text.text = LoadLanguage.gettext(key);
		tutorial_text.Commit();
	}

	void close()
	{
		Destroy(gameObject);
	}
}
