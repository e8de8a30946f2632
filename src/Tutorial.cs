/*
 * Drives the guided tutorial as a global state machine: state is -1 while inactive, and
 * ShowStartTutorial starts it at 0. TutorialEvent reacts to game events, and the static Update
 * polls the model for newly affordable items. Each step can advance the state, change the message
 * and ask a screen to place the shared box and arrow. The usual path is: first tap 0 to 1, work
 * starting 1 to 2, work done 2 to 3, buy 3 to 4, the business at index 5 affordable 4 to 5, buying
 * it 5 to 6. The static flags make each screen tutorial show at most once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class Tutorial : MonoBehaviour
{

	public static Tutorial instance;
	static public int state = -1;

	public GameObject box;
	public GameObject arrow;	
	
	public static bool managerTutorial;
	public static bool managerOnBusinessTutorial;
	
	public static bool upgradeTutorial;
	
	public static bool endorsementTutorial;
	
	public static bool politicsTutorial;
	
	public GameObject inArrow;
	
	
	public Text bodyTb;
	
	void Start()
	{
		instance = this;
		// Starts the endless bob of the inner arrow.
		MoveArrow();
	}
	
	public void ShowStartTutorial()
	{
		state = 0;
		
		bodyTb.text = "Hello Son,\nI come from the future to make you the next president! Tap on the buisness icon to earn some money!";
		
		BusinessScreen.instance.ShowTutorialBox(state, box);
		BusinessScreen.instance.ShowTutorialArrow(state, arrow);
		
	}
	
	static public void Update()
	{
		if(state == -1)
			return;
			
		// Any of states 1 to 4 jumps to 5 as soon as the business at index 5 becomes affordable.
		if(state > 0 && state < 5 && ((BusinessModel)BPModel.businesses[5]).canBuy)
		{
			// new biusines available, advance to state 5
			state = 5;
			
			instance.bodyTb.text = "Great! Let's expand our empire by investing in the next business! Buy this Soda venue!";
			
			BusinessScreen.instance.ShowTutorialArrow(state, instance.arrow);
		}
		
		// Fires at most once, since the flag set below blocks later passes, and not after the
		// managers screen tutorial has run.
		if(state > 0 && !managerOnBusinessTutorial && !managerTutorial && ((ManagerModel)BPModel.managers[1]).canBuy)
		{
			// new buyable manager available, show manager on business tutorial
			state = 6;
			managerOnBusinessTutorial = true;
			
			instance.bodyTb.text = "Tired of tapping? Hire a manager for your business! Tap on the MENU button and go to Managers!";
			
			BusinessScreen.instance.ShowTutorialBox(state, instance.box);
		}
		
	}
	
	public static void TutorialEvent(string e, object value = null)
	{
		if(state == -1)
			return;
		
		switch (e)
		{
			case "StartActivity":
			case "HireManager":
			case "HireEndorsement":
			case "BuyUpgrade":
				// Any of these actions hides the box and arrow without changing the state.
				instance.HideArrow();
				instance.HideBox();
				break;
			
			case "startBusinessWork":
				// when the user starts the activity
				if(state == 0)
				{
					// we record that the user started
					state++;
					instance.bodyTb.text = "That's right! Keep tapping and you will be rich in no time!";
				}else if(state == 1)
				{
					// advance tutorial to state 2, when the work is starting
					state++;
				}
				break;
			
			case "completeBusinessWork":
				
				// when the user has finished the box
				if(state == 2)
				{
					// state 3 of the tutorial, show business buy tutorial
					state++;
					instance.bodyTb.text = "Nicely done! Now tap on the big blue button to buy more of this business!";
					
					BusinessScreen.instance.ShowTutorialArrow(state, instance.arrow);
				}
				
				// Only advances when state 6 was reached without the manager-on-business flag
				// being set.
				if(state == 6 && !managerOnBusinessTutorial)
				{
					// advance tutorial to state 7 when manager tutorial is closed
					state++;
					instance.HideBox();
				}
				
				break;
			
			
			case "BuyBusiness":
			
				if(state == 3)
				{
					// the ubsiness has been purchased in state 3
					state++;
					
					instance.bodyTb.text = "Woah! You doubled the profit! Keep tapping on the icon!";					
					BusinessScreen.instance.ShowTutorialArrow(state, instance.arrow);
					
				}else if(state == 5)
				{
					state++;
					
					instance.bodyTb.text = "Now you got it! Keep making money, I'll be around when you need help!";
					
					instance.HideArrow();
				}
				
				
				break;
			
			case "OpenScreen":
				// The value must be a string; the manager tutorial also advances the state, while
				// the other screens receive the current state unchanged.
				if((string)value == "managers" && !managerTutorial && ((ManagerModel)BPModel.managers[1]).canBuy)
				{
					state++;
					managerTutorial = true;
					instance.bodyTb.text = "Managers run your businesses so you can focus on finer things in life! Let's hire this guy!";
					
					ManagerScreen.instance.ShowTutorial(state, instance.box, instance.arrow);
				}
				
				if((string)value == "upgrades" && !upgradeTutorial && ((UpgradeModel)BPModel.upgrades[1]).canBuy)
				{
					upgradeTutorial = true;
					instance.bodyTb.text = "Upgrades speed up your business progress! Fast track to success requires some investments!";
					
					UpgradeScreen.instance.ShowTutorial(state, instance.box, instance.arrow);
				}
				
				if((string)value == "endorsements" && !endorsementTutorial && ((EndorsementModel)BPModel.endorsements[0]).canBuy)
				{
					endorsementTutorial = true;
					instance.bodyTb.text = "Supporters boost your political activities! Once convinced, they stick with you forever, even when you change states!";
					
					EndorsementsScreen.instance.ShowTutorial(state, instance.box, instance.arrow);
				}
				
				if((string)value == "localPolitics" && !politicsTutorial && ((ActivityModel)BPModel.activities[0]).canBuy)
				{
					politicsTutorial = true;
					instance.bodyTb.text = "Do political activities to earn voter support! Win all voter groups in every state and you will be president!";
					
					LocalPoliticsScreen.instance.ShowTutorial(instance.box, instance.arrow);
				}
				
				break;
			
		}
		
	}

	public void HideArrow()
	{
		// Detaching moves the arrow out of the screen hierarchy it was placed in.
		arrow.transform.parent = null;
	}
	
	public void HideBox()
	{
		box.transform.parent = null;
	}
	
	public void MoveArrow()
	{
		// Slides the inner arrow to local x -70 in 0.6 s; on completion, MoveArrowBack returns it
		// to 0 and calls this again, so the loop never ends.
		Hashtable hash = new Hashtable();
		hash.Add("x", -70f);
		hash.Add("time", 0.6f);
		hash.Add("isLocal", true);
		hash.Add("name", "arrow");
		hash.Add("easeType", iTween.EaseType.easeOutCubic);
		hash.Add("oncomplete", "MoveArrowBack");
		hash.Add("oncompletetarget", this.gameObject);
		
		iTween.MoveTo(inArrow, hash);
	}
	
	public void MoveArrowBack()
	{
		Hashtable hash = new Hashtable();
		hash.Add("x", 0f);
		hash.Add("time", 0.6f);
		hash.Add("name", "arrow");
		hash.Add("isLocal", true);
		hash.Add("easeType", iTween.EaseType.easeOutCubic);
		hash.Add("oncomplete", "MoveArrow");
		hash.Add("oncompletetarget", this.gameObject);
		
		iTween.MoveTo(inArrow, hash);
	}
}
