/*
 * Holds the whole game state in static fields and drives it. Init builds the model lists from
 * Config.data, then either restores a save through ApplyLoadedData or starts the first state
 * through GotoNextState. Update runs each frame: it ticks every business, manager, upgrade,
 * activity and endorsement, recounts the available-item badges and ages the two ad boosts. Money
 * comes in through JobDone and ProgressOnReturn and goes out through the buy, hire and start
 * methods. Political progress flows from ActivityComplete through GroupConvinced, GotoNextGroup,
 * StateComplete and GotoNextState, then to StartNextPhase once the last state is passed. Ids
 * passed in are 1-based and are looked up as index id - 1.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class BPModel : MonoBehaviour
{
	public static double money = 0;
	public static double totalMoney = 0;
	public static double awayEarnings = 0;
	public static float votersProgress = 0;

	public static ArrayList businesses;
	public static ArrayList stateBusinesses;
	public static ArrayList managers;
	public static ArrayList endorsements;
	public static ArrayList upgrades;
	public static ArrayList activities;
	public static ArrayList states;
	public static ArrayList voterGroups;
	public static ArrayList stateVoterGroups;

	/// <summary>
	/// Quantity thresholds for business levels, where the index is the level: 0 to 9 owned is level
	/// 0, 10 to 24 is level 1, and 20000 or more is the top level, 11.
	/// </summary>
	public static int[] businessLevels = { 0, 10, 25, 50, 100, 200, 400, 1000, 2000, 4000, 10000, 20000 };
	/// <summary>
	/// Buy-quantity choices cycled by ToggleMultiplier; currentMultiplier is an index into this
	/// array, not the multiplier value.
	/// </summary>
	public static int[] multipliers = { 1, 10, 100, 1000 };
	public static int currentMultiplier = 0;
	/// <summary>
	/// Game-speed choices cycled by ToggleSpeed; speed caches speeds[currentSpeed] so other code
	/// can read the value directly.
	/// </summary>
	public static int[] speeds = { 1, 2, 5, 10, 100 };
	public static int currentSpeed = 0;
	public static int speed = 1;
	/// <summary>
	/// Sum of the effects of owned endorsements, rebuilt by UpdateEndorsementStats;
	/// ActivityComplete applies it as a percentage bonus.
	/// </summary>
	public static int activityBoost = 0;

	/// <summary>
	/// currentTime is refreshed from Utils.Now in Init, Update and ProgressOnReturn; pauseTime
	/// comes from the save, and passedTime is the gap between the two.
	/// </summary>
	public static double currentTime = 0;
	public static double pauseTime = 0;
	public static double passedTime = 0;

	/// <summary>
	/// A start time of -1 means no business boost is running. adBoost is the earnings factor:
	/// UpdateAdBoostTime sets it to 2 while the boost runs and to 1 otherwise.
	/// </summary>
	public static double adBoostStartTime = -1;
	public static double adBoostTotalTime = -1;
	public static double adBoostTimeLeft = 0;
	public static double adBoost = 1;

	/// <summary>
	/// Same scheme for the politics boost; its factor adBoost2 multiplies voter progress in
	/// ActivityComplete.
	/// </summary>
	public static double adBoostStartTime2 = -1;
	public static double adBoostTotalTime2 = -1;
	public static double adBoostTimeLeft2 = 0;
	public static double adBoost2 = 1;

	/// <summary>
	/// currentState is a 1-based index into states; realState adds 50 per phase, so phase 2, state
	/// 3 gives 53.
	/// </summary>
	public static int currentState = 0;
	public static int realState = 0;
	/// <summary>
	/// currentGroup is the 1-based position in the state's stateVoterGroups list, and
	/// currentGroupId is the voter group id parsed from that entry. groupProgress counts up toward
	/// that group's convinceFactor.
	/// </summary>
	public static int currentGroup = 1;
	public static int currentGroupId = 1;
	public static float groupProgress = 0;
	public static float stateSpeed = 1.0f;
	public static float stateEffect = 1.0f;

	/// <summary>
	/// Bar fractions set by UpdateStateProgress: the share of groups already finished, the share
	/// through the end of the current group, and the finished share plus the current group's
	/// partial share.
	/// </summary>
	public static float totalStateProgress = 0;
	public static float totalGroupProgress = 0;
	public static float completeGroupsProgress = 0;

	public static double activityTimeProgress = 0;

	public static int gamePhase = 1;

	/// <summary>
	/// Set by Init; Update does nothing before then, because the model lists are still null.
	/// </summary>
	public static bool inited = false;

	/// <summary>
	/// Counters reset and rebuilt on every Update call.
	/// </summary>
	public static int availableManagers = 0;
	public static int availableUpgrades = 0;
	public static int availableActivities = 0;
	public static int availableEndorsements = 0;
	public static int availableItems = 0;
	public static int totalEndorsements = 0;
	public static int totalBusinesses = 0;
	public static int unlockedEndorsements = 0;

	/// <summary>
	/// The model lists must exist before a save is applied, because ApplyLoadedData matches the
	/// saved arrays to them by position. A new game instead calls GotoNextState, which moves
	/// currentState from 0 to 1 and activates that state's businesses.
	/// </summary>
	public static void Init(){

		// businesses
		ArrayList businessData = Config.data["businesses"];
		businesses = new ArrayList ();
		// Created here because ActivateStateModels adds to it before SortStateBusinesses replaces
		// it.
		stateBusinesses = new ArrayList ();
		for (int i = 0; i < businessData.Count; i++) {
			businesses.Add(new BusinessModel((Dictionary<string, string>)businessData[i]));
		}

		// managers
		ArrayList managerData = Config.data["managers"];
		managers = new ArrayList ();
		for (int i = 0; i < managerData.Count; i++) {
			managers.Add(new ManagerModel((Dictionary<string, string>)managerData[i]));
		}

		// upgrades
		ArrayList upgradeData = Config.data["upgrades"];
		upgrades = new ArrayList ();
		for (int i = 0; i < upgradeData.Count; i++) {
			upgrades.Add(new UpgradeModel((Dictionary<string, string>)upgradeData[i]));
		}

		// activities
		ArrayList activityData = Config.data["activities"];
		activities = new ArrayList ();
		for (int i = 0; i < activityData.Count; i++) {
			activities.Add(new ActivityModel((Dictionary<string, string>)activityData[i]));
		}

		// states
		ArrayList stateData = Config.data["states"];
		states = new ArrayList ();
		for (int i = 0; i < stateData.Count; i++) {
			states.Add(new StateModel((Dictionary<string, string>)stateData[i]));
		}

		// voter groups
		ArrayList voterGroupData = Config.data["voterGroups"];
		voterGroups = new ArrayList ();
		for (int i = 0; i < voterGroupData.Count; i++) {
			voterGroups.Add(new VoterGroupModel((Dictionary<string, string>)voterGroupData[i]));
		}

		// endorsements
		ArrayList endorsementData = Config.data ["endorsements"];
		endorsements = new ArrayList ();
		for (int i = 0; i < endorsementData.Count; i++) {
			endorsements.Add(new EndorsementModel((Dictionary<string, string>)endorsementData[i]));
		}
			
		// misc
		currentTime = Utils.Now ();
		inited = true;

		if (SaveLoad.data != null) {
			ApplyLoadedData();
		}
		else {
			GotoNextState();
		}

		// Run after both branches so the progress bars, the endorsement bonus and the per-state
		// parameters match the restored or new state.
		UpdateStateProgress ();
		UpdateEndorsementStats ();
		UpdateParameters ();
	
	}


	/// <summary>
	/// The activity time factor grows 2.5% per real state: realState 1 gives 1, and realState 11
	/// gives about 1.28. The state lookups need currentState to be between 1 and states.Count.
	/// </summary>
	public static void UpdateParameters() {
		realState = currentState + (gamePhase - 1) * 50;
		activityTimeProgress = Math.Pow(1.025, realState - 1);
		stateSpeed = ((StateModel)states[currentState - 1]).politicsSpeed;
		stateEffect = ((StateModel)states[currentState - 1]).politicsEffect;
		UpdateActivityParameters ();
	}
	
	/// <summary>
	/// Adds one adBoostTime period to the business boost and restarts it from now. It builds on the
	/// remaining time if a boost is running, or on zero otherwise, and caps the total at adLimit
	/// periods. With time 300 and adLimit 4, a remainder of 500 gives 800, while 1000 gives 1300,
	/// capped to 1200. The remainder used is the one last computed by UpdateAdBoostTime or
	/// ProgressOnReturn.
	/// </summary>
	public static void GiveBusinessBoostReward() {
		if (adBoostStartTime == -1) {
			adBoostTotalTime = 0;
		}
		else {
			adBoostTotalTime = adBoostTimeLeft;
		}

		adBoostStartTime = currentTime;
		double time = double.Parse (Config.settings ["adBoostTime"]);
		double adLimit = double.Parse (Config.settings ["adLimit"]);
		adBoostTotalTime += time;
		if (adBoostTotalTime > time * adLimit) {
			adBoostTotalTime = time * adLimit;
		}
	}


	/// <summary>
	/// Same as GiveBusinessBoostReward, but for the politics boost fields.
	/// </summary>
	public static void GivePoliticsBoostReward() {
		if (adBoostStartTime2 == -1) {
			adBoostTotalTime2 = 0;
		}
		else {
			adBoostTotalTime2 = adBoostTimeLeft2;
		}
		
		adBoostStartTime2 = currentTime;
		double time = double.Parse (Config.settings ["adBoostTime"]);
		double adLimit = double.Parse (Config.settings ["adLimit"]);
		adBoostTotalTime2 += time;
		if (adBoostTotalTime2 > time * adLimit) {
			adBoostTotalTime2 = time * adLimit;
		}
	}


	/// <summary>
	/// Allows another video only while one more full period still fits under the cap. With time 300
	/// and adLimit 4, a remainder of 900 is allowed and 901 is not.
	/// </summary>
	public static bool CanShowBusinessVideo() {
		double time = double.Parse (Config.settings ["adBoostTime"]);
		double adLimit = double.Parse (Config.settings ["adLimit"]);
		if (adBoostTimeLeft > time * (adLimit - 1)) {		
			return false;
		}
		return true;
	}


	/// <summary>
	/// Same rule as CanShowBusinessVideo, applied to the politics boost remainder.
	/// </summary>
	public static bool CanShowPoliticsVideo() {
		double time = double.Parse (Config.settings ["adBoostTime"]);
		double adLimit = double.Parse (Config.settings ["adLimit"]);
		if (adBoostTimeLeft2 > time * (adLimit - 1)) {		
			return false;
		}
		return true;
	}
	
	
	/// <summary>
	/// Each effect is cut to an int before it is summed, so an effect of 2.5 adds 2.
	/// </summary>
	public static void UpdateEndorsementStats() {
		activityBoost = 0;
		for (int i = 0; i < endorsements.Count; i++) {
			if (((EndorsementModel)endorsements[i]).haveIt) {
				activityBoost += (int)((EndorsementModel)endorsements[i]).effect;
			}
		}
	}
	
	/// <summary>
	/// Nothing is updated for states past 50. Each group in the state gets an equal share: with 4
	/// groups, currentGroup 2 and groupProgress at half the convinceFactor, the fractions are 0.25,
	/// 0.5 and 0.375.
	/// </summary>
	public static void UpdateStateProgress() {
		if (currentState > 50) {
			return;
		}
		string[] ids = ((StateModel)states[currentState - 1]).stateVoterGroups;
		try {
			// The lookup throws when currentGroup is 0 or past the list, and the method then
			// returns with the fractions unchanged.
			currentGroupId = System.Int32.Parse(ids[currentGroup - 1]);
		}
		catch (Exception e) {
			return;
		}
			
		float percent = 1.0f / ids.Length;
		completeGroupsProgress = (currentGroup - 1) * percent;
		totalStateProgress = completeGroupsProgress + percent;
		totalGroupProgress = completeGroupsProgress + percent * (groupProgress / ((VoterGroupModel)voterGroups[currentGroupId - 1]).convinceFactor);
	}
	
	
	/// <summary>
	/// Called on resume. It credits each business's earnings for the time since pauseTime, counting
	/// the boosted part twice.
	/// </summary>
	public static void ProgressOnReturn() {
		currentTime = Utils.Now ();
		passedTime = currentTime - pauseTime;
		awayEarnings = 0;
		float boostedShare = 0;

		// Uses the boost state saved before pausing; boostedShare is the fraction of the away time
		// that was boosted.
		if (adBoostStartTime != -1) {
			double time = currentTime - adBoostStartTime;
			adBoostTimeLeft = adBoostTotalTime - time;
			if (adBoostTimeLeft > 0) {
				boostedShare = 1;
			}
			else {
				// The boost ended during the absence, and the time past its end is the unboosted
				// part. For 600 seconds away with the boost ending 200 seconds ago, boostedShare
				// is 1 - 200/600 = 2/3.
				double fullBoostTime = -adBoostTimeLeft;
				boostedShare = 1 - (float)(fullBoostTime / passedTime);
			}
		}

		try {
			for (int i = 0; i < businesses.Count; i++) {
				double earnings = ((BusinessModel)businesses [i]).ProgressOnReturn ();
				double rewardEarnings = earnings * boostedShare;
				// Boosted earnings count twice and the rest once, e.g. 90 earned with boostedShare 1/3
				// gives 60 + 60 = 120.
				awayEarnings += (earnings - rewardEarnings) + rewardEarnings * 2;
			}
		} catch (Exception exc) {
			// An exception stops the loop, but earnings already summed are still added to money
			// below.
			Debug.Log (exc.Message);
		}

		money += awayEarnings;
	}

	/// <summary>
	/// Restores a save in dependency order. Scalars come first, then business states. Managers and
	/// upgrades follow, each activated if its business is active and applied if owned. Then come
	/// endorsements, a recalculation of every business, and finally activities.
	/// </summary>
	public static void ApplyLoadedData() {
		GameData data = SaveLoad.data;

		money = data.money;
		totalMoney = data.totalMoney;

		adBoostStartTime = data.adBoostStartTime;
		adBoostTotalTime = data.adBoostTotalTime;
		adBoostStartTime2 = data.adBoostStartTime2;
		adBoostTotalTime2 = data.adBoostTotalTime2;
		gamePhase = data.gamePhase;
		pauseTime = data.pauseTime;
		currentState = data.currentState;
		currentGroup = data.currentGroup;
		groupProgress = data.groupProgress;
		// Derives currentGroupId and the progress fractions from the restored state and group.
		UpdateStateProgress ();

		for (int i = 0; i < data.businessQuantities.Length; i++) {
			((BusinessModel)businesses[i]).LoadState(data.businessQuantities[i], data.isActive[i], data.isWorking[i], data.workStartTime[i]);
		}

		for (int i = 0; i < data.managers.Length; i++) {
			if (((BusinessModel)businesses[((ManagerModel)managers[i]).businessId - 1]).active) {
				((ManagerModel)managers[i]).Activate();
			}
			if (data.managers[i]) {
				((ManagerModel)managers[i]).Buy();
				((BusinessModel)businesses[((ManagerModel)managers[i]).businessId - 1]).ApplyManager((ManagerModel)managers[i]);
			}
		}

		for (int i = 0; i < data.endorsements.Length; i++) {
			if (data.endorsements[i]) {
				((EndorsementModel)endorsements[i]).Buy();
			}
		}

		for (int i = 0; i < data.upgrades.Length; i++) {
			if (((BusinessModel)businesses[((UpgradeModel)upgrades[i]).businessId - 1]).active) {
				((UpgradeModel)upgrades[i]).Activate();
			}
			if (data.upgrades[i]) {
				((UpgradeModel)upgrades[i]).Buy();
				((BusinessModel)businesses[((UpgradeModel)upgrades[i]).businessId - 1]).ApplyUpgrade((UpgradeModel)upgrades[i]);
			}
		}

		// Recalculated only after all managers and upgrades have been applied to their businesses.
		for (int i = 0; i < businesses.Count; i++) {
			((BusinessModel)businesses[i]).UpdateParameters();
		}

		for (int i = 0; i < data.activityStartTime.Length; i++) {
			((ActivityModel)activities[i]).LoadState(data.activityIsWorking[i], data.activityStartTime[i], data.activityQuantities[i]);
		}

		// If the save has no active business, the current state's set is activated, which also
		// buys one unit of its first listed business.
		if (CountActiveBusinesses () == 0) {
			ActivateStateModels ();
		}
		SortStateBusinesses ();
	}

	public static int CountActiveBusinesses() {
		int result = 0;
		
		for (int i = 0; i < businesses.Count; i++) {
			if (((BusinessModel)businesses [i]).active) {
				result++;
			}
		}

		return result;
	}

	/// <summary>
	/// Each manager and upgrade is updated against its own business, looked up by its 1-based
	/// businessId, and returns a count that is added to its badge total.
	/// </summary>
	public static void Update() {
		if (!inited) {
			return;
		}

		currentTime = Utils.Now ();

		availableManagers = 0;
		availableUpgrades = 0;
		availableActivities = 0;
		availableEndorsements = 0;
		totalEndorsements = 0;
		totalBusinesses = 0;
		unlockedEndorsements = 0;

		// businesses
		for (int i=0; i < businesses.Count; i++) {
			((BusinessModel)businesses[i]).Update();
			if (((BusinessModel)businesses [i]).quantity > 0) {
				totalBusinesses++;
			}
		}

		// managers
		for (int i=0; i < managers.Count; i++) {
			availableManagers += ((ManagerModel)managers[i]).Update((BusinessModel)businesses[((ManagerModel)managers[i]).businessId - 1]);
		}

		// upgrades
		for (int i=0; i < upgrades.Count; i++) {
			availableUpgrades += ((UpgradeModel)upgrades[i]).Update((BusinessModel)businesses[((UpgradeModel)upgrades[i]).businessId - 1]);
		}

		// activities
		for (int i=0; i < activities.Count; i++) {
			availableActivities += ((ActivityModel)activities[i]).Update();
		}

		// endorsements
		for (int i=0; i < endorsements.Count; i++) {
			availableEndorsements += ((EndorsementModel)endorsements[i]).Update();
			if (((EndorsementModel)endorsements[i]).haveIt) {
				totalEndorsements ++;
			}
			if (((EndorsementModel)endorsements[i]).unlocked && !((EndorsementModel)endorsements[i]).haveIt) {
				unlockedEndorsements ++;
			}
		}
		// Kept between 0 and 1000 before it is summed into availableItems.
		availableActivities = (int)Mathf.Clamp (availableActivities, 0, 1000);

		availableItems = availableManagers + availableUpgrades + availableActivities + availableEndorsements;

		// misc
		totalBusinesses += (gamePhase - 1) * 500 + (currentState - 1) * 10;
		UpdateAdBoostTime ();
	}
	
	
	/// <summary>
	/// Each boost counts down from its start time. When it runs out, the start time is reset to -1,
	/// but the factor stays 2 for that call and drops to 1 on the next call.
	/// </summary>
	public static void UpdateAdBoostTime() {
		if (adBoostStartTime != -1) {
			double time = currentTime - adBoostStartTime;
			adBoostTimeLeft = adBoostTotalTime - time;
			adBoost = 2;
			if (adBoostTimeLeft <= 0) {
				adBoostStartTime = -1;
			}
		}
		else {
			adBoostTimeLeft = 0;
			adBoost = 1;
		}

		if (adBoostStartTime2 != -1) {
			double time = currentTime - adBoostStartTime2;
			adBoostTimeLeft2 = adBoostTotalTime2 - time;
			adBoost2 = 2;
			if (adBoostTimeLeft2 <= 0) {
				adBoostStartTime2 = -1;
			}
		}
		else {
			adBoostTimeLeft2 = 0;
			adBoost2 = 1;
		}
	}
	
	/// <summary>
	/// Returns false when money is short for price times quantity; otherwise it returns the result
	/// of business.Buy.
	/// </summary>
	public static bool BuyBusiness(int id, int quantity) {
		if (money < ((BusinessModel)businesses[id - 1]).price * quantity) {
			return false;
		}
		
		money -= (float)((BusinessModel)businesses[id - 1]).price;
		BusinessModel business = ((BusinessModel)businesses[id - 1]);
		if (business.Buy ()) {
			return true;
		}

		return false;
	}
	
	public static void StartWork(int id) {
		((BusinessModel)businesses[id - 1]).StartWork ();
	}
	
	/// <summary>
	/// Earnings are multiplied by the business boost, so 50 earned while a boost runs adds 100 to
	/// both totals before the game view is notified.
	/// </summary>
	public static void JobDone(double earning) {
		money += earning * adBoost;
		totalMoney += earning * adBoost;
		BPGame.instance.JobDone ();
	}
	
	/// <summary>
	/// Progress per activity is effect times (1 + activityBoost%) times the politics boost times
	/// stateEffect. For example, 10 × 1.2 × 2 × 1.5 gives 36. Progress is capped at convinceFactor
	/// so that reaching it exactly triggers GroupConvinced. Once every group in the state is done,
	/// the method returns at once.
	/// </summary>
	public static void ActivityComplete(ActivityModel activity) {
		string[] ids = ((StateModel)states[currentState - 1]).stateVoterGroups;
		if (currentGroup > ids.Length) {
			return;
		}

		float politicsAdBoost = (float)adBoost2;
		groupProgress += (1 + activityBoost / 100f) * activity.effect * politicsAdBoost * stateEffect;
		groupProgress = Math.Min (groupProgress, (float)((VoterGroupModel)voterGroups[currentGroupId - 1]).convinceFactor);
		
		if (groupProgress == ((VoterGroupModel)voterGroups[currentGroupId - 1]).convinceFactor) {
			GroupConvinced();
		}
		UpdateStateProgress ();
	}
	
	public static void GroupConvinced() {
		BPGame.instance.GroupConvinced ();
		GotoNextGroup ();
	}
	
	/// <summary>
	/// Resets progress and moves to the next group. Past the last group the parse fails,
	/// currentGroupId becomes 0, and currentGroup - 1 equals the list length, which completes the
	/// state.
	/// </summary>
	public static void GotoNextGroup() {
		if (currentState > 50) {
			return;
		}

		string[] ids = ((StateModel)states[currentState - 1]).stateVoterGroups;
		groupProgress = 0;
		currentGroup ++;
		
		try {
			currentGroupId = System.Int32.Parse(ids[currentGroup - 1]);
		}
		catch (Exception e) {
			currentGroupId = 0;
		}

		if (currentGroup - 1 == ids.Length) {
			StateComplete();
		}
		else {
			UpdateStateProgress();
		}
	}
	
	public static void StateComplete() {
		BPGame.instance.StateComplete ();
		GotoNextState ();
	}
	
	/// <summary>
	/// Advances to the next state; moving past the last state ends the phase. The new state then
	/// starts at group 1, because currentGroup is set to 0 and GotoNextGroup increments it. Money
	/// is reset to zero and the state's businesses are activated.
	/// </summary>
	public static void GotoNextState() {
		currentState ++;
		if (currentState > states.Count) {
			GamePhaseComplete();
		}
		else {
			UpdateStateProgress ();
		}

		currentGroup = 0;
		GotoNextGroup ();
		money = 0;

		ActivateStateModels ();
		UpdateParameters ();
	}
	
	/// <summary>
	/// Deactivates every business, upgrade and manager and restarts every activity. It then
	/// activates only the businesses listed for the current state, together with their upgrades and
	/// managers. One unit of the first listed business is bought.
	/// </summary>
	public static void ActivateStateModels() {
		for (int i=0; i < businesses.Count; i++) {
			((BusinessModel)businesses[i]).Deactivate();
		}

		for (int i=0; i < upgrades.Count; i++) {
			((UpgradeModel)upgrades[i]).Deactivate();
		}
		
		for (int i=0; i < managers.Count; i++) {
			((ManagerModel)managers[i]).Deactivate();
		}

		for (int i=0; i < activities.Count; i++) {
			((ActivityModel)activities[i]).Restart();
		}

		string[] ids = ((StateModel)states[currentState - 1]).businesses;
		for (int i = 0; i < ids.Length; i++) {
			int id = System.Int32.Parse(ids[i]);
			((BusinessModel)businesses[id - 1]).Activate();
			// These entries are thrown away when SortStateBusinesses rebuilds the list from the
			// active flags.
			stateBusinesses.Add(businesses[id - 1]);

			if (i == 0) {
				((BusinessModel)businesses[id - 1]).buyQuantity = 1;
				((BusinessModel)businesses[id - 1]).Buy();
			}

			for (int j=0; j < upgrades.Count; j++) {
				UpgradeModel upgrade = (UpgradeModel)upgrades[j];
				if (upgrade.businessId == id) {
					upgrade.Activate();
				}
			}
			
			for (int j=0; j < managers.Count; j++) {
				ManagerModel manager = (ManagerModel)managers[j];
				if (manager.businessId == id) {
					manager.Activate();
				}
			}
		}

		SortStateBusinesses ();
	}

	/// <summary>
	/// Rebuilds the list from the active flags. ArrayList.Sort orders the businesses through their
	/// own IComparable implementation.
	/// </summary>
	public static void SortStateBusinesses() {
		stateBusinesses = new ArrayList ();

		for (int i=0; i < businesses.Count; i++) {
			if (((BusinessModel)businesses[i]).active) {
				stateBusinesses.Add(businesses[i]);
			}
		}
		stateBusinesses.Sort ();
	}


	public static void GamePhaseComplete() {
		BPGame.instance.GamePhaseComplete ();
		StartNextPhase ();
	}

	/// <summary>
	/// Phases alternate between 1 and 2. currentState is set to 0 so that GotoNextState lands on
	/// state 1.
	/// </summary>
	public static void StartNextPhase() {
		gamePhase ++;
		if (gamePhase == 3) {
			gamePhase = 1;
		}

		currentState = 0;
		GotoNextState ();
	}

	/// <summary>
	/// With 30 owned, the level is 2 (threshold 25) and the progress is (30-25)/(50-25) = 0.2. At
	/// the top level, progress is 1.
	/// </summary>
	public static Dictionary<string,float> GetBusinessLevelData(int quantity) {
		int level = GetBusinessLevel (quantity);
		Dictionary<string,float> result = new Dictionary<string, float>();

		float thisLevel = BPModel.businessLevels[level];
		float nextLevel = level < BPModel.businessLevels.Length - 1 ? BPModel.businessLevels[level + 1] : BPModel.businessLevels[level];
		result ["level"] = level;
		result ["progress"] = thisLevel < nextLevel ? (quantity - thisLevel) / (nextLevel - thisLevel) : 1;
		return result;
	}

	/// <summary>
	/// Keeps the last threshold reached, so any quantity below 10, negative ones included, gives
	/// level 0.
	/// </summary>
	public static int GetBusinessLevel(int quantity) {
		int result = 0;
		for (int i = 0; i < BPModel.businessLevels.Length; i++) {
			if (quantity >= BPModel.businessLevels[i]) {
				result = i;
			}
		}

		return result;
	}

	/// <summary>
	/// Wraps back to the first choice after the last one.
	/// </summary>
	public static void ToggleMultiplier() {
		currentMultiplier ++;
		if (currentMultiplier == multipliers.Length) {
			currentMultiplier = 0;
		}
	}
	
	/// <summary>
	/// Business and activity parameters are recalculated right after the speed changes.
	/// </summary>
	public static void ToggleSpeed() {
		currentSpeed ++;
		if (currentSpeed == speeds.Length) {
			currentSpeed = 0;
		}
		speed = speeds [currentSpeed];

		UpdateBusinessParameters ();
		UpdateActivityParameters ();
	}

	public static void UpdateBusinessParameters() {
		for (int i=0; i < businesses.Count; i++) {
			((BusinessModel)businesses[i]).UpdateParameters();
		}
	}

	public static void UpdateActivityParameters() {
		for (int i=0; i < activities.Count; i++) {
			((ActivityModel)activities[i]).UpdateParameters();
		}
	}
	
	/// <summary>
	/// Needs enough money for the salary and at least one unit of the manager's business. On
	/// success the salary is paid and the manager is applied to that business.
	/// </summary>
	public static bool HireManager(int id) {
		ManagerModel manager = ((ManagerModel)managers[id - 1]);
		if (money < manager.salary || ((BusinessModel)businesses[manager.businessId - 1]).quantity < 1) {
			return false;
		}
		
		money -= manager.salary;
		manager.Buy ();
		((BusinessModel)businesses[manager.businessId - 1]).ApplyManager (manager);
		
		return true;
	}

	/// <summary>
	/// activityBoost is recalculated at once, so the next completed activity includes this
	/// endorsement.
	/// </summary>
	public static bool HireEndorsement(int id) {
		EndorsementModel endorsement = ((EndorsementModel)endorsements[id - 1]);
		if (money < endorsement.price) {
			return false;
		}
		
		money -= endorsement.price;
		endorsement.Buy ();
		UpdateEndorsementStats ();
		
		return true;
	}
	
	/// <summary>
	/// Needs enough money for the price and at least one unit of the target business before the
	/// upgrade is applied.
	/// </summary>
	public static bool BuyUpgrade(int id) {
		UpgradeModel upgrade = ((UpgradeModel)upgrades[id - 1]);
		if (money < upgrade.price || ((BusinessModel)businesses[upgrade.businessId - 1]).quantity < 1) {
			return false;
		}
		
		money -= upgrade.price;
		upgrade.Buy ();
		((BusinessModel)businesses[upgrade.businessId - 1]).ApplyUpgrade (upgrade);
		
		return true;
	}
	
	/// <summary>
	/// Does nothing when money is short; otherwise it pays the price and starts the activity.
	/// </summary>
	public static void StartActivity(int activityId) {
		ActivityModel activity = ((ActivityModel)activities[activityId - 1]);
		if (money < activity.price) {
			return;
		}
		money -= activity.price;
		activity.StartWork ();
	}
}
