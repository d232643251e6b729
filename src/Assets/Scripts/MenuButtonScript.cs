/*
 * Hooks its Button's click to open the main menu through GameLogic.instance.EnableMenu.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuButtonScript : MonoBehaviour {

    // Use this for initialization
    void Start () {
        Button btn = gameObject.GetComponent<Button>();
        btn.onClick.AddListener(() => { StartMenu(); });
    }        

    public void StartMenu () {
        GameLogic.instance.EnableMenu();
    }
}
