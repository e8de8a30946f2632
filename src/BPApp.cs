/*
 * Starts the game on its first frame: Update records the singleton once and calls Init.
 */
using UnityEngine;

public class BPApp : MonoBehaviour {
    #region Private vars
    private bool initialized;
    #endregion

    #region Public vars
    public static BPApp instance = null;
    public static bool inited = false;
    public static bool debug = false;
    #endregion

    #region Public functions
    void Update() {
        if (inited) {
            return;
        }
        instance = this;
        Application.runInBackground = false;
        this.Init();
    }

    /// <summary>
    /// The order matters because BPGame.Init checks SaveLoad.data, so saved data is loaded before
    /// the model, game and view are set up.
    /// </summary>
    public void Init() {
        inited = true;
        SaveLoad.Load();
        Config.Init();
        SoundFX.Init();
        BPModel.Init();
        BPGame.instance.Init();
        BPView.instance.Init();
    }

    #endregion
}
