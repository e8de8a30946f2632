/*
 * Models a hireable manager tied to one business by businessId, parsed from a settings row. Update
 * reports whether the manager can be hired now, and Buy marks it owned; BusinessModel.ApplyManager
 * applies its action string.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class ManagerModel {
    public int id;
    public int businessId;
    public string name;
    public string description;
    public float salary;
    public string action;
    public float value;
    public int characterId;
    public bool haveIt;
    public bool canBuy;
    public bool active;
    public Dictionary<string, string> settings;

    ///////////////////////////////////
    // Constructor
    ///////////////////////////////////
    public ManagerModel (Dictionary<string, string> data) {
        settings = data;
        id = int.Parse(settings["id"]);
        businessId = int.Parse(settings["businessId"]);
        name = settings["name"];
        characterId = int.Parse(settings["characterId"]);
        description = settings["description"];
        action = settings["action"];
        value = float.Parse(settings["value"], CultureInfo.InvariantCulture);
        // Salary is the hiring cost that Update compares with BPModel.money.
        salary = float.Parse(settings["salary"], CultureInfo.InvariantCulture);
    }
    
    ///////////////////////////////////
    // Deactivates a manager
    ///////////////////////////////////
    public void Deactivate() {
        // Deactivate also clears ownership, and Activate does not restore it.
        active = false;
        haveIt = false;
    }

    ///////////////////////////////////
    // Activates a manager
    ///////////////////////////////////
    public void Activate() {
        active = true;
    }

    ///////////////////////////////////
    // Process data
    ///////////////////////////////////
    public int Update (BusinessModel business) {
        // Returns 1 only when the manager is active, not yet owned and affordable, and the given
        // business has at least one unit. canBuy keeps its old value when the manager is inactive
        // or owned.
        if (!active) {
            return 0;
        }

        if (haveIt) {
            return 0;
        }
        canBuy = salary <= BPModel.money && business.quantity > 0;
        if (canBuy) {
            return 1;
        }
        return 0;
    }

    ///////////////////////////////////
    // Buy
    ///////////////////////////////////
    public bool Buy() {
        haveIt = true;
        return true;
    }
}
