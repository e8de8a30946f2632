/*
 * Screen for the current state's local campaign. Init builds one ActivityView card per activity in
 * sorted order and shows the current voter group. Update then eases the group progress bar toward
 * its target and refreshes the total bars each frame, doing nothing until Init has set inited.
 * When the group changes, Update calls SetGroup to swap the group's name, description and picture.
 * Start must run before anything uses the static instance.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LocalPoliticsScreen : MonoBehaviour {

	public static LocalPoliticsScreen instance;
	bool inited = false;
	GameObject[] activities;

	public GameObject activityPrefab;

	public GameObject grid;

	public Text groupTb;
	public Text groupDescriptionTb;
	public Text totalTb;
	public Image groupBarFront;
	public Image groupImage;
	public Image totalBarFront;
	public Image groupBarBigFront;
	public Image groupBarBigBack;

	int currentGroup = 0;
    float groupProgress;
    float targetProgress;
    // Use this for initialization
    void Start () {
		instance = this;
	}

	public void Init() {
		activities = new GameObject[BPModel.activities.Count];
		// Sorts a copy so BPModel.activities keeps its order; the order comes from the elements'
		// own IComparable implementation.
		ArrayList cloned = (ArrayList) BPModel.activities.Clone();

		cloned.Sort();

		for (int i = 0; i < cloned.Count; i++) {
			activities [i] = (GameObject)Instantiate (activityPrefab);
			activities [i].transform.SetParent (grid.transform);
			activities [i].transform.localScale = Vector3.one;
			activities [i].GetComponent<ActivityView> ().SetModel ((ActivityModel)cloned [i]);
        }

        // Progress is the share of the current group's convinceFactor already earned; voterGroups
        // is indexed by the 1-based group id.
        targetProgress = BPModel.groupProgress / ((VoterGroupModel)BPModel.voterGroups[BPModel.currentGroupId - 1]).convinceFactor;
        // Starting the shown value at the target skips the easing animation on first display.
        groupProgress = targetProgress;

        inited = true;
		SetGroup ();
	}
	
	// Update is called once per frame
	void Update () {
		if (!inited || BPModel.voterGroups == null || BPModel.currentGroup > BPModel.voterGroups.Count) {
			return;
		}
		if (BPModel.currentGroupId != 0) {
            targetProgress = BPModel.groupProgress / ((VoterGroupModel)BPModel.voterGroups[BPModel.currentGroupId - 1]).convinceFactor;

            if (groupProgress != targetProgress)
            {
                // Closes a tenth of the gap each frame and snaps once within 0.01. Easing from 0
                // toward 0.5 shows 0.05, then 0.095, and so on.
                groupProgress += (targetProgress - groupProgress) / 10f;
                if (Mathf.Abs(targetProgress - groupProgress) < 0.01)
                {
                    groupProgress = targetProgress;
                }
            }

            groupBarFront.fillAmount = groupProgress;
            totalBarFront.fillAmount = BPModel.completeGroupsProgress;
            groupBarBigBack.fillAmount = BPModel.totalStateProgress;
            groupBarBigFront.fillAmount = BPModel.totalGroupProgress;

            if (currentGroup != BPModel.currentGroup) {
				SetGroup ();
			}
		}
	}

	public void SetGroup() {
		if (BPModel.currentGroup > BPModel.voterGroups.Count) {
			return;
		}
		currentGroup = BPModel.currentGroupId;
		groupTb.text = ((VoterGroupModel)BPModel.voterGroups[currentGroup - 1]).name;
		groupDescriptionTb.text = ((VoterGroupModel)BPModel.voterGroups[currentGroup - 1]).description;
		totalTb.text = ((StateModel)BPModel.states[BPModel.currentState - 1]).name.ToUpper () + ", TOTAL";

		groupImage.sprite = BPGame.instance.voterGroupSprites[currentGroup - 1];
		groupImage.SetNativeSize ();
		// Places the picture at (-280 - width/2, -550 + height), so a 200x300 sprite lands at
		// (-380, -250).
		groupImage.transform.localPosition = new Vector3 (-280f - groupImage.sprite.rect.width / 2f, -550f + groupImage.sprite.rect.height, 0f);
	}
	/// <summary>
	/// Parents the tutorial box under this screen and the arrow under the first activity card, so
	/// Init must have run; the -1 x scale mirrors the arrow.
	/// </summary>
	public void ShowTutorial(GameObject box, GameObject arrow) {
		box.transform.parent = this.gameObject.transform;
		box.transform.localPosition = new Vector3(0f, -1100f, 0f);

		arrow.transform.parent = activities[0].transform;
		arrow.transform.localPosition = new Vector3(0f, 0f, 0f);
		arrow.transform.localScale = new Vector3(-1f, 1f, 1f);

		Utils.ShowWindowEffect(box, 1f);
	}
}
