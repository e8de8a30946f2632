/*
 * Tests the game's rules against the static state that BPModel, Config, SaveLoad and BPGame share.
 * Fresh wipes that state and rebuilds a new game in a new save folder, and xUnit's new instance
 * per test runs it before every test. Tests then set BPModel fields such as money, multiplier,
 * state and time directly, and call model methods: prices, levels, activities, phase end, video
 * boosts, away earnings, money text, stars, and save and load round trips. The save tests rely on
 * the folder Fresh picked, so they must read persistentDataPath before calling Fresh again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

/// <summary>
/// The rules the jobs rest on, in process. Each test starts from Fresh: a new game in state 1.
/// </summary>
public class RuleTests {
    /// <summary>
    /// xUnit builds a new RuleTests for each test, so every test begins from this reset.
    /// </summary>
    public RuleTests() {
        Fresh();
    }

    /// <summary>
    /// Resets the static state that the tests share, then starts a new game as BPApp does.
    /// </summary>
    internal static void Fresh() {
        // SaveLoad.data is static, so data loaded by an earlier test would otherwise still be
        // there.
        SaveLoad.data = null;
        // A new folder per game keeps one test's save file from being loaded by another.
        Application.persistentDataPath = Play.NewFolder();
        BPModel.speed = 1;
        BPModel.currentSpeed = 0;
        BPModel.currentMultiplier = 0;
        BPModel.currentState = 0;
        BPModel.gamePhase = 1;
        BPModel.money = 0;
        BPModel.totalMoney = 0;
        // The video test expects -1 in adBoostStartTime when no boost was given, so -1 is the
        // no-boost start.
        BPModel.adBoostStartTime = BPModel.adBoostTotalTime = BPModel.adBoostStartTime2 = BPModel.adBoostTotalTime2 = -1;
        BPModel.adBoostTimeLeft = BPModel.adBoostTimeLeft2 = 0;
        BPModel.adBoost = BPModel.adBoost2 = 1;
        Config.Init();
        BPModel.Init();
        // Tests read completePhase and videoPause from this instance.
        BPGame.instance = new GameObject("game").AddComponent<BPGame>();
    }

    /// <summary>
    /// Business ids start at 1, while the list starts at 0.
    /// </summary>
    static BusinessModel Business(int id) {
        return (BusinessModel)BPModel.businesses[id - 1];
    }

    /// <summary>
    /// A business whose price exponent doubles and earnings grow by one from each level to the next.
    /// </summary>
    static BusinessModel Levelled() {
        // basePrice 4 and priceProgress 7 are the numbers the price test's unit function rebuilds.
        return new BusinessModel(new Dictionary<string, string> {
            { "id", "1" }, { "name", "Test" }, { "basePrice", "4" }, { "baseEarnings", "2" }, { "priceProgress", "7" },
            { "baseFillSpeed", "8" }, { "earningSectors", "1,2,3,4,5,6,7,8,9,10,11,12" }, { "priceSectors", "1,2,4,8,16,32,64,128,256,512,1024,2048" }
        });
    }

    /// <summary>
    /// 25 is exactly a threshold, so level 2 shows progress 0; 20000 is past the top level 11,
    /// which shows as full.
    /// </summary>
    [Theory]
    [InlineData(25, 2, 0f)]
    [InlineData(20000, 11, 1f)]
    public void LevelStartsAtItsThresholdAndTheTopLevelIsFull(int quantity, int level, float progress) {
        Dictionary<string, float> data = BPModel.GetBusinessLevelData(quantity);
        Assert.Equal(level, BPModel.GetBusinessLevel(quantity));
        Assert.Equal((float)level, data["level"]);
        Assert.Equal(progress, data["progress"]);
    }

    /// <summary>
    /// x10 buys ten whatever the money; x1000 stops at what money affords, and at least one; an
    /// unowned business sells one.
    /// </summary>
    [Theory]
    [InlineData(1, 5, 0, 10)]
    [InlineData(3, 5, 7, 7)]
    [InlineData(3, 5, 0, 1)]
    [InlineData(3, 0, 5, 1)]
    public void PriceCoversTheMultiplierUpToWhatMoneyAffords(int multiplier, int quantity, int affordable, int bought) {
        BusinessModel business = Levelled();
        // The expected price of unit i is 4 x 7^i below index 10 and 4 x 7^(2i) from 10, where the
        // level-1 sector doubles the exponent; for example unit 5 costs 4 x 7^5 = 67228. The cases
        // here stay below 25, where the exponent would change again.
        Func<int, double> unit = i => business.basePrice * Math.Pow(business.priceProgress, i < 10 ? i : 2 * i);
        Func<int, double> sum = n => {
            double total = 0;
            for (int i = quantity; i < quantity + n; i++) {
                total += unit(i);
            }
            return total;
        };
        BPModel.currentMultiplier = multiplier;
        // Money sits 0.01 above the cost of exactly `affordable` units, so one more unit is out of
        // reach. With affordable 0 it is only 0.01, yet the x1000 case still prices one unit.
        BPModel.money = sum(affordable) + 0.01;
        business.LoadState(quantity, true, false, 0);
        // Update recomputes buyQuantity and price from the quantity set just before and from the
        // current money and multiplier.
        business.Update();
        Assert.Equal(bought, business.buyQuantity);
        // Compared to 9 decimal places, because the sums reach powers of 7 too large for an exact
        // match.
        Assert.Equal(sum(bought), business.price, 9);
    }

    [Fact]
    public void EachLevelHalvesTheFillTimeAndUnitsEarnTheirLevelsSector() {
        BPModel.speed = 2;
        BusinessModel business = Levelled();
        business.buyQuantity = 30;
        // Buying 30 units crosses two thresholds, so Buy reports a level-up.
        Assert.True(business.Buy());
        Assert.Equal(2, business.level);
        Assert.Equal(0.2f, business.levelProgress, 5);
        // A baseFillSpeed of 8 becomes 8000, which is divided by speed 2 and by 4 at level 2,
        // giving 1000.
        Assert.Equal(8000 / 2 / 4f, business.fillSpeed);
        // Units 1-9 at level 0 earn 1x, 10-24 at level 1 earn 2x, 25-30 at level 2 earn 3x.
        Assert.Equal((9 * 1 + 15 * 2 + 6 * 3) * 2, business.earning);
    }

    /// <summary>
    /// BuyBusiness charges the price of the multiplier's units, adds them, and tells a level-up.
    /// </summary>
    [Theory]
    [InlineData(0, 100.0, 2, false)]
    [InlineData(1, 100.0, 11, true)]
    [InlineData(0, 1.0, 1, false)]
    public void BuyingChargesThePriceAndTellsALevelUp(int multiplier, double money, int quantity, bool levelUp) {
        BPModel.currentMultiplier = multiplier;
        BPModel.money = money;
        // Update runs first so that price matches the multiplier before it is read and compared.
        Business(1).Update();
        double price = Business(1).price;
        Assert.Equal(levelUp, BPModel.BuyBusiness(1, 1));
        Assert.Equal(quantity, Business(1).quantity);
        // When quantity grew, exactly the price read before the buy was taken. The 1.0 case cannot
        // afford a unit, so both money and quantity stay unchanged.
        Assert.Equal(quantity > 1 ? money - price : money, BPModel.money, 4);
    }

    [Fact]
    public void EachStartRaisesTheActivitysPriceByAQuarter() {
        ActivityModel activity = (ActivityModel)BPModel.activities[0];
        BPModel.money = 10;
        BPModel.StartActivity(1);
        // Starting activity 1 costs its price of 3, so money drops from 10 to 7.
        Assert.Equal(7, BPModel.money, 4);
        Assert.Equal(3 * 1.25f, activity.price);
        activity.StartWork();
        // StartWork on a running activity does not raise the price again; it rises only after
        // isWorking is false.
        Assert.Equal(3 * 1.25f, activity.price);
        activity.isWorking = false;
        activity.StartWork();
        Assert.Equal(3 * 1.25f * 1.25f, activity.price);
    }

    [Fact]
    public void ActivityTimeGrowsWithTheRealStateAndDividesBySpeed() {
        BPModel.gamePhase = 2;
        BPModel.currentState = 26;
        // Two toggles from speed 1 reach the speed of 5 that the expected time divides by.
        BPModel.ToggleSpeed();
        BPModel.ToggleSpeed();
        BPModel.UpdateParameters();
        // Montana's politicsSpeed 1.5; phase 2's state 26 is real state 76; speed 5.
        Assert.Equal(1.5 * Math.Pow(1.025, 75) * 0.001 * 3600000 / 5, ((ActivityModel)BPModel.activities[0]).totalTime, 0.05);
    }

    /// <summary>
    /// Once its time has passed, an activity adds effect x (1 + supporters %) x politics boost x
    /// the state's effect to the current group, whose convinceFactor is found by its id.
    /// </summary>
    [Fact]
    public void AFinishedActivityConvincesByItsBoostedEffect() {
        BPModel.currentState = 26;
        BPModel.UpdateParameters();
        BPModel.UpdateStateProgress();
        ((EndorsementModel)BPModel.endorsements[0]).Buy();
        BPModel.UpdateEndorsementStats();
        BPModel.adBoost2 = 2;
        BPModel.money = 100;
        ActivityModel activity = (ActivityModel)BPModel.activities[1];
        BPModel.StartActivity(2);
        // One unit before totalTime the activity has added nothing; two units later it has
        // finished and paid out.
        BPModel.currentTime += activity.totalTime - 1;
        activity.Update();
        Assert.Equal(0, BPModel.groupProgress);
        BPModel.currentTime += 2;
        activity.Update();
        Assert.False(activity.isWorking);
        // Montana's first group is id 6 (convinceFactor 45), one of four; supporter 1 gives +10%.
        Assert.Equal(1.1 * 3 * 2 * 1.25, BPModel.groupProgress, 4);
        // Montana has four groups, so this group counts for a quarter of totalGroupProgress,
        // divided by its convinceFactor of 45.
        Assert.Equal(0.25 * BPModel.groupProgress / 45, BPModel.totalGroupProgress, 5);
    }

    [Fact]
    public void AfterTheSecondPhaseTheGameStartsOverAtPhaseOne() {
        BPModel.gamePhase = 2;
        BPModel.currentState = 50;
        BPModel.money = 5;
        // State 50 is phase 2's last state. Going on from it records completePhase 2 and resets
        // the phase, state, group, money and business 1's quantity to the start values checked
        // below.
        BPModel.GotoNextState();
        Assert.Equal(2, BPGame.instance.completePhase);
        Assert.Equal(1, BPModel.gamePhase);
        Assert.Equal(1, BPModel.currentState);
        Assert.Equal(1, BPModel.currentGroup);
        Assert.Equal(1, BPModel.realState);
        Assert.Equal(0, BPModel.money);
        Assert.Equal(1, Business(1).quantity);
    }

    /// <summary>
    /// A video adds adBoostTime to what is left, up to adLimit videos' worth; another is refused
    /// once more than adLimit - 1 are left.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BoostsStackUpToTheAdLimit(bool politics) {
        double time = double.Parse(Config.settings["adBoostTime"]);
        Assert.Equal(4, double.Parse(Config.settings["adLimit"]));
        // Both kinds of boost take the same path; only the reward, the check and the total-time
        // field differ.
        Action give = politics ? (Action)BPModel.GivePoliticsBoostReward : BPModel.GiveBusinessBoostReward;
        Func<bool> canShow = politics ? (Func<bool>)BPModel.CanShowPoliticsVideo : BPModel.CanShowBusinessVideo;
        Func<double> total = () => politics ? BPModel.adBoostTotalTime2 : BPModel.adBoostTotalTime;
        // A large current time keeps every start time far from the -1 that marks no boost.
        BPModel.currentTime = 1e9;
        give();
        Assert.Equal(time, total());
        BPModel.currentTime += time / 2;
        BPModel.UpdateAdBoostTime();
        give();
        // The second video, given halfway through, brings the total from the start to 1.5 times
        // adBoostTime.
        Assert.Equal(1.5 * time, total());
        for (int i = 0; i < 2; i++) {
            BPModel.UpdateAdBoostTime();
            Assert.True(canShow());
            give();
        }
        Assert.Equal(3.5 * time, total());
        BPModel.UpdateAdBoostTime();
        Assert.False(canShow());
        // canShow now refuses, but calling the reward anyway still adds up to the cap: the total
        // goes from 3.5 to 4 times adBoostTime.
        give();
        Assert.Equal(4 * time, total());
        BPModel.currentTime += time;
        BPModel.UpdateAdBoostTime();
        // After one more full adBoostTime the boost has run down far enough that videos are
        // allowed again, and the boost factor is still 2.
        Assert.True(canShow());
        Assert.Equal(2, politics ? BPModel.adBoost2 : BPModel.adBoost);
    }

    /// <summary>
    /// A video that doesn't finish gives no boost, says why and lets the game welcome back again.
    /// </summary>
    [Theory]
    [InlineData(ShowResult.Skipped, "skipped")]
    [InlineData(ShowResult.Failed, "failed")]
    public void AnUnfinishedVideoGivesNoBoostAndSaysWhy(ShowResult result, string why) {
        TvWindow tv = new GameObject("tv").AddComponent<TvWindow>();
        // Start is private and no engine loop runs it here, so reflection calls it to wire the
        // buttons.
        typeof(TvWindow).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tv, null);
        Advertisement.result = result;
        try {
            tv.businessBtn.onClick.Invoke();
        } finally {
            // The result goes back to Finished even if the click throws, so later tests get
            // finished videos.
            Advertisement.result = ShowResult.Finished;
        }
        Assert.Equal("No boost: the video was " + why, tv.messageTb.text);
        Assert.Equal(-1, BPModel.adBoostStartTime);
        Assert.False(BPGame.instance.videoPause);
    }

    /// <summary>
    /// 30 s away from a managed business earning 1 a second: the boosted part of the absence
    /// counts twice, also for a boost that started before the player left.
    /// </summary>
    [Theory]
    [InlineData(-1.0, 0.0, 30.0)]
    [InlineData(60000.0, 0.0, 60.0)]
    [InlineData(110000.0, 100000.0, 40.0)]
    public void AwayEarningsCountTheBoostedPartTwice(double boostTotal, double boostBeforePause, double earned) {
        double now = Utils.Now();
        Business(1).ApplyManager((ManagerModel)BPModel.managers[0]);
        Business(1).workStartTime = now - 30500;
        BPModel.pauseTime = now - 30000;
        // The pause began 30 s ago. A 60000 boost starting at the pause covers all 30 s, giving
        // 60. A 110000 boost that began 100 s before the pause covers only its first 10 s, giving
        // 20 + 20 = 40.
        BPModel.adBoostStartTime = boostTotal < 0 ? -1 : now - 30000 - boostBeforePause;
        BPModel.adBoostTotalTime = boostTotal;
        BPModel.ProgressOnReturn();
        Assert.Equal(earned, BPModel.awayEarnings, 0.05);
        // Money started at 0, so it equals the away earnings only if they were added to it.
        Assert.Equal(BPModel.awayEarnings, BPModel.money);
    }

    /// <summary>
    /// Without a manager a business finishes at most the one job it was doing.
    /// </summary>
    [Theory]
    [InlineData(false, 2500.0, 1.0, false)]
    [InlineData(true, 30500.0, 30.0, true)]
    [InlineData(false, 500.0, 0.0, true)]
    public void AwayJobsNeedAManagerBeyondTheFirst(bool manager, double away, double earned, bool working) {
        BusinessModel business = Business(1);
        BPModel.currentTime = 1e9;
        business.StartWork();
        if (manager) {
            business.ApplyManager((ManagerModel)BPModel.managers[0]);
        }
        // Jobs here take 1000: 2500 without a manager finishes only the first job, and 500
        // finishes none. With a manager, 30500 finishes 30 jobs, and the leftover 500 stays as
        // time into the next job.
        BPModel.currentTime += away;
        Assert.Equal(earned, business.ProgressOnReturn());
        Assert.Equal(working, business.isWorking);
        if (manager) {
            Assert.Equal(BPModel.currentTime - 500, business.workStartTime, 0.01);
        }
    }

    [Theory]
    [InlineData(999999.99, "999,999.99", "")]
    [InlineData(1e6, "1.000", "million")]
    [InlineData(2.5e9, "2.500", "billion")]
    [InlineData(1e12, "1.000", "trillion")]
    [InlineData(1e15, "1.000", "quadrillion")]
    public void MoneyIsShownInItsMagnitude(double money, string quantity, string text) {
        // With the invariant culture, the group separator is a comma and the decimal point is a
        // dot, whatever machine runs the test.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Dictionary<string, string> shown = Utils.FormatMoney(money);
        Assert.Equal(quantity, shown["quantity"]);
        Assert.Equal(text, shown["text"]);
    }

    [Theory]
    [InlineData(10f, 1)]
    [InlineData(25f, 2)]
    [InlineData(40f, 3)]
    [InlineData(100f, 4)]
    [InlineData(100.5f, 5)]
    public void StarsTopOutAtEachBound(float effect, int stars) {
        // Effects of exactly 10, 25, 40 and 100 still get 1 to 4 stars; just past 100 gives 5.
        Assert.Equal(stars, Utils.CalculateNumStars(effect));
    }

    [Fact]
    public void ASavedGameLoadsBack() {
        // 200 is enough to pay for both the first manager and the first upgrade.
        BPModel.money = 200;
        Assert.True(BPModel.HireManager(1));
        Assert.True(BPModel.BuyUpgrade(1));
        BPModel.money = 123.5;
        BPModel.totalMoney = 456;
        BPModel.currentGroup = 2;
        BPModel.groupProgress = 3;
        BPModel.adBoostStartTime = Utils.Now();
        BPModel.adBoostTotalTime = 5000;
        Business(6).buyQuantity = 12;
        Business(6).Buy();
        ((EndorsementModel)BPModel.endorsements[0]).Buy();
        ((ActivityModel)BPModel.activities[0]).StartWork();
        SaveLoad.Save();

        // Fresh picks a new folder, so the save's folder is kept and then restored before loading.
        string folder = Application.persistentDataPath;
        Fresh();
        Application.persistentDataPath = folder;
        SaveLoad.Load();
        // Load only fills SaveLoad.data; Init then builds the model from it.
        BPModel.Init();
        Assert.Equal(123.5, BPModel.money);
        Assert.Equal(456, BPModel.totalMoney);
        Assert.Equal(1, BPModel.currentState);
        Assert.Equal(2, BPModel.currentGroupId);
        Assert.Equal(3, BPModel.groupProgress);
        Assert.Equal(5000, BPModel.adBoostTotalTime);
        Assert.Equal(12, Business(6).quantity);
        Assert.Equal(1, Business(6).level);
        Assert.True(Business(1).hasRunningManager);
        // Upgrade 1, bought before the save, is checked as an earnings multiplier of 3 on business
        // 1.
        Assert.Equal(3, Business(1).upgradeEarningsMultiplier);
        // The endorsement bought before saving shows as an activity boost of 10 after loading.
        Assert.Equal(10, BPModel.activityBoost);
        Assert.Equal(3 * 1.25f, ((ActivityModel)BPModel.activities[0]).price);
        Assert.Equal(10, BPModel.stateBusinesses.Count);
    }

    [Fact]
    public void ASaveThatFailsKeepsTheOldSaveAndSaysSo() {
        BPModel.money = 123.5;
        Assert.True(SaveLoad.Save());
        BPModel.money = 999;
        // A string that names no upgrade makes this save fail.
        BPModel.upgrades.Add("not an upgrade");
        Assert.False(SaveLoad.Save());
        SaveLoad.Load();
        // The failed save left the file from the first save, with money 123.5 and one activity
        // entry per activity.
        Assert.Equal(123.5, SaveLoad.data.money);
        Assert.Equal(BPModel.activities.Count, SaveLoad.data.activityQuantities.Length);
    }

    [Fact]
    public void TheDataReadsTheSameWhereACommaIsTheDecimalPoint() {
        // The time is read under the culture the test run started with, to compare against under
        // de-DE.
        float time = ((ActivityModel)BPModel.activities[0]).totalTime;
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try {
            Fresh();
            // 1.02 instead of 102 shows that a dot in the data is still read as the decimal point
            // under de-DE.
            Assert.Equal(1.02f, ((StateModel)BPModel.states[1]).politicsSpeed);
            Assert.Equal(time, ((ActivityModel)BPModel.activities[0]).totalTime);
        }
        finally {
            // The culture is restored even when an assertion fails, because CurrentCulture is
            // shared by later tests.
            CultureInfo.CurrentCulture = culture;
        }
    }

    /// <summary>
    /// A saved state out of 1..50 (as saved while a phase was won) loads as phase 2's first state.
    /// </summary>
    [Theory]
    [InlineData(7, 7, 2, 1)]
    [InlineData(51, 1, 1, 2)]
    [InlineData(0, 1, 1, 2)]
    public void LoadKeepsAStateInRangeAndSendsOthersToPhaseTwo(int saved, int state, int group, int phase) {
        SaveLoad.Save();
        // The save file is edited on disk between Save and Load, so only Load's handling of the
        // state is tested.
        Play.EditSave(Application.persistentDataPath, d => { d.currentState = saved; d.currentGroup = 2; d.groupProgress = 3; });
        SaveLoad.Load();
        Assert.Equal(state, SaveLoad.data.currentState);
        Assert.Equal(group, SaveLoad.data.currentGroup);
        Assert.Equal(phase, SaveLoad.data.gamePhase);
        // A state outside the range also resets the group to 1 and the progress to 0; state 7
        // keeps group 2 and progress 3.
        Assert.Equal(state == saved ? 3 : 0, SaveLoad.data.groupProgress);
    }
}
