using UnityEngine;
using UnityEngine.UI;

public class TvWindow : MonoBehaviour {
    public static TvWindow instance;
    public Text messageTb;
    public Button businessBtn;
    public Button politicsBtn;

    public GameObject window;

    /// <summary>
    /// "business" or "politics": the boost that the next video gives.
    /// </summary>
    public string videoFlag = "business";

    // Use this for initialization
    void Start() {
        instance = this;

        // The window is centred in screen pixels once at start.
        window.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, 0f);

        businessBtn.onClick.AddListener(() => {
            videoFlag = "business";
            BPGame.instance.ShowRewardedVideo();
        });
        politicsBtn.onClick.AddListener(() => {
            videoFlag = "politics";
            BPGame.instance.ShowRewardedVideo();
        });
    }

    // Each boost takes videos only until its time left reaches the limit.
    void Update() {
        businessBtn.interactable = BPModel.CanShowBusinessVideo();
        politicsBtn.interactable = BPModel.CanShowPoliticsVideo();
    }

    public void RewardedVideoResult(bool success, string message) {
        messageTb.text = success ? "Enjoy your 2x boost!" : "No boost: the video was " + message;
    }

    public void ShowMe() {
        messageTb.text = string.Empty;
        Utils.ShowWindowEffect(window, 1f);
    }
}
