// The game's starter pack countdown: time left until the pack's row hides (LoadIAP row 0), as hh:mm:ss.
using UnityEngine;

public class starterpack_counterdown : MonoBehaviour
{
	public tk2dTextMesh countertext;

	void Update()
	{
		if (!LoadIAP.IAPlist_PRE_loaded) LoadIAP.Load_IAPs();
		long since_install = ConvertTime.convert_seconds(System.DateTime.Now) - EncryptedPlayerPrefs.GetInt("install_date");
		long left = System.Math.Max(0, LoadIAP.IAPOcultarEn[0] - since_install);
		countertext.text = string.Format("{0:00}:{1:00}:{2:00}", left / 3600, left / 60 % 60, left % 60);
		countertext.Commit();
	}
}
