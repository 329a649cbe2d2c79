/*
 * A floating reward popup: hidden on start, placed and scaled by animar, turned toward a point,
 * raised into view from 0.5 below, and hidden again after 2 s.
 */
using UnityEngine;

public class fxAnimation : MonoBehaviour {

    public tk2dTextMesh title, value;
    public tk2dSprite icon;
    public iTween.EaseType easetypo;
    private Transform tr;

    // Use this for initialization
    void Start () {
        if (value){
            // Shows 30 times the coin multiplier, for example 2 gives "60".
            int mymultiplier = DeadHunter.multiplier_coins*30;
            value.text = mymultiplier + "";
            value.Commit();
        }
        tr = this.transform;
        show(false);
    }
    
    public void animar(Vector3 pos, Vector3 posorientation, float newscale){
        tr.localScale = new Vector3(newscale,newscale,newscale);
        tr.position = pos;
        
        tr.LookAt(posorientation);
        // In local mission test mode only the title is made visible.
        if (DeadHunter.MODE_TEST_LOCALMISSION){
            title.renderer.enabled = true;
        }else{
            show(true);
        }
        iTween.MoveFrom(this.gameObject, iTween.Hash("y", this.transform.position.y-0.5f, "time", 0.25f, "easetype", easetypo));
        // Cancelling first lets repeated calls restart the full 2 s display.
        CancelInvoke("destroy");
        Invoke("destroy", 2f);

    }

    private void destroy(){
        show(false);
    }

    private void show(bool action){
        this.title.renderer.enabled = action;
        if (this.value){
            this.value.renderer.enabled = action;
        }
        this.icon.renderer.enabled = action;
    }

	
	// Update is called once per frame
	void Update () {
	
	}
}
