/*
 * Profile screen showing money, campaign counts and sound and music toggles. Start wires both
 * buttons to the SoundFX mute toggles and hides the android and iOS objects. Update rewrites the
 * totals each frame and re-syncs the toggle icons with SoundFX, so a mute changed elsewhere also
 * shows here.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class ProfileScreen : MonoBehaviour {
	Dictionary<string, string> moneyData;

	public GameObject grid;
	public Text moneyTb;
	public Text stateTb;
	public Text endorsementTb;
	public Text businessTb;
	public Text phaseTb;

	public Button soundButton;
	public Image soundImage;
	public Button musicButton;
	public Image musicImage;

	public Sprite musicOnSprite;
	public Sprite musicOffSprite;
	public Sprite sfxOnSprite;
	public Sprite sfxOffSprite;

	public GameObject twitter;
	public GameObject facebook;

	public GameObject android;
	public GameObject iOS;

	bool inited = false;

	// Use this for initialization
	public static ProfileScreen instance;
	void Start() {
		instance = this;

		soundButton.onClick.AddListener(() => {
			this.ToggleSound();
		});

		musicButton.onClick.AddListener(() => {
			this.ToggleMusic();
		});

		UpdateButtons();

		android.SetActive(false);
		iOS.SetActive(false);
    }

	void ToggleSound() {
		SoundFX.ToggleSfxMute();
		UpdateButtons();
	}
	void ToggleMusic() {
		SoundFX.ToggleMusicMute();
		UpdateButtons();
	}

	/// <summary>
	/// The off sprite shows whenever the matching channel is muted.
	/// </summary>
	void UpdateButtons() {
		if (SoundFX.muteMusic) {
			musicImage.sprite = musicOffSprite;
		} else {
			musicImage.sprite = musicOnSprite;
		}

		if (SoundFX.muteSfx) {
			soundImage.sprite = sfxOffSprite;
		} else {
			soundImage.sprite = sfxOnSprite;
		}
	}

	public void Init() {
		inited = true;
	}

	// Update is called once per frame
	void Update() {
		// N2 adds group separators and two decimals in the current culture, for example $1,234.50.
		moneyTb.text = "$" + BPModel.totalMoney.ToString ("N2");
		// currentState is the state being worked on, so one less is the number already won; at
		// state 1 this reads 0/50.
		stateTb.text = (BPModel.currentState - 1) + "/50 States";
		endorsementTb.text = BPModel.totalEndorsements + "/10 Supporters";
		businessTb.text = BPModel.totalBusinesses + "/1000 Businesses";

		UpdateButtons();
    }
}
