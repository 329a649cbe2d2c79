// The game's pack catalogue (Resources/iap.txt, one row per product index).
using UnityEngine;
using System.Collections.Generic;

public static class LoadIAP
{
	public static bool IAPlist_PRE_loaded = false;
	public static bool IAPlist_loaded = false;
	public static List<string> IAPProductsListID, IAPProducts_title;
	public static List<int> IAPType, IAPMostrarEn, IAPOcultarEn, IAPisDeal, IAPPorcentage, IAPCoins, IAPPackIcon;

	// Columns: product id; type (0 hidden, 1 gold, 2 money, 10 starter, 11 double, 12 extreme, 13 survival);
	// shown from / hidden from (seconds since install, 0 = always); deal badge; % badge; title; amount; pack icon (1-based, 0 none).
	public static void Load_IAPs()
	{
		IAPProductsListID = new List<string>(); IAPProducts_title = new List<string>();
		IAPType = new List<int>(); IAPMostrarEn = new List<int>(); IAPOcultarEn = new List<int>();
		IAPisDeal = new List<int>(); IAPPorcentage = new List<int>(); IAPCoins = new List<int>(); IAPPackIcon = new List<int>();
		TextAsset asset = (TextAsset)Resources.Load("iap", typeof(TextAsset));
		foreach (string line in asset.text.Split('\n'))
		{
			if (line.Trim().Length == 0) continue;
			string[] t = line.Trim().Split(';');
			IAPProductsListID.Add(t[0]);
			IAPType.Add(int.Parse(t[1]));
			IAPMostrarEn.Add(int.Parse(t[2]));
			IAPOcultarEn.Add(int.Parse(t[3]));
			IAPisDeal.Add(int.Parse(t[4]));
			IAPPorcentage.Add(int.Parse(t[5]));
			IAPProducts_title.Add(t[6]);
			IAPCoins.Add(int.Parse(t[7]));
			IAPPackIcon.Add(int.Parse(t[8]));
		}
		IAPlist_PRE_loaded = true;
	}
}
