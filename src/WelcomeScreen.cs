/*
 * Fills the return-from-absence window with the time away, the money earned meanwhile and the
 * current state's name, scaling the content to the detected screen size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class WelcomeScreen : MonoBehaviour
{
	public Text youTb;
	public Text moneyTb;
	public Text stateTb;
	
	public GameObject content;

	public static WelcomeScreen instance;
	
	private void Start()
	{
		instance = this;
	}

	public void SetData()
	{
		// passedTime is in ms, so 3723400 rounds to 3723 s and prints 01:02:03.
		TimeSpan t = TimeSpan.FromSeconds(Math.Round(BPModel.passedTime/1000d, 0));
		
		youTb.text = "You were on holiday for\n"+t.ToString()+"\n\nYou earned";
		
		Dictionary<string, string> mon = Utils.FormatMoney(BPModel.awayEarnings);
		moneyTb.text = "$"+mon["quantity"] + " " + mon["text"];
		// currentState counts from 1.
		stateTb.text = "in "+((StateModel)BPModel.states[BPModel.currentState-1]).name+"\nwhile you were gone\n\nNow go get those voters!";

		// set the dimensions of the box based on detected screen size
		if(BPGame.instance.screenScale != 1)
		{
			content.transform.localScale = new Vector3(BPGame.instance.screenScale, BPGame.instance.screenScale, 1f);
		}
		
	}
}
