/*
 * Shows one business row by reading its BusinessModel every frame and rewriting the texts,
 * progress bars and button states to match. Start fills the name, base price and icons, and wires
 * both buy buttons to BPGame.BuyBusiness and the box to StartWork. SetLayout switches between the
 * owned layout (bar, work box and small buy button) and the unowned one (only a big buy button),
 * dimming buttons the player cannot afford. When work cycles faster than emitSpeed, the bar is
 * held full and particles stream from it instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public class BusinessView : MonoBehaviour
{
	public BusinessModel model;

	public Text earningsTb;
	public Text nameTb;
	public Text priceTb;
	public Text moneyTb;
	public Text moneyTextTb;
	public Text quantityTb;
	public Text multiTb;
	public Text timeTb;

	public GameObject bar;
	public Image barFront;
	public Image boxBarFront;
	public Image boxBg;
	public GameObject box;
	public GameObject buyButton;
	public GameObject effectHolder;
	public Image buyButtonBackground;
	public Button buyButtonBtn;
	public GameObject bigBuyButton;
	public Image bigBuyButtonBackground;
	public Button bigBuyButtonBtn;

	public Button boxBtn;

	/// <summary>
	/// Serves both as the fill-speed threshold for the streaming bar and as the minimum
	/// BPModel.currentTime gap between particles.
	/// </summary>
	private static double emitSpeed = 250;

	private Dictionary<string, string> moneyData;
	public Color color;
	
	public Image icon1;
	public Image icon2;
	
	public GameObject icon;
	
	private double lastEmit;
	
	public static Color enabledTextColor = new Color(210f/255, 59f/255, 59f/255);
	public static Color disabledTextColor = new Color( 73f/255, 71f/255, 81f/255);
	
	private void Start()
	{
		if(model != null)
		{
			nameTb.text = model.name;
			// The price setting is a string parsed with the invariant culture, so "1.5" reads the
			// same under every device locale.
			moneyData = Utils.FormatMoney(double.Parse(model.settings["basePrice"], CultureInfo.InvariantCulture));
			priceTb.text = "$" + moneyData["quantity"] + " " + moneyData["text"];

			icon1.sprite = BPGame.instance.iconSprites[model.id-1];
			icon1.SetNativeSize();
			
			icon1.transform.localScale = new Vector3(1, 1, 1);
			
			// Places the icon by its size, so a 100 by 80 sprite goes to (62, -52).
			icon1.transform.localPosition = new Vector3(112 - 1f * icon1.sprite.rect.width/2, -92 + 1f*icon1.sprite.rect.height/2, 0);
		
		
			icon2.sprite = BPGame.instance.iconSprites[model.id-1];
			icon2.SetNativeSize();
			icon2.transform.localScale = new Vector3(1, 1, 1);
			
			icon2.transform.localPosition = new Vector3(112 - 1f * icon1.sprite.rect.width/2, -92 + 1f*icon1.sprite.rect.height/2, 0);
			

			
		}
			
		
		boxBtn = box.GetComponent<Button>();
		bigBuyButton.GetComponent<Button>().onClick.AddListener(()=>{ BPGame.instance.BuyBusiness(this);});
			
		buyButton.GetComponent<Button>().onClick.AddListener(()=>{ BPGame.instance.BuyBusiness(this);});
	
		boxBtn.onClick.AddListener(()=>{ StartWork();});
      	
      	buyButtonBackground = buyButton.GetComponent<Image>();
    	buyButtonBtn = buyButton.GetComponent<Button>();
    	
    	bigBuyButtonBackground = bigBuyButton.GetComponent<Image>();
    	bigBuyButtonBtn = bigBuyButton.GetComponent<Button>();
      	
      	// Keeps the button's own colour as the base whose alpha SetLayout changes.
      	color = buyButtonBackground.color;
      	
	}
	
	void StartWork()
	{
		BPGame.instance.StartWork(model.id);
		
		iTween.PunchScale(icon, new Vector3 (1, 1, 0), 0.8f);
	}


	private void Update()
	{
		if(model == null)
			return;
		
		quantityTb.text = model.quantity.ToString();
		
		multiTb.text = "x" + model.buyQuantity.ToString();
		
		moneyData = Utils.FormatMoney(model.earning);
		
		string boost = BPModel.adBoost == 2 ? "2x " : string.Empty;
		
		earningsTb.text = boost+"$" + moneyData["quantity"] + " " + moneyData["text"];
		
		moneyData = Utils.FormatMoney(model.price);
		
		moneyTb.text = "$"+moneyData["quantity"];
		moneyTextTb.text = moneyData["text"];
		
		barFront.fillAmount = model.workProgress;
		boxBarFront.fillAmount = model.levelProgress;
		
		if(model.fillSpeed < emitSpeed && model.isWorking)
		{
			barFront.fillAmount = 1;
			
			// Emits at most once per 250 time units: with lastEmit 800, time 1000 waits and time
			// 1050 emits.
			if(BPModel.currentTime - lastEmit >= emitSpeed)
			{
				lastEmit = BPModel.currentTime;
				
				EmitParticle();
			}
			
		}
		
		if(model.quantity > 0)
		{
			if(model.fillSpeed >= 2000)
			{
				// Rounds the remaining ms up to whole seconds, so 61500 gives 62 and shows
				// 00:01:02.
				timeTb.text = TimeSpan.FromSeconds(Math.Ceiling(model.timeLeft/1000)).ToString();
			}else
			{
				// Cycles faster than the 2000 threshold show zero time.
				timeTb.text = "00:00:00";
			}
			
		}
		
		SetLayout();
	}
	
	private void EmitParticle()
	{
		float xVel = 3;
		float yVel = 0;
		
		Hashtable settings = new Hashtable();
		settings.Add("position", barFront.gameObject.transform.position);
		settings.Add("sprite", BPGame.instance.particleSprites[0]);
		settings.Add("scale", 0.45f);
		// The particle moves right with no gravity and spins by -4 per frame unit.
		settings.Add("velocity", new Vector2(xVel, yVel));
		settings.Add("gravity", 0.0f);
		settings.Add("rotation", new Vector3(0, 0, -4));
		
		BPEffects.EmitParticle(settings, effectHolder);
		
	}
	
	public void SetModel(BusinessModel m)
	{
		model = m;
	}
	
	
	private void SetLayout()
	{
		if(model == null)
			return;
		
		if(model.quantity > 0)
		{
			bar.SetActive(true);
			box.SetActive(true);
			buyButton.SetActive(true);			
			// The player can click the buy button only when they can afford the price.
			buyButtonBtn.interactable = BPModel.money >= model.price;
			
			color.a = buyButtonBtn.enabled ? 1f : 0.3f;
			
			buyButtonBackground.color = color;
			
			bigBuyButton.SetActive(false);
			
			boxBtn.enabled = !model.isWorking;
			boxBg.sprite = model.isWorking ? BusinessScreen.instance.boxBackgrounds[0] : BusinessScreen.instance.boxBackgrounds[1];
		}else
		{
			bar.SetActive(false);
			box.SetActive(false);
			buyButton.SetActive(false);
			// Unowned rows show no time.
			timeTb.text = string.Empty;
			
			bigBuyButton.SetActive(true);
			
			bigBuyButtonBtn.enabled = BPModel.money >= model.price;
			
			color.a = bigBuyButtonBtn.enabled ? 1f : 0.3f;
			
			bigBuyButtonBackground.color = color;
			
			icon1.color = color;
			
			// The name turns red when the first purchase is affordable and grey when it is not.
			nameTb.color = bigBuyButtonBtn.enabled ? enabledTextColor : disabledTextColor;
		}
	}
}
