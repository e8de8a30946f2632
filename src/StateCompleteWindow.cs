/*
 * Popup announcing a won state. UpdateData puts the state's name in the message and loads its
 * crest, and ShowMe opens the window that Start centred.
 */
using UnityEngine;
using UnityEngine.UI;

public class StateCompleteWindow : MonoBehaviour {
    public static StateCompleteWindow instance;
    public Text bodyTb;
    public Image crestImage;

    public GameObject window;
    // Use this for initialization
    void Start()
    {
        instance = this;

        window.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
    }

    public void UpdateData(StateModel state) {
        bodyTb.text = "You won " + state.name + ". A new list of businesses awaits you!";

        // The crest is the won state's; crest files are numbered from 0.
        Sprite img = Resources.Load("crests/crest" + (state.id - 1), typeof(Sprite)) as Sprite;
        // A missing crest resource leaves a null sprite.
        crestImage.sprite = img;

    }

    public void ShowMe() {
        Utils.ShowWindowEffect(window, 1f);
    }
}
