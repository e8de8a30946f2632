/*
 * Loads the JSON text asset from Resources and turns it into the tables the models read. Each
 * named section becomes an ArrayList of string-to-string dictionaries in data, while settings and
 * help keep only the first entry of their sections. Each item is written back to JSON text and
 * parsed again as Dictionary<string,string>, so every value arrives as a string and callers such
 * as BPModel parse numbers themselves. Init must run before BPModel.Init, which reads these
 * tables.
 */
using UnityEngine;
using System.Collections;
using Newtonsoft.Json;
using System.Collections.Generic;

public class Config {

	/// <summary>
	/// Keyed by section name; each element is one record whose values are all strings.
	/// </summary>
	public static Dictionary<string, ArrayList> data;
	/// <summary>
	/// BPModel reads entries such as adBoostTime and adLimit with double.Parse.
	/// </summary>
	public static Dictionary<string, string> settings;
	public static Dictionary<string, string> help;

	public static void Init() {
		// Resources.Load returns null for a missing asset, and the next line would then throw.
		TextAsset FileAsset = Resources.Load ("data13") as TextAsset;
		string info = FileAsset.text;
		Dictionary <string, ArrayList> root = new Dictionary<string, ArrayList> ();
		// At the top level, each section maps to an ArrayList whose items stay Json.NET tokens
		// until the loops below parse them again.
		root = JsonConvert.DeserializeObject<Dictionary<string, ArrayList>> (info);

		// businesses
		data = new Dictionary<string, ArrayList>();
		data ["businesses"] = new ArrayList ();
		for (int i = 0; i < root["businesses"].Count; i ++) {
			// ToString gives the item's JSON text, which is then parsed as a flat string
			// dictionary.
			Dictionary<string,string> tempBusiness = JsonConvert.DeserializeObject<Dictionary<string, string>> (root ["businesses"] [i].ToString ());
			data ["businesses"].Add (tempBusiness);
		}

		// managers
		data["managers"] = new ArrayList();
		for (int i = 0; i < root["managers"].Count; i ++) {
			Dictionary<string,string> tempManager = JsonConvert.DeserializeObject<Dictionary<string, string>> (root ["managers"] [i].ToString ());
			data ["managers"].Add (tempManager);
		}

		// upgrades
		data["upgrades"] = new ArrayList();
		for (int i = 0; i < root["upgrades"].Count; i ++) {
			Dictionary<string,string> tempUpgrade = JsonConvert.DeserializeObject<Dictionary<string, string>> (root ["upgrades"] [i].ToString ());
			data ["upgrades"].Add (tempUpgrade);
		}

		// voter groups
		data["voterGroups"] = new ArrayList();
		for (int i = 0; i < root["voterGroups"].Count; i ++) {
			Dictionary<string,string> tempVoterGroup = JsonConvert.DeserializeObject<Dictionary<string, string>> (root ["voterGroups"] [i].ToString ());
			data ["voterGroups"].Add (tempVoterGroup);
		}

		// activities
		data["activities"] = new ArrayList();
		for (int i = 0; i < root["activities"].Count; i ++) {
			Dictionary<string,string> tempUpgrade = JsonConvert.DeserializeObject<Dictionary<string, string>> (root ["activities"] [i].ToString ());
			data ["activities"].Add (tempUpgrade);
		}

		// states
		data["states"] = new ArrayList();
		for (int i = 0; i < root["states"].Count; i ++) {
			Dictionary<string,string> tempState = JsonConvert.DeserializeObject<Dictionary<string, string>> (root ["states"] [i].ToString ());
			data ["states"].Add (tempState);
		}

		// endorsements
		data["endorsements"] = new ArrayList();
		for (int i = 0; i < root["endorsements"].Count; i ++) {
			Dictionary<string,string> tempState = JsonConvert.DeserializeObject<Dictionary<string, string>> (root ["endorsements"] [i].ToString ());
			data ["endorsements"].Add (tempState);
		}

		// phases
		data["phases"] = new ArrayList();
		for (int i = 0; i < root["phases"].Count; i ++) {
			Dictionary<string,string> phase = JsonConvert.DeserializeObject<Dictionary<string, string>> (root ["phases"] [i].ToString ());
			data ["phases"].Add (phase);
		}

		// settings
		settings = JsonConvert.DeserializeObject<Dictionary<string, string>> (root ["settings"] [0].ToString ());

		// help
		help = JsonConvert.DeserializeObject<Dictionary<string, string>> (root ["help"] [0].ToString ());
	}
}
