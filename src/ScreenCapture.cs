// The game's own logger: lines kept in logger.txt under persistentDataPath and printed; the upload only marks it sent.
using UnityEngine;
using System.Collections;
using System.IO;

public static class ScreenCapture
{
	static string path()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		return Application.persistentDataPath + "/logger.txt";
	}

	// Each line logged after a send was asked for counts the send down.
	public static void logger_add_line(string line)
	{
		Debug.Log("LOGGER: " + line);
		File.AppendAllText(path(), System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + line + "\n");
		if (PlayerPrefs.GetInt("activoToSend", 0) == 1)
		{
			PlayerPrefs.SetInt("counterdownToSend", PlayerPrefs.GetInt("counterdownToSend", 30) - 1);
		}
	}

	// A purchase asks for the log to be sent 30 lines later.
	public static void activaEnvioLogger(string motivo)
	{
		logger_add_line("ENVIO LOGGER: " + motivo);
		PlayerPrefs.SetInt("activoToSend", 1);
		PlayerPrefs.SetInt("counterdownToSend", 30);
	}

	public static IEnumerator UploadLogger()
	{
		yield return null;
		Debug.Log("LOGGER UPLOADED: " + path());
		PlayerPrefs.SetInt("activoToSend", 0);
		PlayerPrefs.DeleteKey("counterdownToSend");
	}
}
