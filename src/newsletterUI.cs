/*
 * Runs a newsletter sign-up window. update_levelname copies the typed text, and aceptar validates
 * it as an email address. A valid address is stored and unlocks secondary weapon 2, and a
 * coroutine submits it and then opens the shop scene. rechazar closes the window.
 */
using UnityEngine;
using System.Collections;
using System.Net.Mail;

public class newsletterUI : MonoBehaviour {

    public tk2dUITextInput textinput;
    private string emailtext;
    private bool sendOne = false;
    private WWW w ;
    

	// Use this for initialization
	void Start () {
        // Marks a UI window as open while this window is shown; closing paths clear it.
        DeadHunter.is_ui_window_opened = true;
	}
	
	// Update is called once per frame
	void Update () {
	}



    void aceptar(){
        if (IsEmail(emailtext)){
            
            StartCoroutine(SendEmail());
            PlayerPrefs.SetString("emailnews",emailtext);
            // Unlocks weapon 2 and equips it as the secondary weapon.
            SaveLoadData.saveInt("id_arma_secundaria",2,false);
            SaveLoadData.saveInt("weapon_2_unlocked",1,false);
            Weapon.id_arma_secundaria = 2;
            DeadHunter.is_ui_window_opened = false;
        }else{
            // Shows the error as the input's empty-field placeholder.
            textinput.emptyDisplayLabel.text = LoadLanguage.gettext("Invalid email")+"...";
            textinput.emptyDisplayText = LoadLanguage.gettext("Invalid email")+"...";
            textinput.emptyDisplayLabel.Commit();

        }
    }

    void rechazar (){
        DeadHunter.is_ui_window_opened = false;
        this.gameObject.SetActive(false);
    }

    private void update_levelname(){
        emailtext = textinput.inputLabel.text;
        Debug.Log("textinput:" + textinput.inputLabel.text + " is valid?"+IsEmail(emailtext));
    }

    private bool IsEmail(string text){
        try{
            // The MailAddress constructor throws on null, empty or malformed text, which the catch
            // turns into false.
            MailAddress m = new MailAddress(text);
            return true;
        }catch{
            return false;
        }
    }

    public IEnumerator SendEmail()
    {
        // A repeated submit skips the request and only opens the shop after 2 s.
        if (sendOne){
            Invoke("cargaescena",2f);
            yield break;
        }
        sendOne = true;
        // The address is URL-escaped before being put in the query string.
        string myurl = "http://newsletter.example/saveEmail.php?e=" + WWW.EscapeURL(emailtext);
        w = new WWW(myurl);
        
        yield return w;
         // The shop opens whether or not the request succeeded; errors are only logged when the
         // network is reachable.
         cargaescena();
        
        if (w.error != null){
            if (Application.internetReachability != NetworkReachability.NotReachable) {
                Debug.Log("Error attempting to load topbest server txt: " + w.error);
            }
        }
    }

    private void cargaescena(){
        // Tells the shop to show weapon 2, the one just unlocked.
        DeadHunter.shop_show_id_weapon = 2;
         Application.LoadLevel("tienda");
    }
}
