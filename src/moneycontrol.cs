/*
 * Shows the saved "money" value. sumacoins saves the new total and counts the display up in about
 * 10 steps, every 0.05 s. restacoins counts down in steps of a thirtieth of the cost (at least 1)
 * every 0.02 s. In level test mode nothing is saved.
 */
using UnityEngine;

public class moneycontrol : MonoBehaviour {
    private tk2dTextMesh money_text;
    private int diference_coins;
    private int temp_coins;
    public int actual_coins;
    private string variabletoload = "money";
    


    // Use this for initialization
    void Start() {
        money_text = this.GetComponent<tk2dTextMesh>();
        updatecoins();
    }
    
    // Update is called once per frame
    void Update() {
    }
    
    public void updatecoins(){
        actual_coins = SaveLoadData.loadInt(variabletoload,0);
        diference_coins = 0;
        money_text.text = actual_coins + "";
        money_text.Commit();

    }

    public void sumacoins(int counter,bool guardar=true){
        actual_coins = SaveLoadData.loadInt(variabletoload,0);
        temp_coins = actual_coins;
        actual_coins += counter;
        
        // In level test mode the new total lives only in memory and on screen.
        if (!DeadHunter.MODE_LEVEL_TEST)SaveLoadData.saveInt(variabletoload,actual_coins,guardar);
        // A gain of 25 steps by 3: shows 3 ... 24, then 27 reaches 25 and the exact total is
        // shown. A gain of 0 ends on the first tick.
        diference_coins = Mathf.CeilToInt( counter/10f );
        InvokeRepeating("sumandoCoins", 0.05f, 0.05f);   
    }
    
    private void sumandoCoins(){
        
        temp_coins += diference_coins;
        if (temp_coins < actual_coins) {
            money_text.text = temp_coins + "";
            money_text.Commit();
        }else{
            money_text.text = actual_coins+ "";
            money_text.Commit();
            diference_coins = 0;
            CancelInvoke("sumandoCoins");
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
        
        if (!DeadHunter.MODE_LEVEL_TEST)SaveLoadData.saveInt(variabletoload,actual_coins,guardar);
        // A cost of 100 steps by 3, about 34 ticks (0.68 s); a cost under 30 steps by 1.
        diference_coins = Mathf.Max(1, counter/30);
        InvokeRepeating("restandoCoins", 0.02f, 0.02f);   
    }

    private void restandoCoins(){
        temp_coins -= diference_coins;
        if (temp_coins > actual_coins) {
            money_text.text = temp_coins + "";
            money_text.Commit();
        }else{
            money_text.text = actual_coins+ "";
            money_text.Commit();
            diference_coins = 0;
            CancelInvoke("restandoCoins");
        }
    }
}
