/*
 * Once DeadHunter.status_game becomes 2, hides objecttohide and fades the radar material's alpha
 * in 20 steps 0.2 s apart. After that it deactivates and unparents itself.
 */
using UnityEngine;

public class initialdetector : MonoBehaviour {

    public Material RadarMaterial;
    private bool activar = false;
    public GameObject objecttohide;
    private int counterRadar= 20;
	// Use this for initialization
	void Start () {
        if (RadarMaterial){
            RadarMaterial.color = new Color(RadarMaterial.color.r,RadarMaterial.color.g,RadarMaterial.color.b,255f); 
        }
    }
    
    // Update is called once per frame
    void Update () {
        
        // activar makes this trigger only once.
        if (DeadHunter.status_game == 2 && !activar){
            activar = true;
            Invoke("Removing",0.5f);
            if (objecttohide){
                objecttohide.SetActive(false);
            }
        }
    }

    void Removing(){
        if (!RadarMaterial){
            return;
        }
        if (counterRadar >0){
           counterRadar--;
           Invoke("Removing",0.2f);
           // The alpha falls 0.05 per step, 0.95 down to 0; the next call takes the else branch,
           // about 4.5 s after the trigger.
           float newalpha = counterRadar*0.05f;
           RadarMaterial.color = new Color(RadarMaterial.color.r,RadarMaterial.color.g,RadarMaterial.color.b,newalpha);
            
        }else{
            this.gameObject.SetActive(false);
            this.transform.parent = null;
        }

    }
    

}
