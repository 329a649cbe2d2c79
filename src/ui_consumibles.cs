// The game's consumable counter: shows the saved count under its key (spankys, bullets_hollow, radarcells, missiles, dogs_received).
using UnityEngine;

public class ui_consumibles : MonoBehaviour
{
	public string clave;
	public tk2dTextMesh texto;

	void Start()
	{
		update_values();
	}

	public void update_values()
	{
		texto.text = SaveLoadData.loadInt(clave, 0) + "";
		texto.Commit();
	}
}
