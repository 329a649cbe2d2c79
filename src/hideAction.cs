using UnityEngine;

/// <summary>
/// Its only behaviour is hide, which clears the global window-open flag and switches this object
/// off. Nothing here calls it.
/// </summary>
public class hideAction : MonoBehaviour {
    
    
	public hideAction() {
	}
    
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    private void hide() {
        DeadHunter.is_ui_window_opened = false;
        this.gameObject.SetActive(false);
    }

}
