// The game's capacity label: reads RANGO for the launcher (weapon 5), CAPACIDAD for the others.
using UnityEngine;

public class changeTextconditional : MonoBehaviour
{
	public tk2dTextMesh texto;

	public void UpdateText()
	{
		UpdateText(Weapon.id_arma_selected);
	}

	public void UpdateText(int id)
	{
		texto.text = LoadLanguage.gettext(id == 5 ? "RANGO" : "CAPACIDAD");
		texto.Commit();
	}
}
