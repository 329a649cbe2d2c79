/*
 * Pulses a material's tint alpha in the red or freeze colour every 0.05 s, then deactivates the
 * object after DeadHunter.tiempo_para_consumibles seconds.
 */
using UnityEngine;

public class fxfreezeloop : MonoBehaviour {

    public Material mymaterial;
    private float valor;
    private Color myfinalcolor;
    public Color myfreezecolor,myredcolor;
    private int factor = 1, signo = 1;    
	// Use this for initialization
	void Start () {
	}

    void activared(){
        // Clears any earlier pulse and pending stop, so switching effects restarts the timer.
        CancelInvoke();
        InvokeRepeating("updating",0.05f,0.05f);
        Invoke("cancelfreeze",DeadHunter.tiempo_para_consumibles);
        myfinalcolor = myredcolor;
    }
    void activafreeze(){
        CancelInvoke();
        InvokeRepeating("updating",0.05f,0.05f);
        Invoke("cancelfreeze",DeadHunter.tiempo_para_consumibles);
        myfinalcolor = myfreezecolor;
    }
    void updating(){
        
        // |sin(t)| runs from 0 to 1 and back every π seconds (about 3.14 s).
        valor = Mathf.Abs(Mathf.Sin(Time.time*factor));
        
        Color mycolor = new Color(myfinalcolor.r,myfinalcolor.g,myfinalcolor.b,valor);
        mymaterial.SetColor("_TintColor",mycolor);
    }

    void cancelfreeze(){
        CancelInvoke("updating");
        this.gameObject.SetActive(false);

    }

	// Update is called once per frame
	void Update () {
	}
}
