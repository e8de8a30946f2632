/*
 * Models a one-time upgrade for the business named by businessId, parsed from a settings row.
 * Update reports whether the upgrade can be bought now, Buy marks it owned, and
 * BusinessModel.ApplyUpgrade applies its action and value.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class UpgradeModel {
    public int id;
    public int businessId;
    public int iconId;
    public string name;
    public string description;
    public float price;
    public string action;
    public float value;
    public bool haveIt;
    public bool canBuy;
    public bool active;
    public Dictionary<string, string> settings;

    ///////////////////////////////////
    // Constructor
    ///////////////////////////////////
    public UpgradeModel (Dictionary<string, string> data) {
        settings = data;
        id = int.Parse(settings["id"]);
        businessId = int.Parse(settings["businessId"]);
        name = settings["name"];
        // businessId is a 1-based index into BPModel.businesses, so businesses must be loaded
        // before any upgrade is built.
        description = ((BusinessModel)BPModel.businesses[businessId - 1]).name + " Profit x3";
        action = settings["action"];
        value = float.Parse(settings["value"], CultureInfo.InvariantCulture);
        price = float.Parse(settings["price"], CultureInfo.InvariantCulture);
    }
    
    ///////////////////////////////////
    // Deactivates an upgrade
    ///////////////////////////////////
    public void Deactivate() {
        // Deactivate also clears ownership, and Activate does not restore it.
        active = false;
        haveIt = false;
    }

    ///////////////////////////////////
    // Activates an upgrade
    ///////////////////////////////////
    public void Activate() {
        active = true;
    }

    ///////////////////////////////////
    // Process data
    ///////////////////////////////////
    public int Update (BusinessModel business) {
        if (!active) {
            return 0;
        }
        // canBuy is refreshed even when the upgrade is owned, but 1 is returned only if it is not
        // yet owned.
        canBuy = price <= BPModel.money && business.quantity > 0;
        if (canBuy && !haveIt) {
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
