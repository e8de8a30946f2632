/*
 * Saves progress to a single binary file. Save copies BPModel and SoundFX state into a GameData
 * snapshot and serializes it, and Load reads the file back into the static data field for other
 * code to apply. The business, manager, endorsement, upgrade and activity arrays are filled by
 * list position, so loading depends on those lists keeping the same order and count.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class SaveLoad {

    /// <summary>
    /// Holds the latest snapshot saved or loaded; it stays null if Load finds no file.
    /// </summary>
    public static GameData data;
    public static float saveVersion = 218;

    public static bool Save() {
		BinaryFormatter bf = new BinaryFormatter();
		
		try {
            data = new GameData();
			data.money = BPModel.money;
            data.totalMoney = BPModel.totalMoney;
            data.adBoostStartTime = BPModel.adBoostStartTime;
            data.adBoostTotalTime = BPModel.adBoostTotalTime;
            data.adBoostStartTime2 = BPModel.adBoostStartTime2;
            data.adBoostTotalTime2 = BPModel.adBoostTotalTime2;

			data.gamePhase = BPModel.gamePhase;
			// Wall-clock time at saving, in milliseconds since the Unix epoch, so time spent away
			// can be measured later.
			data.pauseTime = Utils.Now();
			data.currentState = BPModel.currentState;
			data.currentGroup = BPModel.currentGroup;
			data.groupProgress = BPModel.groupProgress;

			data.muteMusic = SoundFX.muteMusic;
			data.muteSfx = SoundFX.muteSfx;

            data.businessQuantities = new int[BPModel.businesses.Count];
            data.isWorking = new bool[BPModel.businesses.Count];
            data.isActive = new bool[BPModel.businesses.Count];
			data.workStartTime = new double[BPModel.businesses.Count];
            for (int i = 0; i < BPModel.businesses.Count; i ++) {
                BusinessModel business = (BusinessModel)BPModel.businesses[i];
                data.businessQuantities[i] = business.quantity;
                data.isWorking[i] = business.isWorking;
                data.isActive[i] = business.active;
				data.workStartTime[i] = business.workStartTime;
            }

            data.managers = new bool[BPModel.managers.Count];
            for (int i = 0; i < BPModel.managers.Count; i ++) {
                data.managers[i] = ((ManagerModel)BPModel.managers[i]).haveIt;
            }

            data.endorsements = new bool[BPModel.endorsements.Count];
            for (int i = 0; i < BPModel.endorsements.Count; i ++) {
                data.endorsements[i] = ((EndorsementModel)BPModel.endorsements[i]).haveIt;
            }

            data.upgrades = new bool[BPModel.upgrades.Count];
            for (int i = 0; i < BPModel.upgrades.Count; i ++) {
                data.upgrades[i] = ((UpgradeModel)BPModel.upgrades[i]).haveIt;
            }

            data.activityIsWorking = new bool[BPModel.activities.Count];
            data.activityStartTime = new double[BPModel.activities.Count];
            data.activityQuantities = new int[BPModel.activities.Count];
            for (int i = 0; i < BPModel.activities.Count; i ++) {
                ActivityModel activity = (ActivityModel)BPModel.activities[i];
                data.activityIsWorking[i] = activity.isWorking;
                data.activityStartTime[i] = activity.workStartTime;
                data.activityQuantities[i] = activity.quantity;
            }
        }
		catch(Exception ex) {
			// Any exception while building the snapshot is logged, nothing is written, and false
			// is returned. File creation and serialization sit outside the try, so their
			// exceptions propagate.
			Debug.Log(ex.Message);
			return false;
		}

		// File.Create replaces any existing save file.
		FileStream file = File.Create(Application.persistentDataPath + "/bpData.dat");
		bf.Serialize(file, data);
		file.Close();

        return true;
    }

    public static void Load() {
		if (File.Exists(Application.persistentDataPath + "/bpData.dat")) {
			BinaryFormatter bf = new BinaryFormatter();
			FileStream file = File.Open(Application.persistentDataPath + "/bpData.dat", FileMode.Open);
			try {
            data = (GameData)bf.Deserialize(file);
			}
			finally {
				// The stream closes even if deserialization throws; the exception still propagates
				// to the caller.
				file.Close();
			}

			// A currentState outside 1 to 50 resets progress to state 1, group 1, progress 0 and
			// game phase 2.
			if (data.currentState > 50 || data.currentState < 1) {
				data.currentState = 1;
				data.currentGroup = 1;
				data.groupProgress = 0;
				data.gamePhase = 2;
			}
		}
	}
}
         
/// <summary>
/// BinaryFormatter requires Serializable. Renaming or removing fields changes the stored format
/// that existing save files must match.
/// </summary>
[Serializable]
public class GameData {
	public double pauseTime;
	public double money;
	public double totalMoney;

    public double adBoostStartTime;
    public double adBoostTotalTime;
    public double adBoostStartTime2;
    public double adBoostTotalTime2;

	public int gamePhase;
	public int currentState;
	public int currentGroup;
	public float groupProgress;

    public int[] businessQuantities;
    public int[] activityQuantities;
    public bool[] isWorking;
    public bool[] isActive;
	public double[] workStartTime;
    public bool[] activityIsWorking;
    public double[] activityStartTime;
    public bool[] managers;
    public bool[] endorsements;
    public bool[] upgrades;

	public bool muteMusic;
	public bool muteSfx;
}
