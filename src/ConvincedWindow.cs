/*
 * Popup announcing that a state's voter group has been won. Start registers the singleton and
 * centres the window on screen, UpdateData fills the text and picture, and ShowMe plays the shared
 * show effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConvincedWindow : MonoBehaviour {
    public static ConvincedWindow instance;
    public Text bodyTb;

    public Image groupImage;

    public GameObject window;

    // Use this for initialization
    void Start() {
        instance = this;

        window.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0f);
    }

    public void UpdateData(StateModel state, VoterGroupModel group) {
        bodyTb.text = state.name + "'s " + group.name + " are now your voters";

        // The picture comes from BPModel.currentGroupId, which is 1-based, and not from the group
        // argument.
        groupImage.sprite = BPGame.instance.voterGroupSprites[BPModel.currentGroupId - 1];
        groupImage.SetNativeSize();

        groupImage.transform.localPosition = new Vector3(0f - groupImage.sprite.rect.width / 2f, -40f + groupImage.sprite.rect.height / 2f, 0f);
    }

    public void ShowMe() {
        Utils.ShowWindowEffect(window, 1f);
    }
}
