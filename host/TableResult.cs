// The result screen's prefabs: the mission result (UIFinalGame), the upper menu (hearts, rank, money, gold)
// that it opens when the scene has none, and the power-up offers that a retry may open.
using UnityEngine;

public static partial class Table
{
	static partial void RegisterResult()
	{
		Engine.Prefabs["Prefabs/UIUpperMenu"] = UpperMenu;
		Engine.Prefabs["Prefabs/UIFinalGame"] = FinalGame;
		// Three offer prefabs share one script. The foreach declares n anew on each pass, so each
		// builder names its own object.
		foreach (string n in new[] { "ui_offer_powerups", "ui_offer_powerups_spankys", "ui_offer_powerups_bullets" }) {
			Engine.Prefabs["Prefabs/" + n] = () => {
				GameObject go = Obj(n);
				Add<ui_offer_powerups>(go);
				Done();
				return go;
			};
		}
	}

	static GameObject UpperMenu()
	{
		GameObject go = Obj("UIUpperMenu");
		GameObject hearts = Obj("hearts", go), rank = Obj("rank", go), money = Obj("money", go), gold = Obj("gold", go);
		// The hearts and rank controls get their text fields set here. Money and gold only carry a
		// text mesh on their object, and Done() fills whatever fields their scripts leave null.
		Add<HeartsControl>(hearts).hearts_text = hearts.AddComponent<tk2dTextMesh>();
		Add<rankcontrol>(rank).rank_text = rank.AddComponent<tk2dTextMesh>();
		money.AddComponent<tk2dTextMesh>();
		Add<moneycontrol>(money);
		gold.AddComponent<tk2dTextMesh>();
		Add<goldcontrol>(gold);
		Done();
		return go;
	}

	static GameObject FinalGame()
	{
		// Both templates are loaded before this prefab makes any object. The UIUpperMenu builder
		// ends in its own Done(), which acts on every pending root and script, so it must not run
		// while UIFinalGame is half built.
		GameObject upper = (GameObject)Resources.Load("Prefabs/UIUpperMenu");
		GameObject cedida = (GameObject)Resources.Load("Prefabs/ui_arma_cedida");
		GameObject go = Obj("UIFinalGame");
		// The -1 entries make Done() skip these two fields, so they stay null.
		ui_resultado r = Add<ui_resultado>(go, "mymoneycontrol=-1", "heartscontrol=-1");
		r.uiuppermenu_prefab = upper;
		r.ui_arma_cedida_prefab = cedida;
		r.btn_reiniciar = ResultButton("btn_reiniciar", go);
		r.btn_siguiente = ResultButton("btn_siguiente", go);
		r.extra_premio_obj = Obj("extra_premio_obj", go);
		r.extra_premio_obj.AddComponent<BoxCollider>();
		Add<admobScript>(Obj("admob", go));
		// Done() first gives the still-null object fields blank children named after them. The
		// loop below depends on that: before Done() these fields are null and could not be hidden.
		Done();
		// shown by the code when due
		foreach (GameObject o in new[] { r.uiFINAL, r.ui_resultado_perfect, r.ui_doble_coins, r.ui_result_main_icon_ok, r.ui_result_main_icon_nook, r.secretbox_obj })
			o.SetActive(false);
		return go;
	}

	/// <summary>
	/// The sprite goes on with AddComponent, so it is not in Done()'s list and its own fields are
	/// left as they are.
	/// </summary>
	static tk2dSlicedSprite ResultButton(string name, GameObject parent)
	{
		GameObject b = Obj(name, parent);
		b.AddComponent<BoxCollider>();
		return b.AddComponent<tk2dSlicedSprite>();
	}
}
