/*
 * Card for one manager. Start fills name, description, formatted salary and the scaled avatar
 * once, and wires the hire button to BPGame.instance.HireManager. Update enables hiring each frame
 * when canBuy is set and swaps the button for a ribbon once the manager is owned.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

public class ManagerView : MonoBehaviour {

	public ManagerModel model;
	public Text nameTb;
	public Text salaryTb;
	public Text descriptionTb;

	public Button hireBtn;
	public GameObject hireBtnObject;
	public Image avatar;
	public GameObject ribbon;

	public static Color enabledTextColor = new Color(210f / 255f, 59f / 255f, 59f / 255f);
	public static Color disabledTextColor = new Color(73f / 255f, 71f / 255f, 81f / 255f);

	// Use this for initialization
	void Start () {
		if (model != null) {
			nameTb.text = model.name;
			descriptionTb.text = model.description;
			// The salary setting is a string parsed with invariant culture, so "1500.5" reads the
			// same in every locale.
			Dictionary<string, string> moneyFormat = Utils.FormatMoney(double.Parse(model.settings ["salary"], CultureInfo.InvariantCulture));
			salaryTb.text = "$" + moneyFormat ["quantity"] + " " + moneyFormat ["text"];
			avatar.sprite = BPGame.instance.characterSprites[model.characterId - 1];
			avatar.SetNativeSize();
			avatar.transform.localScale = new Vector3 (1.2f, 1.2f, 1f) ;
			// The offsets include the 1.2 scale, so a 100x100 sprite lands at (96, -86).
			avatar.transform.localPosition = new Vector3(156f - 1.2f * avatar.sprite.rect.width / 2f, -206f + 1.2f * avatar.sprite.rect.height, 0f);
		}
		hireBtn.onClick.AddListener(() => {
			BPGame.instance.HireManager(this);
		});
	}

	// Update is called once per frame
	void Update () {
		if (model == null) {
			return;
		}
		hireBtn.interactable = model.canBuy;
		hireBtn.gameObject.SetActive (!model.haveIt);
		ribbon.SetActive (model.haveIt);
	}

	public void SetModel(ManagerModel m) {
		model = m;
	}
}
