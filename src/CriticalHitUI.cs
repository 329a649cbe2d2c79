/*
 * Shows a UI object for 1.5 seconds when show is called, and also at start when checkOnStart and
 * DeadHunter.CriticalHit are both set; calling show again restarts the timer.
 */
using UnityEngine;

public class CriticalHitUI : MonoBehaviour {
    public GameObject ui;
    public bool checkOnStart;

    void Start () {
        if (ui)
            ui.SetActive(false);

        Debug.Log("check critial:"+DeadHunter.CriticalHit);
        if (checkOnStart && DeadHunter.CriticalHit) {
            show();
        }
    }
    void Update () {
    }
    public void show () {
        ui.SetActive(true);
        CancelInvoke("hide");
        Invoke("hide", 1.5f);
    }
    void hide () {
        if (ui)
            ui.SetActive(false);
    }
}
