/*
 * Holds a lookup that turns a purchase id into a number, next to public handlers for purchases,
 * weapons, missions and Facebook data. The lookup is private and no shown code calls it. The
 * handlers, Start, Update, OnEnable and OnDisable all have empty bodies, so calling them changes
 * no state.
 */
using UnityEngine;

public class AppoxeeLauncher : MonoBehaviour {

    #region unity function

    void Start() {

    }

    /// <summary>
    /// Each live store id shares a case with its test id, so both return the same number: a starter
    /// pack id or its test "packs.pack01" id gives 3. The numbers are not unique per product, since
    /// the double, gold 02, coins 02 and editor packs all give 6.
    /// </summary>
    private int ordennumericopago (string idpago){

        // Stays 0 for any id no case lists, and also for null, because a string switch without a
        // null case matches no label.
        int numerido = 0;

        switch (idpago){

            case "com.peltara.zhunter.starterpack01":
            case "test.deadhunter.packs.pack01":
                numerido = 3;
                break;

            case "com.peltara.zhunter.doublepack01":
            case "test.deadhunter.packs.pack02":
                numerido = 6;
                break;

            case "com.peltara.zhunter.extremepack01":
            case "test.deadhunter.packs.pack03":
                numerido = 9;
                break;

            case "com.peltara.zhunter.survivalpack":
            case "test.deadhunter.packs.pack05":
                numerido = 1;
                break;

            case "com.peltara.zhunter.powerpack":
            case "test.deadhunter.packs.pack06":
                numerido = 2;
                break;

            case "com.peltara.zhunter.goldpack01":
            case "test.deadhunter.gold.pack01":
                numerido = 5;
                break;

            case "com.peltara.zhunter.goldpack02":
            case "test.deadhunter.gold.pack02":
                numerido = 6;
                break;

            case "com.peltara.zhunter.goldpack03":
            case "test.deadhunter.gold.pack03":
                numerido = 7;
                break;

            case "com.peltara.zhunter.goldpack04":
            case "test.deadhunter.gold.pack04":
                numerido = 8;
                break;

            case "com.peltara.zhunter.goldpack05":
            case "test.deadhunter.gold.pack05":
                numerido = 10;
                break;

            case "com.peltara.zhunter.coinspack01":
            case "test.deadhunter.coins.pack01":
                numerido = 4;
                break;

            case "com.peltara.zhunter.coinspack02":
            case "test.deadhunter.coins.pack02":
                numerido = 6;
                break;

            case "com.peltara.zhunter.coinspack03":
            case "test.deadhunter.coins.pack03":
                numerido = 7;
                break;

            case "com.peltara.zhunter.coinspack04":
            case "test.deadhunter.coins.pack04":
                numerido = 8;
                break;

            case "com.peltara.zhunter.editorpack":
            case "test.deadhunter.packs.pack04":
                numerido = 6;
                break;
        }

        return numerido;
    }

    /// <summary>
    /// The id and tag arguments are accepted but nothing in the body reads them.
    /// </summary>
    public void iDMayorPagoIAP (string idpago, string iaptag){
        
    }

    public void checkWeapons (){
     
    }

    public void appoxee_purchaseweapon (int idweapon){
     
    }

    public void lastmissionplayed (string mission, string type, string map, string lastmap_unlocked){

    }

    public void appoxee_facebook (string id, string namefb){

    }

    void Update() {
        
    }

    void OnEnable(){
    }

    void OnDisable(){

    }
    #endregion
}
