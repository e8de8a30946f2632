/*
 * Lists an upgrade card for each business in the current state. ShowStateUpgrades destroys the
 * previous cards and instantiates an UpgradeView per entry of BPModel.stateBusinesses. Each card
 * gets the upgrade whose 1-based index is that business's id, and the view then scrolls back to
 * the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeScreen : MonoBehaviour {

	GameObject[] upgrades;

	public GameObject upgradePrefab;

	public GameObject grid;
	public ScrollRect scrollRect;

	public static UpgradeScreen instance;
	// Use this for initialization
	void Start () {
		instance = this;
	}

	public void Init() {
		ShowStateUpgrades ();
	}

	public void ShowStateUpgrades() {
		if (upgrades == null) {
			// Sized once from BPModel.upgrades.Count and reused by later calls, so stateBusinesses
			// must not hold more entries than that.
			upgrades = new GameObject[BPModel.upgrades.Count];
		}
		for (int i = 0; i < upgrades.Length; i++) {
			try {
				Destroy (upgrades [i]);
			} catch (System.Exception) {
				
			}
		}
		for (int i = 0; i < BPModel.stateBusinesses.Count; i++) {
			int id = ((BusinessModel)BPModel.stateBusinesses [i]).id;
			upgrades [i] = (GameObject)Instantiate (upgradePrefab);
			upgrades [i].transform.SetParent (grid.transform);
			upgrades [i].transform.localScale = Vector3.one;
			upgrades [i].GetComponent<UpgradeView> ().SetModel ((UpgradeModel)BPModel.upgrades[id - 1]);
		}
		// (1, 1) is the top of a vertical scroll view.
		scrollRect.normalizedPosition = new Vector2(1, 1);
	}

	/// <summary>
	/// Needs at least one card, since the arrow is parented to upgrades[0] and mirrored by the -1 x
	/// scale; the state argument is not read.
	/// </summary>
	public void ShowTutorial(int state, GameObject box, GameObject arrow) {
		box.transform.parent = this.gameObject.transform;
		box.transform.localPosition = new Vector3(0f, -800f, 0f);

		arrow.transform.parent = upgrades[0].transform;
		arrow.transform.localPosition = new Vector3(0f, 0f, 0f);
		arrow.transform.localScale = new Vector3(-1f, 1f, 1f);

		Utils.ShowWindowEffect(box, 1f);
	}
}
