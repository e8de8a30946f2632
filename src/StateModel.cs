/*
 * Holds one state's data parsed from a settings row. Population and likes stay as raw strings,
 * while politics speed and effect are parsed as invariant-culture floats.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class StateModel {
    public int id;
    public string name;
    public string population;
    public string likes;
    public string abbreviation;
	public string[] stateVoterGroups;
	public string[] businesses;
    public float politicsSpeed;
    public float politicsEffect;
    public Dictionary<string, string> settings;

    ///////////////////////////////////
    // Constructor
    ///////////////////////////////////
    public StateModel (Dictionary<string, string> data) {
        settings = data;
        id = int.Parse(settings["id"]);
        name = settings["name"];
        population = settings["population"];
        likes = settings["likes"];
        abbreviation = settings["abbreviation"];
        politicsSpeed = float.Parse(settings["politicsSpeed"], CultureInfo.InvariantCulture);
        politicsEffect = float.Parse(settings["politicsEffect"], CultureInfo.InvariantCulture);
        string[] a = {","};
        // Splits on commas and keeps empty entries, so "1,,2" gives three entries with an empty
        // middle one.
        stateVoterGroups = settings["voterGroups"].Split(a, StringSplitOptions.None);
        businesses = settings["businesses"].Split(a, StringSplitOptions.None);
    }
}
