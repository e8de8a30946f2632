/*
 * Holds one voter group parsed from a settings row; id and convinceFactor must be integer strings
 * or int.Parse throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class VoterGroupModel {
    public int id;
    public int convinceFactor;
    public string name;
    public string description;
    public Dictionary<string, string> settings;

    ///////////////////////////////////
    // Constructor
    ///////////////////////////////////
    public VoterGroupModel (Dictionary<string, string> data) {
		settings = data;
        id = int.Parse(settings["id"]);
        convinceFactor = int.Parse(settings["convinceFactor"]);
        name = settings["name"];
        description = settings["description"];
    }
}
