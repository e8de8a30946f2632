/*
 * Card for one upgrade. Start fills name, description, formatted price and the business icon once,
 * and wires the buy button to BPGame.instance.BuyUpgrade. Update enables buying each frame when
 * canBuy is set and replaces the button object with a ribbon once the upgrade is owned.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.UI;

public class UpgradeView : MonoBehaviour {

	public UpgradeModel model;

	public Text nameTb;
	public Text priceTb;
	public Text descriptionTb;

	public Button buyBtn;
	public Image icon;
	public GameObject hireBtnObject;
	public GameObject ribbon;

	public static Color enabledTextColor = new Color(210f / 255f, 59f / 255f, 59f / 255f);
	public static Color disabledTextColor = new Color(73f / 255f, 71f / 255f, 81f / 255f);

	// Use this for initialization
	void Start () {
		if (model != null) {
			nameTb.text = model.name;
			descriptionTb.text = model.description;
			// The price setting is parsed with invariant culture, so a dot is always the decimal
			// separator.
			Dictionary<string, string> moneyFormat = Utils.FormatMoney(double.Parse(model.settings["price"], CultureInfo.InvariantCulture));
			priceTb.text = "$" + moneyFormat ["quantity"] + " " + moneyFormat ["text"];
			// The icon is chosen by the 1-based business id, so an upgrade shows its business's
			// icon.
			icon.sprite = BPGame.instance.iconSprites[model.businessId - 1];
			icon.SetNativeSize();
			icon.transform.localScale = new Vector3 (1f, 1f, 1f) ;
			icon.transform.localPosition = new Vector3(140f - 1f * icon.sprite.rect.width / 2f, -110f + 1f * icon.sprite.rect.height / 2f, 0f);
		}
		buyBtn.onClick.AddListener(() => {
			BPGame.instance.BuyUpgrade(this);
		});
	}

	// Update is called once per frame
	void Update () {
		if (model == null) {
			return;
		}
		buyBtn.interactable = model.canBuy;
		hireBtnObject.SetActive (!model.haveIt);
		ribbon.SetActive(model.haveIt);
    }

	public void SetModel(UpgradeModel m) {
		model = m;
	}
}
