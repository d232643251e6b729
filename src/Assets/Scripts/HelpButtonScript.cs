/*
 * Hooks its Button's click to open the help screen through GameLogic.instance.EnableHelp.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpButtonScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
        Button btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(() => { StartHelp(); });
    }        

    public void StartHelp () {
        GameLogic.instance.EnableHelp();
    }
}
