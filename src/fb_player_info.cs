/*
 * Fills one leaderboard row from its string fields and marks the local player. It shows a request
 * or received bubble according to situation and highlights the row when selected. Callers set the
 * fields and then call update_info.
 */
using UnityEngine;

public class fb_player_info : MonoBehaviour {

    public DHFacebook myfacebook;
    public string ui_id_string;
    public string ui_pos_string;
    public string ui_name_string;
    public string ui_score_string;
    public int situation = 0;
    public string notification_id;
    
    public tk2dTextMesh ui_pos,ui_name,ui_score;
    public GameObject bubble_received_dog,bubble_request_dog,bgbt;
    public bool isselected;
    public GameObject plus;
    
	public fb_player_info() {
	}

	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void update_info(){
        
        ui_pos.text = ui_pos_string;
        ui_pos.Commit ();

        // The local player's row gets a "YOU" suffix and gradient 0, and hides the plus button.
        if (ui_id_string == FBParameters.userId){
            ui_name.text = ui_name_string+" < "+LoadLanguage.gettext("YOU")+"";
            this.ui_name.textureGradient = 0;
            this.ui_score.textureGradient = 0;
            plus.SetActive(false);
        }else{
            ui_name.text = ui_name_string ;
            this.ui_name.textureGradient = 5;
            this.ui_score.textureGradient = 5;
            plus.SetActive(true);
        }
        ui_name.Commit ();

        ui_score.text = ui_score_string ;
        ui_score.Commit ();

        // 0 hides both bubbles; 1 shows the request bubble; 2 shows the received bubble. Cases 1
        // and 2 also hide the plus button, and any other value leaves the bubbles unchanged.
        switch(situation){
            
            case 0:
                bubble_received_dog.SetActive(false);
                bubble_request_dog.SetActive(false);
            break;

            case 1:
                bubble_received_dog.SetActive(false);
                bubble_request_dog.SetActive(true);
            plus.SetActive(false);
            break;

            case 2:
                bubble_received_dog.SetActive(true);
                bubble_request_dog.SetActive(false);
            plus.SetActive(false);
                    break;
        }

        // Applied last, so gradient 7 overrides the gradient chosen above.
        if (isselected){
            this.ui_name.textureGradient = 7;
            this.ui_score.textureGradient = 7;
            bgbt.SetActive(true);
            
        }else{
            bgbt.SetActive(false);
            
        }



    }
    
    /// <summary>
    /// Toggles the flag and notifies myfacebook, but does not redraw; visuals change only on the
    /// next update_info.
    /// </summary>
    public void select_this_player(){
        if (!isselected){
            isselected = true;

            myfacebook.selected_player(ui_id_string);
            Debug.Log("has seleccionado" + ui_name_string);
        }else{
            isselected = false;
            myfacebook.de_selected_player();
        }
    }

}
