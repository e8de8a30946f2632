/*
 * Popup shown when a game phase is won. UpdateData writes the phase's name from
 * Config.data["phases"] into the message, indexed by the 1-based phase number. ShowMe opens the
 * window that Start centred on screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PhaseCompleteWindow : MonoBehaviour {
    public static PhaseCompleteWindow instance;
    public Text bodyTb;

    public GameObject character;
    public GameObject window;
    // Use this for initialization
    void Start()
    {
        instance = this;

        window.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
    }

    public void UpdateData(int phase) {

        Dictionary<string, string> phaseData = (Dictionary<string, string>)Config.data["phases"][phase - 1];
        bodyTb.text = "You won\n" + phaseData["name"] + "! Time to start a new phase!";
    }

    public void ShowMe() {
        Utils.ShowWindowEffect(window, 1f);
    }
}
