/*
 * Blinks a star on each menu entry that has something available, flipping the blink state once
 * more than 200 ms have passed by BPModel.currentTime.
 */
using UnityEngine;
using UnityEngine.UI;

public class Menu : MonoBehaviour {
    public static Menu instance;
	public Image[] stars;

	private bool blink;
	private double lastBlink, blinkWaitTime = 200;

    void Start () {
        instance = this;
    }

	void Update () {
		// Every star is hidden each frame, so a star shows only during the lit half of the blink.
		foreach(Image star in stars) {
			star.gameObject.SetActive(false);
		}

		double timeElapsed = BPModel.currentTime - lastBlink;
		if (timeElapsed > blinkWaitTime) {
			lastBlink = BPModel.currentTime;
			blink = !blink;
		}
		if (blink) {
			// stars must hold four entries, in the order managers, upgrades, activities,
			// endorsements.
			if (BPModel.availableManagers > 0) {
				stars[0].gameObject.SetActive(true);
			}
			if (BPModel.availableUpgrades > 0) {
				stars[1].gameObject.SetActive(true);
			}
			if (BPModel.availableActivities > 0) {
				stars[2].gameObject.SetActive(true);
			}
            if (BPModel.availableEndorsements > 0) {
                stars[3].gameObject.SetActive(true);
            }
		}
	}
}
