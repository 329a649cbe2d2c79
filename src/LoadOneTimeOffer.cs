// The game's one-time weapon offers (Resources/onetime_offers.txt, one row per offer).
using UnityEngine;
using System.Collections.Generic;

public static class LoadOneTimeOffer
{
	public static bool OffersLoaded = false;
	public static int offerToShow = -1;
	public static List<int> OneTime_arma_ofertada_IDs, OneTime_arma_nivel_Upgrade, OneTime_monedapropia, OneTime_tipoMoneyOrGold,
		OneTime_porcentage_ofertado, OneTime_precioofertapropia;
	static List<int> OneTime_partidas;

	// Columns: weapon id; free upgrade level (0 none); own price (1) or discount (0); own price currency (0 money, 1 gold);
	// discount %; own price; games played before it is due.
	public static void Load_Offers()
	{
		OneTime_arma_ofertada_IDs = new List<int>(); OneTime_arma_nivel_Upgrade = new List<int>(); OneTime_monedapropia = new List<int>();
		OneTime_tipoMoneyOrGold = new List<int>(); OneTime_porcentage_ofertado = new List<int>(); OneTime_precioofertapropia = new List<int>();
		OneTime_partidas = new List<int>();
		TextAsset asset = (TextAsset)Resources.Load("onetime_offers", typeof(TextAsset));
		foreach (string line in asset.text.Split('\n'))
		{
			if (line.Trim().Length == 0) continue;
			string[] t = line.Trim().Split(';');
			OneTime_arma_ofertada_IDs.Add(int.Parse(t[0]));
			OneTime_arma_nivel_Upgrade.Add(int.Parse(t[1]));
			OneTime_monedapropia.Add(int.Parse(t[2]));
			OneTime_tipoMoneyOrGold.Add(int.Parse(t[3]));
			OneTime_porcentage_ofertado.Add(int.Parse(t[4]));
			OneTime_precioofertapropia.Add(int.Parse(t[5]));
			OneTime_partidas.Add(int.Parse(t[6]));
		}
		OffersLoaded = true;
	}

	// The offer in force (offerToShow) until it is cancelled or its weapon is owned; else the first offer that is
	// due, never opened and for a weapon not owned opens now. Returns its index, or -1 when there is none.
	public static int checkifShowOffers()
	{
		int games = SaveLoadData.loadInt("partidasjugadas", 0);
		if (offerToShow >= 0 && owned(offerToShow)) offerToShow = -1;
		for (int i = 0; i < OneTime_arma_ofertada_IDs.Count && offerToShow < 0; i++)
		{
			if (games >= OneTime_partidas[i] && SaveLoadData.loadInt("onetimeoffer_" + i + "_shown", 0) == 0 && !owned(i))
			{
				SaveLoadData.saveInt("onetimeoffer_" + i + "_shown", 1, true);
				offerToShow = i;
			}
		}
		return offerToShow;
	}

	static bool owned(int i)
	{
		return SaveLoadData.loadInt("weapon_" + OneTime_arma_ofertada_IDs[i] + "_unlocked", 0) != 0;
	}

	public static void cancelLastOffer()
	{
		offerToShow = -1;
	}

	public static void flurryCancelLastOffer()
	{
		if (offerToShow < 0) return;
		Metricas.flurry_logOfertaOneTime(Weapon.arma_name[OneTime_arma_ofertada_IDs[offerToShow]], OneTime_porcentage_ofertado[offerToShow] + "", "Cancelada", string.Empty);
	}
}
