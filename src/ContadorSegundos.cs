/*
 * Counts seconds of play in a shared counter that survives scene loads. When the app pauses, the
 * counter is added to the saved timeplayed total and reset to zero; when it resumes, the
 * one-second timer starts again. The pause handler does nothing while DeadHunter.nopausestatus is
 * set.
 */
using UnityEngine;

public class ContadorSegundos : MonoBehaviour {
    void Start () {
        DontDestroyOnLoad(this);
        InvokeRepeating("contador", 1, 1);
    }
	void OnDisable () {
        Debug.Log("CONTADOR DE SEGUNDOS DISABLE");
        CancelInvoke("contador");
    }
	void OnEnable () {
        Debug.Log("CONTADOR DE SEGUNDOS ENABLE");
    }
	void Update () {
    }
    void contador () {
        DeadHunter.contadorsegundosjugados ++;
    }
    void OnApplicationPause( bool pauseStatus) {
        if (DeadHunter.nopausestatus) return;
        if (pauseStatus == true) {
            int segundosinicial = PlayerPrefs.GetInt("timeplayed", 0);
            int segundosfinal = segundosinicial + DeadHunter.contadorsegundosjugados;
            DeadHunter.contadorsegundosjugados = 0;
            PlayerPrefs.SetInt("timeplayed", segundosfinal);
            Debug.Log("tiempo de juego iniital:"+segundosinicial+"       tiempo de juego final:"+segundosfinal);
            CancelInvoke("contador");
        }else {
            Debug.Log("TIEMPO SE REANUDA");
            // Cancelling before restarting leaves a single repeating timer.
            CancelInvoke("contador");
            InvokeRepeating("contador", 1, 1);
        }
    }
}
