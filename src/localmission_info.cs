/*
 * Shows one local mission row from a ServerMaps.mapainfo. It sets the description, region
 * background, objective icon, selection, completion, lock and tag label, and the filter icon
 * reflects the current tag filter. The select, delete and tag buttons forward to myserverrequest.
 * Deletion needs two presses.
 */
using UnityEngine;

public class localmission_info : MonoBehaviour {

    public ServerMapsRequest myserverrequest;
    public ServerMaps.mapainfo mymapainfo;
    public tk2dTextMesh ui_description;
    public tk2dSlicedSprite bg_region;
    public GameObject ui_girl,ui_helic,ui_superz,bgbt;
    public bool isselected;
    public GameObject ui_completed,ui_downloaded,ui_candado,ui_sure_delete;
    private bool suredelete = false;

    public tk2dBaseSprite tagBGsprite;
    public tk2dTextMesh tagText;
    /// <summary>
    /// Indexed by tagtype; index 4 has a colour but no text case, so its label keeps the previous
    /// text.
    /// </summary>
    private Color[] tagColors = {new Color32(244,81,0,144),new Color32(0,95,180,120), new Color32(255,185,0,130),new Color32(108,255,88,117),new Color32(32,32,32,255)};
    public tk2dBaseSprite tagicon;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void update_info(){
        ui_description.text = mymapainfo.description.ToUpper() + "";
        ui_description.Commit ();

        // Region 2, for example, looks up the sprite "btn_editmissions_2".
        string mynameregion = "btn_editmissions_"+mymapainfo.region;
        int idregion = bg_region.GetSpriteIdByName(mynameregion);
        bg_region.spriteId = idregion;
        // A helicopter shows only the helicopter icon; otherwise superzombies above 0 shows the
        // superzombie icon, else the girl icon.
        if (mymapainfo.helicopter == 0){
            ui_helic.SetActive(false);
            if (mymapainfo.superzombies > 0){
                ui_girl.SetActive(false);
                ui_superz.SetActive(true);
            }else{
                ui_girl.SetActive(true);
                ui_superz.SetActive(false);
            }
            
        }else{
            ui_helic.SetActive(true);
            ui_girl.SetActive(false);
            ui_superz.SetActive(false);
        }

        if (isselected){
            bgbt.SetActive(true);
        }else{
            bgbt.SetActive(false);
        }

        if (mymapainfo.istestedOK){
            ui_completed.SetActive(true);
        }else{
            ui_completed.SetActive(false);
        }

        string editorplus = PlayerPrefs.GetString("editorplus","A");
        // Region 1, a saved unlock flag of 1, or editorplus "Z" counts as unlocked; then the lock
        // shows only for blocked zombies. Any other region is always locked.
        if ((SaveLoadData.loadInt("region_unlocked_"+mymapainfo.region,0) == 1)|| mymapainfo.region == 1 || editorplus == "Z"){
            if (mymapainfo.hasZombiesBlocked){
                ui_candado.SetActive(true);
            }else{
                ui_candado.SetActive(false);
            }
            
        }else{
            ui_candado.SetActive(true);
        }

        tagBGsprite.color = tagColors[mymapainfo.tagtype];
        switch(mymapainfo.tagtype){
            case 0: tagText.text = LoadLanguage.gettext("MY MISSION"); break;
            case 1: tagText.text = mymapainfo.fb_friendname.ToUpper(); break;
            case 2: tagText.text = LoadLanguage.gettext("DOWNLOADED"); break;
            case 3: tagText.text = LoadLanguage.gettext("EXAMPLE");break;
        }
        tagText.Commit();

        // tagFiltered -1 means no filter, so the tag icon is dimmed.
        if (myserverrequest.tagFiltered != -1){
            tagicon.color = new Color32(255,255,255,255);
        }else{
            tagicon.color = new Color32(0,0,0,132);
        }
    }
    
    public void select_this_mission(){
        // Only this row is marked selected here; other rows are not cleared.
        myserverrequest.select_local_map(mymapainfo);
        isselected = true;
        update_info();
    }

    public void delete_this_mission(){
        // The first press shows the confirmation and arms it; the second press deletes.
        if (suredelete){
            CancelInvoke("cancel_delete");
            myserverrequest.delete_local_mission(mymapainfo);
        }else{
            ui_sure_delete.SetActive(true);
            suredelete = true;
        }
    }

    public void cancel_delete(){
        ui_sure_delete.SetActive(false);
        suredelete = false;
    }

    public void pressTag(){
        Debug.Log("Press Filter by:" + mymapainfo.tagtype);
        myserverrequest.filterByTag(mymapainfo.tagtype);

    }
}
