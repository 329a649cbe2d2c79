/*
 * Shows the saved "gold" count. sumacoins saves the new total and then counts the display up in
 * steps of a fifth of the gain, every 0.05 s. restacoins saves and shows the lowered total at
 * once.
 */
using UnityEngine;

public class goldcontrol : MonoBehaviour {
    private tk2dTextMesh money_text;
    private int diference_coins;
    private int temp_coins;
    public int actual_coins;
    


    // Use this for initialization
    void Start() {
        money_text = this.GetComponent<tk2dTextMesh>();
        updatecoins();
    }
    
    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Stops a count-up that is still running when the object is disabled.
    /// </summary>
    void OnDisable(){
        CancelInvoke();
    }
    
    public void updatecoins(){
        actual_coins = SaveLoadData.loadInt("gold",0);
        diference_coins = 0;
        money_text.text = actual_coins + "";
        money_text.Commit();

    }

    public void sumacoins(int counter,bool guardar=true){
        actual_coins = SaveLoadData.loadInt("gold",0);
        temp_coins = actual_coins;
        actual_coins += counter;
        
        SaveLoadData.saveInt("gold",actual_coins,guardar);
        // Integer division: a gain of 47 steps by 9 (9, 18 ... 45), then 54 exceeds 47 and the
        // exact total is shown. A gain under 5 gives step 0 and waits for finalsuma.
        diference_coins = counter/5;
        InvokeRepeating("sumandoCoins", 0.05f, 0.05f);   
        Invoke("finalsuma",1f);   //si no se acaba acaba solo
    }

    /// <summary>
    /// Stops the count-up and shows the exact saved total; it runs when the count overshoots or
    /// after 1 s, whichever comes first.
    /// </summary>
    private void finalsuma(){
        CancelInvoke("sumandoCoins");
        diference_coins = 0;
        money_text.text = actual_coins + "";
        money_text.Commit();
        
        
        
    }

    private void sumandoCoins(){
        
        temp_coins += diference_coins;
        if (temp_coins <= actual_coins) {
            money_text.text = temp_coins + "";
            money_text.Commit();
        }else{
            finalsuma();
        }
    }

    public void restacoins(int counter){
        restacoins(counter,true);
    }
    /// <summary>
    /// Works from the in-memory total, not a fresh load, unlike sumacoins.
    /// </summary>
    public void restacoins(int counter,bool guardar){
        temp_coins = actual_coins;
        actual_coins -= counter;
        
        SaveLoadData.saveInt("gold",actual_coins,guardar);
        money_text.text = actual_coins + "";
        money_text.Commit();
        


    }
}
