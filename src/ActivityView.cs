/*
 * Binds one ActivityModel to a card in the activity grid. Start fills the fixed parts once: name,
 * duration, icon and star rating. It also wires the start button to BPGame.instance.StartActivity.
 * Update redraws price, duration, countdown and progress each frame, then calls SetLayout to
 * switch between running, buyable and locked looks. SetModel must be called before Start runs,
 * because Start reads the model only once; with a null model the card stays blank but the button
 * is still wired.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class ActivityView : MonoBehaviour {

	public ActivityModel model;
	public Image icon;
	public Image progressFront;
	public Text nameTb;
	public Text priceTb;
	public Text timeTb;
	public Text timeLeftTb;
	public GameObject timer;
	public GameObject startBtnObject;
	public Button startBtn;
	public Image[] stars;
	public Sprite emptyStar;
	public Sprite fullStar;

	public static Color enabledTextColor = new Color(210f / 255f, 59f / 255f, 59f / 255f);
	public static Color disabledTextColor = new Color(73f / 255f, 71f / 255f, 81f / 255f);

	void Start() {
		if (model != null) {
			nameTb.text = model.name;
			// totalTime is in milliseconds and is rounded up to whole seconds, so 90500 ms shows
			// as 00:01:31.
			timeTb.text = TimeSpan.FromSeconds(Math.Ceiling((double)(model.totalTime / 1000f))).ToString();
			// iconId is 1-based, so id 1 picks iconSprites[0].
			icon.sprite = BPGame.instance.iconSprites[model.iconId - 1];
			icon.SetNativeSize();
			icon.transform.localScale = new Vector3(1f, 1f, 1f);
			// Positions the native-size icon at (140 - width/2, -110 + height/2), so a 100x60
			// sprite lands at (90, -80).
			icon.transform.localPosition = new Vector3(140f - 1f * icon.sprite.rect.width / 2f, -110f + 1f * icon.sprite.rect.height / 2f, 0f);

            int numStars = Utils.CalculateNumStars(model.effect);

            // Fills the first numStars of five slots, so 3 gives three full and two empty stars;
            // stars must hold at least five images.
            for (int i = 0; i < 5; i++) {
                if (numStars >= i + 1) {
                    stars[i].sprite = fullStar;
                } else {
                    stars[i].sprite = emptyStar;
                }
            }
        }
        startBtn.onClick.AddListener(() => {
			BPGame.instance.StartActivity(this);
		});
	}

	void Update() {
		if (model == null) {
			return;
		}

		if (model.isWorking) {
			timeLeftTb.text = TimeSpan.FromSeconds(Math.Ceiling(model.timeLeft / 1000d)).ToString();
			// The bar shrinks as workProgress grows; at 0.25 it is three quarters full.
			progressFront.fillAmount = 1f - model.workProgress;
		}

		Dictionary<string, string> moneyFormat = Utils.FormatMoney(model.price);
		priceTb.text = "$" + moneyFormat["quantity"] + " " + moneyFormat["text"];

		// Rewritten every frame so a changed totalTime shows without rebuilding the card.
		timeTb.text = TimeSpan.FromSeconds(Math.Ceiling((double)(model.totalTime / 1000f))).ToString();

		SetLayout();
	}

	public void SetModel(ActivityModel m) {
		model = m;
	}

	private void SetLayout() {
		if (model == null) {
			return;
		}

		// A running card shows the timer and hides the start button. A buyable card gets a white
		// icon and its price 66 units below the first star. A locked card gets a 70%-opaque black
		// icon, its price 6 units below the first star, and a hidden, disabled button.
		if (model.isWorking) {
			timer.SetActive(true);
			startBtn.gameObject.SetActive(false);
		} else {
			if (model.canBuy) {
				timeLeftTb.text = string.Empty;
				timer.SetActive(false);
				icon.color = Color.white;
				this.priceTb.transform.localPosition = new Vector3(this.priceTb.transform.localPosition.x, stars[0].transform.localPosition.y - 66, 0f);
			} else {
				Color iconColor = Color.black;
				iconColor.a = 0.7f;
				icon.color = iconColor;
				this.priceTb.transform.localPosition = new Vector3(this.priceTb.transform.localPosition.x, stars[0].transform.localPosition.y - 6, 0f);
			}
			timer.SetActive(false);
			startBtn.gameObject.SetActive(model.canBuy);
			startBtn.interactable = model.canBuy;
		}

        // Name and stars are hidden only on cards that are neither buyable nor running.
        nameTb.gameObject.SetActive(model.canBuy || model.isWorking);

		for (int i = 0; i < stars.Length; i++) {
			stars[i].gameObject.SetActive(model.canBuy || model.isWorking);
		}

    }
}
