/*
 * Lists a manager card for each business in the current state. ShowStateManagers destroys the
 * previous cards and instantiates a ManagerView per entry of BPModel.stateBusinesses. Each card
 * gets the manager whose 1-based index is that business's id, and the view then scrolls back to
 * the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManagerScreen : MonoBehaviour {

	GameObject[] managers;

	public GameObject managerPrefab;

	public GameObject grid;
	public ScrollRect scrollRect;

	public static ManagerScreen instance;
	// Use this for initialization
	void Start () {
		instance = this;
	}

	public void Init() {
		ShowStateManagers ();
	}

	public void ShowStateManagers() {
		if (managers == null) {
			// Sized once from BPModel.managers.Count and reused by later calls, so stateBusinesses
			// must not hold more entries than that.
			managers = new GameObject[BPModel.managers.Count];
		}
		for (int i = 0; i < managers.Length; i++) {
			try {
				Destroy (managers [i]);
			} catch (System.Exception) {
				
			}
		}
		for (int i = 0; i < BPModel.stateBusinesses.Count; i++) {
			int id = ((BusinessModel)BPModel.stateBusinesses [i]).id;
			managers [i] = (GameObject)Instantiate (managerPrefab);
			managers [i].transform.SetParent (grid.transform);
			managers [i].transform.localScale = Vector3.one;
			managers [i].GetComponent<ManagerView> ().SetModel ((ManagerModel)BPModel.managers[id - 1]);
		}
		// (1, 1) is the top of a vertical scroll view.
		scrollRect.normalizedPosition = new Vector2(1, 1);
	}

	/// <summary>
	/// Needs at least one card, since the arrow is parented to managers[0] and mirrored by the -1 x
	/// scale; the state argument is not read.
	/// </summary>
	public void ShowTutorial(int state, GameObject box, GameObject arrow) {
		box.transform.parent = this.gameObject.transform;
		box.transform.localPosition = new Vector3(0f, -800f, 0f);

		arrow.transform.parent = managers[0].transform;
		arrow.transform.localPosition = new Vector3(0f, 0f, 0f);
		arrow.transform.localScale = new Vector3(-1f, 1f, 1f);

		Utils.ShowWindowEffect(box, 1f);
	}
}
