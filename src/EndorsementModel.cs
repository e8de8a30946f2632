/*
 * Models a one-time endorsement purchase parsed from a settings row. Update runs each frame: it
 * checks affordability against BPModel.money, unlocks the endorsement once BPModel.realState
 * reaches its stateId, and returns 1 when it can be bought now. Buy only marks it owned, and
 * instances sort by price.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class EndorsementModel : IComparable {
    public int id;
    public int stateId;
    public int characterId;
    public string name;
    public float effect;
    public float price;
    public string description;
    public bool haveIt;
    public bool canBuy;
    public bool unlocked;
    public Dictionary<string, string> settings;

    ///////////////////////////////////
    // Constructor
    ///////////////////////////////////
    public EndorsementModel (Dictionary<string, string> data) {
        settings = data;
        id = int.Parse(settings["id"]);
        // effect is parsed with int.Parse, so the setting must be a whole number or parsing
        // throws.
        effect = int.Parse(settings["effect"]);
        stateId = int.Parse(settings["state"]);
        characterId = int.Parse(settings["characterId"]);
        price = float.Parse(settings["price"], CultureInfo.InvariantCulture);
        description = settings["description"];
        name = settings["name"];
    }

    ///////////////////////////////////
    // Process data
    ///////////////////////////////////
    public int Update () {
        canBuy = price <= BPModel.money;
        // Unlocked when the player's real state index is at least this endorsement's stateId.
        unlocked = (stateId <= BPModel.realState);
        if (canBuy && !haveIt && unlocked) {
            return 1;
        }
        return 0;
    }

    ///////////////////////////////////
    // Buy
    ///////////////////////////////////
    public bool Buy () {
        // Always returns true; money is not changed here.
        haveIt = true;
        return true;
    }

    ///////////////////////////////////
    // Sorting. Returns 0 when equal
	// Returns -1 when lhs < rhs
	// And returns 1 when lhs > rhs.
    ///////////////////////////////////
    public int Compare(object obj1, object obj2) {
		// Orders by price, lowest first; both arguments must be EndorsementModel or the casts
		// throw.
		EndorsementModel lhs = (EndorsementModel)obj1;
		EndorsementModel rhs = (EndorsementModel)obj2;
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
