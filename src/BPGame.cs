/*
 * Central scene controller: it holds the screens and popups, switches between them, and turns
 * button presses into BPModel calls followed by a save, a particle effect, a tutorial event and a
 * sound. Start claims the static instance and removes the loading panel after a delay. Init is
 * called later by BPApp, and per-frame updates wait for it. Completion popups form a chain through
 * completeState and completePhase: the convinced window closes into the state window, which closes
 * into the phase window, and each step falls back to a screen when nothing is pending. Pausing
 * saves and stamps the time, and resuming replays offline progress unless the rewarded video
 * caused the pause.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class BPGame : MonoBehaviour {
    #region Private vars

    #endregion

    #region Public vars
    public static BPGame instance;
    /// <summary>
    /// Scene objects assigned in the Inspector; CloseAll, CloseWindows and OpenScreen switch them
    /// by reference, so all must be set before Init runs.
    /// </summary>
    public GameObject menu, business, managers, endorsements, upgrades, profile, localPolitics, header, footer, welcome, map, convincedWindow, stateCompleteWindow,
    phaseCompleteWindow, helpWindow, tvWindow, effectHolder, loading,  particlePrefab;
    public Image background, menuBackground;
    public Sprite[] backgroundSprites, characterSprites, voterGroupSprites, iconSprites, particleSprites;
    /// <summary>
    /// Name of the visible screen; the Toggle methods compare against it, and CloseAll resets it to
    /// "business".
    /// </summary>
    public static string currentScreen = "business";
    /// <summary>
    /// Ratios are height over width; screenScale stays 1 unless OnResize finds the screen
    /// noticeably wider than targetRatio.
    /// </summary>
    public float screenScale = 1, targetRatio = 1.77f, currentRatio = 1.77f;
    private GameObject[] scalableContent;
    /// <summary>
    /// paused stops Update; videoPause tells the resume that follows an ad not to run ReturnToGame.
    /// </summary>
    public bool paused, videoPause;
    public bool inited;
    /// <summary>
    /// A non-zero value means a state or phase finished and its popup is still pending; the
    /// Close*Window methods show it and reset the value to 0.
    /// </summary>
    public int completeState, completePhase;

    #endregion

    #region Public functions
    // Use this for initialization
    void Start () {
	    // Only the first BPGame becomes the instance; a later one returns before starting the
	    // loading coroutine.
	    if (instance) {
            return;
        }
        instance = this;
        StartCoroutine("HideLoading");
    }
	
	/// <summary>
	/// CloseAll runs first so the business screen is the starting view. OnResize must follow the
	/// filling of scalableContent, and the welcome screen appears only when saved data exists.
	/// </summary>
	public void Init () {
        CloseAll();
        inited = true;
        BPEffects.Init(effectHolder, particlePrefab);
        scalableContent = new GameObject[]{business, localPolitics, upgrades, managers, endorsements, map, menu, profile};
        OnResize();
        if (SaveLoad.data != null) {
            ReturnToGame();
        } 
    }

    /// <summary>
    /// The loading panel stays for 1.1 seconds; after that, a player without saved data gets the
    /// start tutorial.
    /// </summary>
    private IEnumerator HideLoading() {
        yield return new WaitForSeconds(1.1f);
        DestroyObject(loading);
        if (SaveLoad.data == null) {
            Tutorial.instance.ShowStartTutorial();
        }
    }

    /// <summary>
    /// Example: 1080x1920 gives 1.78, within 0.05 of 1.77, so the scale stays 1. 1080x1620 gives
    /// 1.5, a difference of 0.27, so screenScale becomes 1.5/1.9 ≈ 0.79 on every scalable screen
    /// and on the TV window.
    /// </summary>
    private void OnResize() {
        currentRatio = (float) Screen.height / (float) Screen.width;
        if (targetRatio - currentRatio > 0.05) {
            screenScale = currentRatio / 1.9f;
        }
        for (int i = 0; i < scalableContent.Length; i++) {
            scalableContent[i].transform.localScale = new Vector3(screenScale, screenScale, 1);
        }
        TvWindow.instance.window.transform.localScale = new Vector3(screenScale, screenScale, 1);
        // The menu background gets the inverse scale, so 0.79 becomes about 1.27.
        menuBackground.transform.localScale = new Vector3((1/screenScale), (1/screenScale), 1);
    }

    /// <summary>
    /// BPModel.ProgressOnReturn applies the progress earned while away, and the welcome screen then
    /// shows it.
    /// </summary>
    public void ReturnToGame() {
        BPModel.ProgressOnReturn();
        welcome.GetComponent<WelcomeScreen>().SetData();
        welcome.SetActive(true);
    }

    /// <summary>
    /// Ignored until Init has run. On pause the game saves and stamps pauseTime for offline
    /// progress. On resume ReturnToGame runs unless videoPause shows that the ad caused the pause.
    /// </summary>
    void OnApplicationPause (bool pauseStatus) {
        if (!inited) {
            return;
        }
        if (pauseStatus) {
            SaveLoad.Save();
            BPModel.pauseTime = Utils.Now();
        } else {
            if (!videoPause) {
                ReturnToGame();
            }
        }
        paused = pauseStatus;
    }

    void OnApplicationQuit() {
        SaveLoad.Save();
    }

    // Update is called once per frame
    void Update () {
        // The model, effects and tutorial advance only after Init and while not paused.
        if (!inited || paused) {
            return;
        }
        BPModel.Update();
        BPEffects.Update();
        Tutorial.Update();
    }

    /// <summary>
    /// Resets to the default view: every screen and popup off, business on, background 0.
    /// </summary>
    public void CloseAll() {
        menu.SetActive(false);
        managers.SetActive(false);
        upgrades.SetActive(false);
        endorsements.SetActive(false);
        welcome.SetActive(false);
        localPolitics.SetActive(false);
        map.SetActive(false);
        profile.SetActive(false);
        CloseWindows();
        business.SetActive(true);
        currentScreen = "business";
        background.sprite = backgroundSprites[0];
    }

    public void CloseWindows() {
        convincedWindow.SetActive(false);
        stateCompleteWindow.SetActive(false);
        phaseCompleteWindow.SetActive(false);
        tvWindow.SetActive(false);
        helpWindow.SetActive(false);
    }

    public void ShowHelp(string helpId) {
        helpWindow.SetActive(true);
        HelpWindow.instance.UpdateData(helpId);
        HelpWindow.instance.ShowMe();
    }

    /// <summary>
    /// Goes through CloseAll, so business is switched on and then off again. A name not in the
    /// switch leaves no screen active, keeps background 0, and still sets currentScreen and fires
    /// the tutorial event.
    /// </summary>
    public void OpenScreen(string screen) {
        CloseAll();
        currentScreen = screen;
        business.SetActive(false);
        switch (screen) {
            case "managers":
                managers.SetActive(true);
                background.sprite = backgroundSprites[7];
                break;
            case "endorsements":
                endorsements.SetActive(true);
                background.sprite = backgroundSprites[4];
                break;
            case "profile":
                profile.SetActive(true);
                background.sprite = backgroundSprites[6];
                break;
            case "upgrades":
                upgrades.SetActive(true);
                background.sprite = backgroundSprites[5];
                break;
            case "localPolitics":
                localPolitics.SetActive(true);
                background.sprite = backgroundSprites[2];
                break;
            case "map":
                map.SetActive(true);
                background.sprite = backgroundSprites[3];
                break;
        }
        Tutorial.TutorialEvent("OpenScreen", screen);
    }

    public void MenuItemSelected(string item) {
        this.OpenScreen(item);
        SoundFX.PlaySound(SFX.click);
    }

    /// <summary>
    /// From the map this returns to business; from anywhere else it opens the map.
    /// </summary>
    public void ToggleCrest() {
        if (currentScreen == "map") {
            CloseAll();
        } else {
            this.OpenScreen("map");
        }
        SoundFX.PlaySound(SFX.click);
    }

    public void ToggleProfile() {
        if (currentScreen == "profile") {
            CloseAll();
        } else {
            this.OpenScreen("profile");
        }
        SoundFX.PlaySound(SFX.click);
    }

    public void OpenTv() {
        tvWindow.SetActive(true);
        TvWindow.instance.ShowMe();
    }
    public void ToggleLocalPolitics() {
        if (currentScreen == "localPolitics") {
            CloseAll();
        } else {
            OpenScreen("localPolitics");
        }
        SoundFX.PlaySound(SFX.click);
    }

    /// <summary>
    /// Flips between endorsements and local politics; it never returns to business.
    /// </summary>
    public void ToggleBoostScreen() {
        if (currentScreen == "endorsements") {
            OpenScreen("localPolitics");
        } else {
           OpenScreen("endorsements");
        }
        SoundFX.PlaySound(SFX.click);
    }

    /// <summary>
    /// Flips the menu's visibility; hiding it also resets to business through CloseAll.
    /// </summary>
    public void ToggleMenu() {
        menu.SetActive(! menu.activeInHierarchy);
        if (! menu.activeInHierarchy) {
            CloseAll();
        }
        SoundFX.PlaySound(SFX.click);
    }

    /// <summary>
    /// BPModel.BuyBusiness returns true when the purchase levels the business up, and the level-up
    /// popup then replaces the coin effect. Ids are 1-based, hence businessId-1 into
    /// BPModel.businesses. The game saves in both cases.
    /// </summary>
    public void BuyBusiness(BusinessView business) {
        int businessId = business.model.id;
        bool levelUp = BPModel.BuyBusiness(businessId, 1);
        if (levelUp) {
            BusinessScreen.instance.ShowLevelUp((BusinessModel) BPModel.businesses[businessId-1]);
        } else {
            // The effect spawns 20 units above the business box.
            Vector3 newPos = new Vector3(business.box.transform.position.x, business.box.transform.position.y + 20, 0);
            BPEffects.BuyBusinessEffect(newPos, particleSprites[0], 1);
            SoundFX.PlaySound(SFX.ching);
            Tutorial.TutorialEvent("BuyBusiness");
        }
        SaveLoad.Save();
    }

    public void StartWork(int businessId) {
        BPModel.StartWork(businessId);
        Tutorial.TutorialEvent("startBusinessWork");
        SaveLoad.Save();
        SoundFX.PlaySound(SFX.click);
    }

    public void JobDone() {
        Tutorial.TutorialEvent("completeBusinessWork");
    }

    public void ToggleMultiplier() {
        BPModel.ToggleMultiplier();
        SoundFX.PlaySound(SFX.click);
    }

    public void HireManager(ManagerView manager) {
        int managerId = manager.model.id;
        // The save, effect, tutorial event and sound follow only when BPModel accepts the hire.
        bool hired = BPModel.HireManager(managerId);
        if (hired) {
            SaveLoad.Save();
            Vector3 newPos = new Vector3(manager.hireBtnObject.transform.position.x+50, manager.hireBtnObject.transform.position.y, 0);
            BPEffects.BuyBusinessEffect(newPos, particleSprites[0], -1);
            Tutorial.TutorialEvent("HireManager");
            SoundFX.PlaySound(SFX.pop);
        }
    }

    public void HireEndorsement(EndorsementView endorsement) {
        int endorsementId = endorsement.model.id;
        bool hired = BPModel.HireEndorsement(endorsementId);
        if (hired) {
            SaveLoad.Save();
            Vector3 newPos = new Vector3(endorsement.hireBtnObject.transform.position.x+50, endorsement.hireBtnObject.transform.position.y, 0);
            BPEffects.BuyBusinessEffect(newPos, particleSprites[2], -1);
            Tutorial.TutorialEvent("HireEndorsement");
            SoundFX.PlaySound(SFX.pop);
        }
    }

    public void BuyUpgrade(UpgradeView upgrade) {
        int upgradeId = upgrade.model.id;
        bool bought = BPModel.BuyUpgrade(upgradeId);
        if (bought) {
            SaveLoad.Save();
            Vector3 newPos = new Vector3(upgrade.hireBtnObject.transform.position.x+50, upgrade.hireBtnObject.transform.position.y, 0);
            BPEffects.BuyBusinessEffect(newPos, particleSprites[0], -1);
            Tutorial.TutorialEvent("BuyUpgrade");
            SoundFX.PlaySound(SFX.pop);
        }
    }

    /// <summary>
    /// The model call's result is not checked here, so the save and the effect follow every press.
    /// </summary>
    public void StartActivity(ActivityView activity) {
        int activityId = activity.model.id;
        BPModel.StartActivity(activityId);
        SaveLoad.Save();
        Vector3 newPos = new Vector3(activity.startBtnObject.transform.position.x+50, activity.startBtnObject.transform.position.y, 0);
        BPEffects.BuyBusinessEffect(newPos, particleSprites[2], -1);
        Tutorial.TutorialEvent("StartActivity");
        SoundFX.PlaySound(SFX.pop);
    }

    /// <summary>
    /// Shows the popup for the current state and voter group, both 1-based ids into the model
    /// lists, then saves and plays applause with three bursts.
    /// </summary>
    public void GroupConvinced() {
        CloseWindows();
        convincedWindow.SetActive(true);
        ConvincedWindow.instance.ShowMe();
        ConvincedWindow.instance.UpdateData((StateModel)BPModel.states[BPModel.currentState-1], (VoterGroupModel)BPModel.voterGroups[BPModel.currentGroupId-1]);
        SaveLoad.Save();
        SoundFX.PlaySound(SFX.clap);
        this.ShowVoterEffect();
    }

    public void ShowVoterEffect() {
        // Three bursts 100 pixels apart, centred horizontally at y 0.
        BPEffects.ExplosionEffect(new Vector3((Screen.width/2) - 100, 0, 0), particleSprites[1]);
        BPEffects.ExplosionEffect(new Vector3((Screen.width/2), 0, 0), particleSprites[1]);
        BPEffects.ExplosionEffect(new Vector3((Screen.width/2) + 100, 0, 0), particleSprites[1]);
    }

    /// <summary>
    /// Only records the finished state; its popup waits until the convinced window closes.
    /// </summary>
    public void StateComplete() {
        completeState = BPModel.currentState;
    }

    public void GamePhaseComplete() {
        completePhase = BPModel.gamePhase;
        SaveLoad.Save();
    }

    /// <summary>
    /// Second step of the chain: a pending completeState shows the state popup and is cleared to 0.
    /// Otherwise local politics reopens with the next group set.
    /// </summary>
    public void CloseConvincedWindow() {
        this.CloseWindows();
        if (completeState != 0) {
            stateCompleteWindow.SetActive(true);
            StateCompleteWindow.instance.ShowMe();
            StateCompleteWindow.instance.UpdateData((StateModel)BPModel.states[completeState-1]);
            SaveLoad.Save();
            completeState = 0;
            this.ShowVoterEffect();
            SoundFX.PlaySound(SFX.clap);
        } else {
            LocalPoliticsScreen.instance.SetGroup();
            this.OpenScreen("localPolitics");
        }
    }

    /// <summary>
    /// Third step: a pending completePhase shows the phase popup; otherwise the map opens. The
    /// state's businesses, upgrades and managers are refreshed in both cases.
    /// </summary>
    public void CloseStateWindow() {
        this.CloseWindows();
        if (completePhase != 0) {
            phaseCompleteWindow.SetActive(true);
            PhaseCompleteWindow.instance.ShowMe();
            PhaseCompleteWindow.instance.UpdateData(completePhase);
            completePhase = 0;
            this.ShowVoterEffect();
            SoundFX.PlaySound(SFX.clap);
        } else {
           this.OpenScreen("map");
        }
        this.UpdateStateView();
    }

    /// <summary>
    /// Last step: the map screen sets the state, then opens.
    /// </summary>
    public void ClosePhaseWindow() {
        this.CloseWindows();
        MapScreen.instance.SetState();
        this.OpenScreen("map");
    }

    public void ShowRewardedVideo() {
        // Set before the ad so that the app pause around playback does not trigger ReturnToGame.
        videoPause = true;
        Ads.ShowRewardedAd();
    }

    /// <summary>
    /// Called from the Ads result callback. The TV window shows the outcome first. On success,
    /// TvWindow's videoFlag decides between the business and the politics reward, and videoPause is
    /// cleared afterwards.
    /// </summary>
    public void RewardedVideoResult(bool success, string message = "") {
        try {
            TvWindow.instance.RewardedVideoResult(success, message);
        }
        finally {
        }
        if (success) {
            if (TvWindow.instance.videoFlag == "business") {
                BPModel.GiveBusinessBoostReward();
            } else {
                BPModel.GivePoliticsBoostReward();
            }
        }
        videoPause = false;
    }

    public void UpdateStateView() {
        BusinessScreen.instance.ShowStateBusinesses();
        UpgradeScreen.instance.ShowStateUpgrades();
        ManagerScreen.instance.ShowStateManagers();
    }

    /// <summary>
    /// Opens the studio's social page through the app link on Android and iOS, and in a new browser
    /// tab through JavaScript on other platforms.
    /// </summary>
    public void GotoFacebook() {
        if (Application.platform == RuntimePlatform.Android) {
            try {
                Application.OpenURL("fb://page/YOUR_FACEBOOK_PAGE_ID");
            }
            catch (Exception) {
            }
        } else if (Application.platform == RuntimePlatform.IPhonePlayer) {
            try {
                Application.OpenURL("fb://profile/YOUR_FACEBOOK_PAGE_ID");
            }
            catch (Exception) {
            }
        } else {
            Application.ExternalEval("window.open('http://www.facebook.com/ExampleGameStudio','_blank');");
        }
    }

    public void GotoTwitter() {
        try {
            Application.OpenURL("twitter://user?screen_name=examplegamestudio");
        }
        catch (Exception) {
        }
    }

    public void GotoSite() {
        Application.OpenURL("http://www.examplegamestudio.example");
    }

    public void GotoGooglePlay() {
        Application.ExternalEval("window.open('https://play.google.com/store/apps/details?id=YOUR_APP_PACKAGE_ID','_blank');");
    }

    public void GotoAppStore() {
        Application.ExternalEval("window.open('https://itunes.apple.com/ca/app/billionaire-president/idYOUR_APP_STORE_ID','_blank');");
    }
    #endregion
}
