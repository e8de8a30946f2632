/*
 * Drives the footer bar each frame. It shows the buy-multiplier toggle on the business screen and
 * the boost star elsewhere, and it displays the boost percentage and two ad-boost countdowns. It
 * also blinks the menu button while BPModel reports available items and shakes the TV icon when at
 * least one ad boost has run out. Both timers compare BPModel.currentTime with the time of the
 * last blink or shake.
 */
using UnityEngine;
using UnityEngine.UI;

public class Footer : MonoBehaviour {
	public static Footer instance;
	public Button menuBtn;
	
	// TV and boost
	public GameObject tvIcon;
	public Image toggleImage;
	public Button toggleBtn;
	public GameObject toggle;
	public GameObject star;
	public Text boostTb;
	public Text tvTimeTb;
    public Text tvTimeTb2;

	public Sprite[] sprites;
	private Vector3 buttonShakeAmount = new Vector3(0, 6, 0);
	private bool blink;
	private double lastBlink, blinkWaitTime = 200;
	private double lastShakeTv, shakeWaitTime = 15 * 1000, shakeTVWaitTime = (15 * 1000) - 1000;

    public Sprite[] menuButtonSprites;
    public Image menuButtonImage;

	void Start () {
		instance = this;
		toggleBtn.onClick.AddListener(()=>{ToggleMultiplier();});
		star.GetComponent<Button>().onClick.AddListener(() => {
			BPGame.instance.ToggleBoostScreen();
		});
	}

	void ToggleMultiplier () {
		BPGame.instance.ToggleMultiplier();
		// sprites is indexed by BPModel.currentMultiplier, so it needs one sprite per multiplier
		// option.
		toggleImage.sprite = sprites[BPModel.currentMultiplier];
	}

    void Update() {
		toggle.SetActive(BPGame.currentScreen == "business");
		star.SetActive(!toggle.activeSelf);
		boostTb.text = "+" + BPModel.activityBoost + "%";
		// The millisecond countdown is rounded up to whole seconds, so 61,500 ms shows as
		// 00:01:02.
		tvTimeTb.text = System.TimeSpan.FromSeconds(System.Math.Ceiling(BPModel.adBoostTimeLeft / 1000)).ToString();
        tvTimeTb2.text = System.TimeSpan.FromSeconds(System.Math.Ceiling(BPModel.adBoostTimeLeft2 / 1000)).ToString();

        ButtonBlink();
        ShakeTV();
    }

    public void ButtonBlink() {
        // Resets to the unlit sprite first, so the button stays unlit whenever the method returns
        // early.
        menuButtonImage.sprite = menuButtonSprites[0];

        if (BPModel.availableItems == 0 || BPGame.instance.menu.activeInHierarchy) {
            return;
        }

		double timeElapsed = BPModel.currentTime - lastBlink;
		// Flips the blink state once more than 200 ms have passed since the last flip.
		if (timeElapsed > blinkWaitTime) {
			lastBlink = BPModel.currentTime;
			blink = !blink;
		}

		if (blink) {
            menuButtonImage.sprite = menuButtonSprites[1];
		}
		else {
            menuButtonImage.sprite = menuButtonSprites[0];
		}
    }

    public void ShakeTV () {
		// No shake while both boosts are running.
		if (BPModel.adBoostTimeLeft > 0 && BPModel.adBoostTimeLeft2 > 0) {
			return;
        }
        double timeElapsed = BPModel.currentTime - lastShakeTv;
        // shakeTVWaitTime is 14,000 ms, so a one-second sideways shake starts about every 14
        // seconds.
        if (timeElapsed > shakeTVWaitTime) {
			lastShakeTv = BPModel.currentTime;
			iTween.ShakePosition(tvIcon, new Vector3(10.0f, 0.0f, 0.0f), 1.0f);
        }
    }
}
