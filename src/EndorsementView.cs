/*
 * Shows one endorsement card with its model's name, effect, price and avatar, and wires the hire
 * button to BPGame.HireEndorsement. Each frame, Update switches between a locked look and an
 * unlocked one. The locked look hides the name and hire button and shows the avatar as a dark
 * silhouette. In the unlocked look, the ribbon replaces the hire button once the endorsement is
 * owned.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class EndorsementView : MonoBehaviour
{
	
	public EndorsementModel model;
	public Text nameTb;
	public Text priceTb;
	public Button hireBtn;
	public GameObject hireBtnObject;
	public Text descriptionTb;
	public Text percentTb;
	public Text percentTb2;
	public Image avatar;
	public GameObject ribbon;
	
	
	/// <summary>
	/// Filled only in Start, so Update relies on the model being set before Start runs, as the
	/// screen does right after Instantiate.
	/// </summary>
	Dictionary<string, string> moneyData; 
	
	public static Color enabledTextColor = new Color(210f/255, 59f/255, 59f/255);
	public static Color disabledTextColor = new Color( 73f/255, 71f/255, 81f/255);


    void Start()
    {
    	if(model != null)
    	{
	      	nameTb.text = model.name;
	      	descriptionTb.text = model.description;
			percentTb.text = "+"+model.effect+"%";
			percentTb2.text = "+" + model.effect +"%";
	      	
	      	moneyData = Utils.FormatMoney(double.Parse(model.settings["price"], CultureInfo.InvariantCulture));
	      	priceTb.text = "$" + moneyData["quantity"] + " " + moneyData["text"];
	      	
	      	avatar.sprite = BPGame.instance.characterSprites[model.characterId-1];
	      	avatar.SetNativeSize();
			avatar.transform.localScale = new Vector3(1.2f, 1.2f, 1);			
			// Uses 1.2 times the sprite size, so a 100 by 100 avatar goes to (96, -82).
			avatar.transform.localPosition = new Vector3(156 - 1.2f * avatar.sprite.rect.width/2, -202 + 1.2f*avatar.sprite.rect.height, 0);
	      	
		}
		
		hireBtn.onClick.AddListener(()=>{ BPGame.instance.HireEndorsement(this);});
		
			
    }

    private void Update()
    {
    	if(model == null)
    		return;
    	
    	if(!model.unlocked && !model.haveIt)
    	{
    		hireBtnObject.SetActive(false);
    		ribbon.SetActive(false);
    		
    		nameTb.gameObject.SetActive(false);
    		descriptionTb.gameObject.SetActive(false);
    		// Moves the price up onto the hidden description's row.
    		priceTb.transform.localPosition = new Vector3(priceTb.transform.localPosition.x, descriptionTb.transform.localPosition.y, 0);
    		
    		// Adds the name of the state where the endorsement unlocks; stateId counts from 1.
    		priceTb.text = "$" + moneyData["quantity"] + " " + moneyData["text"]+", " + ((StateModel)BPModel.states[model.stateId - 1]).name;
    		
    		Color color  = Color.black;
    		// Black at 70% alpha turns the avatar into a silhouette.
    		color.a = 0.7f;
    		
    		avatar.color = color;
    	}else
    	{
    		hireBtnObject.SetActive(!model.haveIt);
    		
    		ribbon.SetActive(model.haveIt);
    		hireBtn.interactable = model.canBuy;
    		
    		nameTb.gameObject.SetActive(true);
    		descriptionTb.gameObject.SetActive(true);
    		 // Puts the price 56 units below the description.
    		 priceTb.transform.localPosition = new Vector3(priceTb.transform.localPosition.x, descriptionTb.transform.localPosition.y - 56, 0);
    		
    		priceTb.text = "$" + moneyData["quantity"] + " " + moneyData["text"];
    		
    		avatar.color = Color.white;
    	}
    }
    
    public void SetModel(EndorsementModel m)
    {
    	model = m;
    }
}
