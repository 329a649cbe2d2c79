// Stand-in for 2D Toolkit's tk2dTextMesh: keeps the text and prints it on Commit when it changed.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public int textureGradient;
	string committed = "";

	public void Commit() {
		if (text == committed) return;
		committed = text;
		UnityEngine.Engine.Print(gameObject.name + ": " + text);
	}
}
