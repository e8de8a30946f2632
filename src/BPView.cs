using UnityEngine;

public class BPView : MonoBehaviour {

    public static BPView instance;

	// Use this for initialization
	void Start () {
        instance = this;
	}

    /// <summary>
    /// Each screen's static instance must already be set when this runs, or the call throws
    /// NullReferenceException.
    /// </summary>
    public void Init() {
        //set up initial state of view
        BusinessScreen.instance.Init();
        ManagerScreen.instance.Init();
        UpgradeScreen.instance.Init();
        LocalPoliticsScreen.instance.Init();
        MapScreen.instance.Init();
        EndorsementsScreen.instance.Init();
        ProfileScreen.instance.Init();
    }
}
