/*
 * Refreshes the top bar every frame from BPModel with the formatted money and the group progress
 * bars. The crest and state abbreviation are reloaded only when the current state changes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class Header : MonoBehaviour {
	public static Header instance;

	// header
	public Text moneyTb;
	public Text moneyTextTb;
	public Text stateTb;
	public Image barBack;
	public Image barFront;
	private Dictionary<string, string> moneyData;
	public Button toggleBtn;
    public Image crest;
    /// <summary>
    /// The last state displayed; it starts at 0, so the first frame after states load triggers a
    /// refresh.
    /// </summary>
    public int currentState = 0;

    // Use this for initialization
    void Start () {
        instance = this;
	}

    // Update is called once per frame
    void Update () {
        moneyData = Utils.FormatMoney(BPModel.money);
		moneyTb.text = "$" + moneyData["quantity"];
        moneyTextTb.text = moneyData["text"];

		barFront.fillAmount = BPModel.completeGroupsProgress;
		barBack.fillAmount = BPModel.totalGroupProgress;

        if (BPModel.currentState != currentState && BPModel.states != null) {
            currentState = BPModel.currentState;
            // currentState is 1-based: state 3 loads crests/crest2 and reads states[2].
            Sprite newCrest = (Sprite)Resources.Load("crests/crest" + (BPModel.currentState - 1), typeof(Sprite));
            crest.sprite = newCrest;
            stateTb.text = ((StateModel)BPModel.states[BPModel.currentState - 1]).abbreviation;
        }
    }
}
