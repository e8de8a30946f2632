/*
 * Popup for a help topic. UpdateData reads the Config.help entries under the id plus "Header" and
 * "Body", and ShowMe opens the window that Start centred.
 */
using UnityEngine;
using UnityEngine.UI;

public class HelpWindow : MonoBehaviour {
    public static HelpWindow instance;
    public Text headerTb;
    public Text bodyTb;

    public GameObject window;
    public GameObject background;
    // Use this for initialization
    void Start () {
		instance = this;

        window.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
    }

    public void UpdateData(string helpId) {
        headerTb.text = Config.help[helpId + "Header"];
        bodyTb.text = Config.help[helpId + "Body"];
    }

    public void ShowMe() {
        Utils.ShowWindowEffect(window, 1f);
    }
}
