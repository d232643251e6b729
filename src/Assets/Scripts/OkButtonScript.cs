/*
 * Hooks its Button's click to close the help and menu popups and resume play.
 */
using UnityEngine;
using UnityEngine.UI;

public class OkButtonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
        Button btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(() => { DisablePopup(); });
	}        
	
	public void DisablePopup () {
        // DisableHelp sets PLAYING first, so DisableMenu's FirstClose check cannot fire a second
        // greeting.
        GameLogic.instance.DisableHelp();
        GameLogic.instance.DisableMenu();
	}
}
