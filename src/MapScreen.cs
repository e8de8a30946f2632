/*
 * Map of states. Init creates a clickable Image for each state sprite under the states object,
 * each opening the localPolitics screen, then calls SetState. SetState shows the current state's
 * name, population, likes, crest and game phase. Update reruns SetState whenever
 * BPModel.currentState differs from the last shown value, but only after Init. UpdateStateData
 * tints earlier states green, the current one red and later ones white.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class MapScreen : MonoBehaviour {

    public static MapScreen instance;

    public Sprite[] stateSprites;

    public GameObject states;

    public Image[] stateImages;
    public GameObject[] stateObjects;

    public Text nameTb;
    public Text populationTb;
    public Text likesTb;
    public Text phaseTb;

    public Image crest;

    public Sprite test;

    private int currentState;

    private bool inited;

    public static string[] gamePhases = new string[] { "GOP Nomination", "Elections" };

    public static Color redStateColor = new Color(210f / 255f, 59f / 255f, 59f / 255f);
    public static Color greenStateColor = new Color(111f / 255f, 212f / 255f, 22f / 255f);

    // Use this for initialization
    void Start()
    {
        instance = this;
    }

    public void Init()
    {
        // Replaces any arrays set in the inspector with one slot per state sprite, so index i
        // always refers to stateSprites[i].
        stateImages = new Image[stateSprites.Length];
        stateObjects = new GameObject[stateSprites.Length];

        Vector2 pivot = new Vector2(1f, 1f);

        //And the all the clickable areas:
        for (int i = 0; i < stateSprites.Length; i++) {
            GameObject stateAreaGO = new GameObject();
            stateAreaGO.name = "state" + i;

            Image stateAreaImg = stateAreaGO.AddComponent<Image>();
            Button stateAreaBtn = stateAreaGO.AddComponent<Button>();

            stateAreaImg.sprite = stateSprites[i];
            stateAreaImg.SetNativeSize();

            // Every area opens the same screen; the handler does not capture i.
            stateAreaBtn.onClick.AddListener(() => {
                BPGame.instance.OpenScreen("localPolitics");
            });


            stateImages.SetValue(stateAreaImg, i);
            stateObjects.SetValue(stateAreaGO, i);


            stateAreaGO.transform.SetParent(states.transform, false);
            stateAreaGO.transform.localScale = Vector3.one;
            // Offsets the object by half the sprite size minus its pivot, so a 100x80 sprite with
            // pivot (20, 10) moves to (30, 30).
            stateAreaGO.transform.localPosition = new Vector3(-stateAreaImg.sprite.pivot.x + stateAreaImg.sprite.rect.width / 2, -stateAreaImg.sprite.pivot.y + stateAreaImg.sprite.rect.height / 2, 0);

        }

        inited = true;
        this.SetState();
    }

    public void SetState()
    {
        // Ids outside 1 to 50 leave the panel unchanged and do not update currentState, so Update
        // keeps retrying each frame.
        if (BPModel.currentState < 1 || BPModel.currentState > 50) {
            return;
        }
        StateModel data = ((StateModel)BPModel.states[BPModel.currentState - 1]);
        nameTb.text = data.name;
        populationTb.text = data.population;
        likesTb.text = data.likes;

        currentState = BPModel.currentState;



        // Crest files are numbered from 0, so state id 1 loads crests/crest0; a missing file
        // leaves a null sprite.
        Sprite img = Resources.Load("crests/crest" + (data.id - 1), typeof(Sprite)) as Sprite;

        crest.sprite = img;

        // gamePhase is 1-based into the phases list.
        Dictionary<string, string> phase = (Dictionary<string, string>)Config.data["phases"][BPModel.gamePhase - 1];

        phaseTb.text = phase["name"];
        UpdateStateData();
    }

    // Update is called once per frame
    public void Update() {
        if (inited) {
            if (currentState != BPModel.currentState) {
                this.SetState();
            }
        }
    }

    public void UpdateStateData() {
        for (int i = 0; i < stateObjects.Length; i++) {
            // With currentState 3, indices 0 and 1 turn green, 2 turns red and the rest white.
            if (i < BPModel.currentState - 1) {
                stateImages[i].color = greenStateColor;
            } else if (i == BPModel.currentState - 1) {
                stateImages[i].color = redStateColor;
            } else {
                stateImages[i].color = Color.white;
            }
        }
    }
}
