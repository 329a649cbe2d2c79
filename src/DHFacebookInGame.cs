/*
 * Runs an in-game Facebook popup that freezes gameplay while open and hands out a one-time login
 * reward. Start saves Time.timeScale, sets it to 0, shows only the close button beside a
 * translated message, and looks up the scene's AutoFireCS. When the reauthorization event fires
 * for a player not yet marked as logged in, the handler grants gold and dogs and then calls close.
 * close clears AutoFireCS.login_to_fb_opened, restores the saved time scale and destroys the
 * popup; the remaining handlers only log.
 */
using UnityEngine;

using Prime31;

public class DHFacebookInGame : MonoBehaviour {



    public enum FACEBOOK_STATE {
		NONE,
		DISABLE,
		LOGIN,
		GETME,
		GETFRIENDS,
		GETSCORES,
		GETPICTURES,
		SENDLIFE,
		REQUESTLIFE,
		INVITEFRIENDS,
		LIFERECEIVED
	}


    private string _userId;
    private bool _canUserUseFacebookComposer;
    private bool _hasPublishPermission;
    private bool _hasPublishActions;
	private FACEBOOK_STATE myfbstate;


    private int _bestScore = -1;
    public int bestScore {
        get {
			return _bestScore;
        }
    }


	private string _currentId;
	public string currentId {
		get {
			return _currentId;
		}
	}

	public GameObject btn_login;
	public GameObject btn_no;
    public GameObject bnt_close;
    public tk2dTextMesh mensaje;

	private float oldtimerscale;


	// CALLBACK HANDLERS
	void completionHandler( string error, System.Object result )
	{
		if( error != null )
		{
			Debug.LogError( error );
		}
		else
		{
            Utils.logObject(result);
		}
	}
	// FIN CALLBACK HANDLERS



	// Use this for initialization
	void Start()
    {
		bool es_reanudacion_de_oferta = false;
		int logged_in_fb = PlayerPrefs.GetInt("fblogged");
        mensaje.text = LoadLanguage.gettext("REQUEST FREE DOGS TO YOUR FACEBOOK FRIENDS IN THE MAIN MENU");

        btn_login.SetActive(false);
		btn_no.SetActive(false);
        bnt_close.SetActive(true);
        mensaje.Commit();

        oldtimerscale = Time.timeScale;
		// Gameplay stays frozen until close runs, which puts back the scale saved on the line
		// above.
		Time.timeScale = 0f;


		myautofire = (AutoFireCS)FindObjectOfType(typeof(AutoFireCS));
	}


	void OnEnable()
    {
	}


	void OnDisable()
    {
		CancelInvoke();
	}

	private void FacebookInit()
    {
		// With no network the popup closes at once; with a connection this branch does nothing.
		if (Application.internetReachability != NetworkReachability.NotReachable)
        {
		} else {
			close ();
		}
	}


	private AutoFireCS myautofire;
	void Update(){
        
	}

	private void NoConnection()
    {

	}




	void OnEventFacebookLogin()
	{


		Debug.Log( "Successfully logged in to Facebook" );
	}

	void OnEventFacebookLoginFailed( P31Error error )
	{


		Debug.Log( "Facebook login failed: " + error );
	}


	void OnEventFacebookReauthorizationSucceeded()
	{
		_hasPublishPermission = true;
		_hasPublishActions = true;

		if(_hasPublishActions){
			PlayerPrefs.SetInt("fb_publish", 1);
		}

		int logged_in_fb = PlayerPrefs.GetInt("fblogged");
		// Only a reauthorization while fblogged is still 0 pays out and closes the popup; later
		// calls only log.
		if (logged_in_fb == 0) {
			PlayerPrefs.SetInt("fblogged", 1);
			// fbinitialgold is a second guard in SaveLoadData, so the gold and dogs bonus is not
			// paid again when fblogged reads 0 but fbinitialgold is already 1.
			int fbinitialgold = SaveLoadData.loadInt("fbinitialgold", 0);
			if (fbinitialgold == 0) {
				SaveLoadData.saveInt ("fbinitialgold", 1, false);
				int gold = 0;
				gold = SaveLoadData.loadInt ("gold", 0);
				// Read, add, write back: with 100 saved gold and a bonus of 50, 150 is saved;
				// dogs_received grows the same way by DeadHunter.dogs_for_login_facebook.
				gold = gold + DeadHunter.gold_for_login_facebook;
				SaveLoadData.saveInt ("gold", gold);

				int dogs_received = 0;
				dogs_received = SaveLoadData.loadInt ("dogs_received", 0);
				dogs_received = dogs_received + DeadHunter.dogs_for_login_facebook;
				SaveLoadData.saveInt ("dogs_received", dogs_received);

				// Unity's object bool check skips the call when Start found no AutoFireCS in the
				// scene.
				if(myautofire){
					myautofire.add_dogs_from_fb();
				}

			}
			if(myautofire){
				myautofire.login_to_fb_opened = false;
			}
			close();
		}
		Debug.Log( "Facebook reautorizacion con exito" );
	}


	void OnEventFacebookGraphRequestSucceeded( object obj )
	{
		Debug.Log("OnEventFacebookGraphRequestSucceeded");
	}


	void dialogCompletedEvent( string url )
	{
		Debug.Log( "dialogCompletedEvent" + url );
	}


	void alertButtonClicked( string text )
	{
		Debug.Log( "alert button clicked: " + text );
	}

	private void close() {
		if(myautofire){
			myautofire.login_to_fb_opened = false;
		}
		// Restores the scale saved in Start before destroying, so gameplay resumes at its earlier
		// speed.
		Time.timeScale = oldtimerscale;
		Destroy(gameObject);
	}
}
