/*
 * Models one business line: the player buys units of it, and it runs in timed cycles that pay out
 * earnings. Update runs each frame, advances the cycle against BPModel.currentTime, pays through
 * BPModel.JobDone on completion, and restarts the cycle automatically once a run manager is
 * applied. Buy adds units, then recomputes the level from BPModel level data, the price of the
 * next batch, and the cycle length and earnings, which both depend on level. ProgressOnReturn
 * settles cycles that finished while the game was closed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class BusinessModel : IComparable {

    public int id;
    public int quantity;
    public int buyQuantity;
    public string name;
    
    // Work/Timer
	public bool isWorking;
	public double workStartTime;
	public double timeLeft;
	public float workProgress;

    // Money
    public double price;
    public float basePrice;
    /// <summary>
    /// Per-unit price growth factor, 1 plus percent/100: a setting of 7 gives 1.07.
    /// </summary>
    public float priceProgress;
    public double earning;
    /// <summary>
    /// Cycle length in milliseconds: 1000 times the base seconds divided by BPModel.speed, then
    /// halved once per level.
    /// </summary>
    public float fillSpeed;
    /// <summary>
    /// Both lists are indexed by the level from BPModel.GetBusinessLevel, so they need an entry for
    /// every level a unit count can reach.
    /// </summary>
    public string[] earningMultipliers;
    public string[] priceMultipliers;

    // Managers & Upgrades
    public float earningsMulti = 1;
    public float priceMulti = 1;
    public bool hasRunningManager;
    /// <summary>
    /// Product of all applied "profit" upgrades; only Deactivate resets it to 1.
    /// </summary>
    public float upgradeEarningsMultiplier = 1;
    public bool active;

    // Control
    public bool canBuy;

    public Dictionary<string, string> settings;

    // Level
    public int level;
    public float levelProgress;
	
    ///////////////////////////////////
    // Constructor
    ///////////////////////////////////
    public BusinessModel(Dictionary<string, string> data) {
		settings = data;
        id = int.Parse(settings["id"]);
        basePrice = float.Parse(settings["basePrice"], CultureInfo.InvariantCulture);
        earning = float.Parse(settings["baseEarnings"], CultureInfo.InvariantCulture);
        priceProgress = 1 + (int.Parse(settings["priceProgress"]) / 100.0f);
        fillSpeed = (1000 * int.Parse(settings["baseFillSpeed"])) / BPModel.speed;
        name = settings["name"];
        string[] a = {","};
        earningMultipliers = settings["earningSectors"].Split(a, StringSplitOptions.None);
        priceMultipliers = settings["priceSectors"].Split(a, StringSplitOptions.None);
        
        quantity = 0;
        // Optional starting units; without the key a business starts with none.
        if (settings.ContainsKey("startQuantity")) {
            quantity = int.Parse(settings["startQuantity"]);
        }
        
        UpdateParameters();
    }

    ///////////////////////////////////
    // Deactivates a business
    ///////////////////////////////////
    public void Deactivate() {
        // Besides clearing units, progress and manager, this also drops upgrade multipliers, which
        // Activate leaves untouched.
        active = false;
        hasRunningManager = false;
        timeLeft = 0;
        quantity = 0;
        isWorking = false;
        upgradeEarningsMultiplier = 1;
    }

    ///////////////////////////////////
    // Activates a business
    ///////////////////////////////////
    public void Activate() {
        active = true;
        hasRunningManager = false;
        timeLeft = 0;
        quantity = 0;
        isWorking = false;
    }

	///////////////////////////////////
    // Need this method to set load state on init vs constructor
    ///////////////////////////////////
	public void LoadState (int q, bool isActive, bool working, double time) {
        quantity = q;
        active = isActive;
		isWorking = working;
		workStartTime = time;

        // Level is derived from the loaded quantity so that level-up checks compare against the
        // restored level.
        UpdateLevel();
	}

    ///////////////////////////////////
    // Process data
    ///////////////////////////////////
    public void Update () {
        // A paused game or an inactive business freezes everything: progress, affordability and
        // price all keep their last values.
        if (BPGame.instance.paused || !active) {
            return;
        }

		if (isWorking) {
			// update work progress
			double timeElapsed = BPModel.currentTime - workStartTime;
			workProgress = (float)(timeElapsed / fillSpeed);
			timeLeft = fillSpeed - timeElapsed;
			if (workProgress >= 1) {
				JobDone();
			}
		}
		else {
			timeLeft = 0;
			workProgress = 0;
		}

        // canBuy uses the price from the previous call, because UpdatePriceAndQuantity runs after
        // this line.
        canBuy = price <= BPModel.money;
        UpdatePriceAndQuantity();
	}
	
    ///////////////////////////////////
    // Updates the quantity to buy and its price
    ///////////////////////////////////
    private void UpdatePriceAndQuantity() {
		// buyQuantity starts from the selected multiplier, but the first unit of an empty business
		// is always bought singly.
		int multiplier = BPModel.multipliers[BPModel.currentMultiplier];
        buyQuantity = multiplier;
        if (quantity == 0) {
            buyQuantity = 1;
        }
        price = 0;
        // Sums each unit's cost from the current count onward, with the exponent scaled by the
        // multiplier for that unit's level. With quantity 10, buyQuantity 2, basePrice 4, factor
        // 1.07 and multiplier 1, the price is 4×1.07^10 + 4×1.07^11.
        for (int i = quantity; i <= quantity + buyQuantity - 1; i ++) {
			priceMulti = float.Parse(priceMultipliers[BPModel.GetBusinessLevel(i)], CultureInfo.InvariantCulture);
			price += basePrice * Math.Pow(priceProgress, i * priceMulti);

            // For batches over 100 the loop stops at the first unaffordable unit. buyQuantity
            // becomes the count of affordable units and that unit's cost is taken back out. If no
            // unit is affordable, buyQuantity is 1 and the price is the first unit's cost.
            if (buyQuantity > 100 && price > BPModel.money) {
                buyQuantity = i - quantity;
                // nothing to buy, set it to 1
                if (buyQuantity == 0) {
                    buyQuantity = 1;
                }
                else {
                    price -= basePrice * Math.Pow(priceProgress, i * priceMulti);
                }
                break;
            }
        }
	}

    ///////////////////////////////////
    // Called when work is done
    ///////////////////////////////////
    private void JobDone () {
		isWorking = false;
		workProgress = 0;
		timeLeft = 0;
		// Pays the earning value current at completion time.
		BPModel.JobDone(earning);
		// A run manager chains straight into the next cycle, timed from currentTime rather than
		// from the moment the cycle actually ended.
		if (hasRunningManager) {
			StartWork ();
		}
	}

    ///////////////////////////////////
    // Starts working
    ///////////////////////////////////
    public void StartWork () {
		if (isWorking) {
			return;
		}
		isWorking = true;
        workStartTime = BPModel.currentTime;
    }

    ///////////////////////////////////
    // Buy
    ///////////////////////////////////
    public bool Buy() {
        // Money is not touched here. UpdateLevel must run before UpdateParameters, because the
        // cycle length reads the new level; the price is then recomputed for the next batch.
        quantity += buyQuantity;
        bool levelUp = UpdateLevel();
        UpdatePriceAndQuantity();
        UpdateParameters();
        return levelUp;
    }

    ///////////////////////////////////
    // Update level
    ///////////////////////////////////
    public bool UpdateLevel() {
        // The returned dictionary supplies "level" and "progress" for the current unit count;
        // returns true only when the level rose.
        var newLevel = BPModel.GetBusinessLevelData(quantity);
        // update level progress
        levelProgress = newLevel["progress"];
        bool levelUp = newLevel["level"] > level;
        level = (int)newLevel["level"];
        return levelUp;
    }

    ///////////////////////////////////
    // Applies a manager
    ///////////////////////////////////
    public void ApplyManager(ManagerModel manager) {
        // Only the "run" action has an effect; any other action string is ignored.
        switch (manager.action) {
            case "run":
                hasRunningManager = true;
                if (!isWorking) {
                    StartWork();
                }
                break;
        }
    }

    ///////////////////////////////////
    // Applies an upgrade
    ///////////////////////////////////
    public void ApplyUpgrade(UpgradeModel upgrade) {
        switch (upgrade.action) {
            case "profit":
                upgradeEarningsMultiplier *= upgrade.value;
                break;
        }
        // Recomputed even for unhandled actions, so earnings always reflect the current
        // multiplier.
        UpdateParameters();
    }

	///////////////////////////////////
    // Updates fill speed and earnings
    ///////////////////////////////////
    public void UpdateParameters() {
		fillSpeed = (1000 * int.Parse(settings["baseFillSpeed"])) / BPModel.speed;
        // A 6-second base at speed 1 gives 6000 ms; level 2 cuts it to 1500 ms.
        fillSpeed /= (float)Math.Pow(2, level);
		earning = 0;
        // Each unit i earns base earnings times the multiplier of the level reached at i units;
        // the local level hides the field. Three units at multiplier 1 with base earnings 2 make
        // 6, and one "profit" upgrade of 3 raises that to 18.
        for (int i = 1; i <= quantity; i ++) {
			int level = BPModel.GetBusinessLevel(i);
			earningsMulti =  float.Parse(earningMultipliers[level], CultureInfo.InvariantCulture);
			earning += earningsMulti * double.Parse(settings["baseEarnings"], CultureInfo.InvariantCulture);
		}
        
        earning *= upgradeEarningsMultiplier;
    }

    ///////////////////////////////////
    // Tells what you have earned before quiting
    ///////////////////////////////////
    public double ProgressOnReturn() {
        // Counts whole cycles finished since workStartTime. The sum is returned to the caller
        // rather than paid through BPModel.JobDone.
        double totalEarnings = 0;
        if (isWorking) {
            double timeElapsed = BPModel.currentTime - workStartTime;
            double partialResult = timeElapsed / fillSpeed;
            int possibleEarnings = (int)partialResult;
            // Without a manager only the cycle in progress can finish, so at most one payout
            // counts.
            if (!hasRunningManager && possibleEarnings > 1) {
                possibleEarnings = 1;
            }
            
            totalEarnings = possibleEarnings * earning;

            if (hasRunningManager) {
                if (possibleEarnings > 0) {
                    float remainder = (float)(partialResult - possibleEarnings);
                    // With a manager, workStartTime is moved back by the unfinished fraction:
                    // fillSpeed 1000 and 3500 ms elapsed pay 3 cycles and set workStartTime to now
                    // minus 500.
                    workStartTime = BPModel.currentTime - (remainder * fillSpeed);
                }
            }
            else if (!hasRunningManager && possibleEarnings > 0) {
                // A finished unmanaged run stops; if no cycle has finished, the run keeps going
                // unchanged.
                isWorking = false;
                workProgress = 0;
            }
        }
        return totalEarnings;
    }

    ///////////////////////////////////
    // Sorting. Returns 0 when equal
	// Returns -1 when lhs < rhs
	// And returns 1 when lhs > rhs.
    ///////////////////////////////////
    public int Compare(object obj1, object obj2) {
		// Orders by basePrice, lowest first; both arguments must be BusinessModel or the casts
		// throw.
		BusinessModel lhs = (BusinessModel)obj1;
		BusinessModel rhs = (BusinessModel)obj2;
		if (lhs.basePrice < rhs.basePrice) {
			return -1;
		}
		else if (lhs.basePrice > rhs.basePrice) {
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
