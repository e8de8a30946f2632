/*
 * Models one timed, buyable activity built from a settings row of strings. The constructor parses
 * the row, LoadState restores saved progress, and StartWork begins a run that Update advances each
 * frame against BPModel.currentTime. When progress reaches 1, the run ends and
 * BPModel.ActivityComplete is told. Every start raises quantity, and UpdateParameters then
 * recomputes duration and price from the settings and global BPModel factors, so each purchase
 * costs more than the last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ActivityModel : IComparable {

    public int id;
    public int iconId;

    public int stateId;
    public string name;
    public float effect;
    public float price;

    // Work/Timer
	public bool isWorking;
	public double workStartTime;
	public double timeLeft;
	public int quantity;
	public float workProgress;
    public float totalTime;
    /// <summary>
    /// Growth factor per purchase: price is the base price times 1.25 to the power of quantity, so
    /// a base of 100 costs 100, then 125, then 156.25.
    /// </summary>
    public static double priceEscalation = 1.25f;

    public bool canBuy;
    public Dictionary<string, string> settings;

    ///////////////////////////////////
    // Constructor
    ///////////////////////////////////
    public ActivityModel(Dictionary<string, string> data) {
		settings = data;
		id = int.Parse(settings["id"]);
		iconId = int.Parse(settings["iconId"]);
		effect = int.Parse(settings["effect"]);
		stateId = int.Parse(settings["state"]);
        price = float.Parse(settings["price"], CultureInfo.InvariantCulture);
        // The "time" setting is in hours, and 3,600,000 turns it into milliseconds, so 0.5 becomes
        // 1,800,000; UpdateParameters below replaces this with the scaled value.
        totalTime = float.Parse(settings["time"], CultureInfo.InvariantCulture) * 3600000;
        name = settings["name"];
        UpdateParameters();
    }

    ///////////////////////////////////
    // Need this method to set load state on init vs constructor
    ///////////////////////////////////
    public void LoadState(bool working, double time, int loadedQuantity) {
		// Restores saved run state and recomputes price and duration for the loaded quantity;
		// timeLeft and workProgress are left for the next Update to derive.
		isWorking = working;
		workStartTime = time;
        quantity = loadedQuantity;
        UpdateParameters();
    }

    ///////////////////////////////////
    // Reset state to off
    ///////////////////////////////////
    public void Restart() {
        isWorking = false;
        workProgress = 0;
        timeLeft = 0;
        quantity = 0;
    }

    ///////////////////////////////////
    // Process data during game play
    ///////////////////////////////////
    public int Update () {
		// Returns -1000 while a run is in progress, including the frame that completes it;
		// otherwise it returns 1 if the current price is affordable and 0 if not. canBuy is only
		// refreshed when not working.
		if (isWorking) {
			// update work progress
			double timeElapsed = BPModel.currentTime - workStartTime;
			// Fraction of the run done: 900,000 ms elapsed of 1,800,000 gives 0.5. It can pass 1
			// when frames arrive late.
			workProgress = (float)(timeElapsed / totalTime);
			timeLeft = totalTime - timeElapsed;
			if (workProgress >= 1) {
				JobDone();
			}
			return -1000;
		}
		else {
			timeLeft = 0;
		}
		
		canBuy = price <= BPModel.money;
		return canBuy ? 1 : 0;
	}

    ///////////////////////////////////
    // Called when the activity is done
    ///////////////////////////////////
    private void JobDone () {
		isWorking = false;
		workProgress = 0;
		timeLeft = 0;
		BPModel.ActivityComplete(this);
	}
	
    ///////////////////////////////////
    // Start working
    ///////////////////////////////////
    public void StartWork () {
		// Ignoring a start while running keeps the original start time and stops quantity from
		// being counted twice.
		if (isWorking) {
			return;
		}
		isWorking = true;
        workStartTime = BPModel.currentTime;
        // Quantity is raised before UpdateParameters, so the price shown next already includes
        // this purchase.
        quantity ++;
		UpdateParameters();
	}
	
	///////////////////////////////////
    // Updates total time and price
    ///////////////////////////////////
    public void UpdateParameters() {
		// Duration is the hour-based time in milliseconds, multiplied by BPModel.stateSpeed and
		// BPModel.activityTimeProgress and divided by BPModel.speed; both values are reparsed from
		// settings on every call.
		totalTime = BPModel.stateSpeed * (float)BPModel.activityTimeProgress * (float.Parse(settings["time"], CultureInfo.InvariantCulture) * 3600000) / BPModel.speed;
        // Price calc
        price = float.Parse(settings["price"], CultureInfo.InvariantCulture) * (float)Math.Pow(priceEscalation, quantity);
    }

    ///////////////////////////////////
    // Sorting. Returns 0 when equal
	// Returns -1 when lhs < rhs
	// And returns 1 when lhs > rhs.
    ///////////////////////////////////
    public int Compare(object obj1, object obj2) {
		// Orders by price, lowest first; both arguments must be ActivityModel or the casts throw.
		ActivityModel lhs = (ActivityModel)obj1;
		ActivityModel rhs = (ActivityModel)obj2;
		if (lhs.price < rhs.price) {
			return -1;
		}
		else if (lhs.price > rhs.price) {
			return 1;
		}
		else {
			return 0;
		}
	}

	///////////////////////////////////
    // IComparable
    ///////////////////////////////////
	public int CompareTo(object rhs) {
		return Compare(this, rhs);
	}
}
