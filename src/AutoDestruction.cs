/*
 * Destroys its GameObject after timetodestroy seconds and can first fade its material out.
 */
using UnityEngine;

public class AutoDestruction : MonoBehaviour {

    public float timetodestroy;
    public bool hidingsoftly = false;

	// Use this for initialization
	void Start () {
        Invoke("destruction", timetodestroy);
        if (hidingsoftly && this.timetodestroy > 1){
            // The fade starts one second before destruction and removes 0.1 alpha every 0.1
            // seconds, so an alpha of 1 reaches about 0 in ten steps.
            InvokeRepeating("hiding", this.timetodestroy - 1, 0.1f);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    private void hiding(){
        this.transform.renderer.material.color -= new Color(0,0,0,0.1f);
    }

    private void destruction(){
        if (hidingsoftly){
            CancelInvoke("hiding");
        }
        Destroy(this.gameObject);
    }
}
