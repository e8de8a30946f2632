/*
 * Plays the example end to end, one game process per Session, driving it with text commands (wait,
 * call, click by listed index) and reading the printed screen through Text and Dollars. A test
 * either starts a fresh folder, which begins a new game behind its welcome and loading screens, or
 * uses Loaded, which copies one shared new-game save, edits its GameData first and closes the
 * welcome window. Where a test checks the save after playing, it calls Play.Save after the using
 * block, once Dispose has sent quit and waited for the process to exit. Most tests run Fast first
 * so that fills and activities end within the short waits they use.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
using static Session;

/// <summary>
/// One short test for each job that the game offers, played through the example.
/// </summary>
public class JobTests {
    /// <summary>
    /// Prefix of the business rows; a test adds the row number and a child path, as Row + "3/box",
    /// and row 3 is the Hot Dog Cart in the first state's list below.
    /// </summary>
    const string Row = "business/grid/BusinessRow(Clone)#";
    /// <summary>
    /// Start button of the first activity row under local politics; each click of it costs money
    /// and adds progress to the current group.
    /// </summary>
    const string Shake = "localPolitics/grid/ActivityRow(Clone)#1/startBtn";
    // Four toggles make fill and activity times 100 times shorter.
    static readonly string[] Fast = Enumerable.Repeat("call BPModel.ToggleSpeed", 4).ToArray();

    /// <summary>
    /// Moves the save to the start of a state: with no business active, the game builds that
    /// state's businesses.
    /// </summary>
    static void To(GameData d, int state) {
        d.currentState = state;
        // Only the owned and active businesses are cleared, so money, group progress and every
        // other field keep whatever the caller set.
        Array.Clear(d.isActive);
        Array.Clear(d.businessQuantities);
    }

    /// <summary>
    /// A fresh folder has no save, so the game starts new: state one's ten businesses with one
    /// Lemonade Stand owned, no money, and a loading cover that hides the rows and the greeting for
    /// about a second.
    /// </summary>
    [Fact]
    public void NewGameListsStateOneAndGreets() {
        using (Session g = new Session(Play.NewFolder())) {
            g.Do("wait 0.2");
            string s = g.Show();
            // Takes the name of every business row in screen order, so the expected array checks
            // both the order and the count of ten.
            string[] names = Regex.Matches(s, @"BusinessRow\(Clone\)#\d+/nameTb: (.*)").Select(m => m.Groups[1].Value.Trim()).ToArray();
            Assert.Equal(new[] { "Lemonade Stand", "Soda Stand", "Hot Dog Cart", "Car Wash", "Pizza Parlor", "Bowling Alley", "Movie Theater", "Shopping Mall", "Bank", "Oil Company" }, names);
            Assert.Equal("1", Text(s, Row + "1/quantityTb"));
            Assert.Equal("0", Text(s, Row + "2/quantityTb"));
            Assert.Equal("$0.00", Text(s, "header/moneyTb"));
            Assert.Contains("loading: Loading...", s);
            // The box is listed but marked as covered, which is the one state that Session.Click
            // waits out instead of clicking.
            Assert.Contains(Row + "1/box (under the loading cover)", s);
            Assert.DoesNotContain("Hello Son", s);
            g.Do("wait 1.2");
            s = g.Show();
            Assert.DoesNotContain("loading:", s);
            Assert.Contains("business/box/bodyTb: Hello Son", s);
            // The box line now ends with no state in parentheses, so the cover has gone and the
            // box can be clicked.
            Assert.Matches(@"\] " + Regex.Escape(Row + "1/box") + "\r?\n", s);
        }
    }

    /// <summary>
    /// One Lemonade Stand run takes about a second (1.2 s is waited) and pays $1.00; while it
    /// fills, the box is disabled and a second click is refused.
    /// </summary>
    [Fact]
    public void RunBusinessEarnsAfterItsFill() {
        using (Session g = new Session(Play.NewFolder())) {
            Assert.Contains("clicked box", g.Click(Row + "1/box"));
            Assert.Contains("can't click: disabled", g.Click(Row + "1/box"));
            // Screen holds the show that the second Click read before trying, which already had
            // the box disabled.
            Assert.Contains(Row + "1/box (disabled)", g.Screen);
            Assert.Equal("$0.00", Text(g.Screen, "header/moneyTb"));
            g.Do("wait 1.2");
            string s = g.Show();
            Assert.Equal("$1.00", Text(s, "header/moneyTb"));
            // No parenthesized state follows the box any more, so it is enabled again after
            // paying.
            Assert.DoesNotContain(Row + "1/box (", s);
        }
    }

    [Fact]
    public void BuyRaisesQuantityLevelsAndMultiplies() {
        using (Session g = Loaded(d => { d.money = 10000; d.businessQuantities[1] = 9; })) {
            g.Click(Row + "3/box");
            string s = g.Show();
            // The Hot Dog Cart fills in 4 seconds before the tenth one is bought.
            Assert.Equal("00:00:04", Text(s, Row + "3/bar/timeTb"));
            double price = Dollars(s, Row + "3/buyButton/moneyTb");
            // Price of the tenth unit at 9 owned: 250 × 1.09^9 ≈ 250 × 2.1719 ≈ $542.97.
            Assert.Equal(250 * Math.Pow(1.09, 9), price, 0.01);
            g.Click(Row + "3/buyButton");
            s = g.Show();
            Assert.Equal("10", Text(s, Row + "3/quantityTb"));
            // 10000 − 542.97 leaves about $9,457.03; the 0.011 tolerance allows for both values
            // being shown rounded to cents.
            Assert.Equal(10000 - price, Dollars(s, "header/moneyTb"), 0.011);
            Assert.Contains("levelBoxSubheaderTb: Hot Dog Cart Speed x2", s);
            // Reaching 10 owned gives the Speed x2 level, so the 4-second fill becomes 2 seconds.
            Assert.Equal("00:00:02", Text(s, Row + "3/bar/timeTb"));
            g.Do("call BPGame.ToggleMultiplier");
            s = g.Show();
            Assert.Equal("x10", Text(s, Row + "3/buyButton/multiTb"));
            // With the x10 multiplier, the price covers units 11 to 20, 250 × 1.09^i for i = 10 to
            // 19, about $8,992; the tolerance is relative because the shown value is rounded.
            double ten = Enumerable.Range(10, 10).Sum(i => 250 * Math.Pow(1.09, i));
            Assert.Equal(ten, Dollars(s, Row + "3/buyButton/moneyTb"), ten * 1e-4);
            // Click still returns the game's output when the button is disabled, so the refusal
            // can be asserted.
            Assert.Contains("can't click: disabled", g.Click(Row + "10/bigBuyButton"));
        }
    }

    [Fact]
    public void ManagerTakesSalaryAndRunsTheBusiness() {
        // The session is declared outside the using block so that g.Folder can still be read after
        // Dispose.
        Session g = Loaded(d => d.money = 1000);
        using (g) {
            g.Do("call BPGame.MenuItemSelected managers");
            g.Click("ManagerRow(Clone)#1/hireBtn");
            // Screen is the show Click read before hiring, so the second manager was already not
            // interactable at $1000.
            Assert.Contains("ManagerRow(Clone)#2/hireBtn (not interactable)", g.Screen);
            string s = g.Show();
            // The first manager costs $50, taking $1000 down to $950.
            Assert.Equal("$950.00", Text(s, "header/moneyTb"));
            Assert.DoesNotContain("ManagerRow(Clone)#1/hireBtn", s);
            g.Do(Fast);
            g.Do("call BPGame.CloseAll", "wait 0.3");
            // With no box clicked, money rising by at least $2 means the manager ran the $1
            // business at least twice; the screen is the failure message.
            Assert.True(Dollars(g.Show(), "header/moneyTb") >= 952, g.Screen);
        }
        Assert.True(Play.Save(g.Folder).managers[0]);
    }

    [Fact]
    public void UpgradeTriplesEarnings() {
        // The first upgrade costs $150 (1000 to 850) and triples the Lemonade Stand's pay from
        // $1.00 to $3.00, so one run afterwards gives $853.00.
        using (Session g = Loaded(d => d.money = 1000)) {
            g.Do("call BPGame.MenuItemSelected upgrades");
            Assert.Equal("Lemonade Stand Profit x3", Text(g.Show(), "UpgradeRow(Clone)#1/descriptionTb"));
            g.Click("UpgradeRow(Clone)#1/hireBtnObject/buyBtn");
            string s = g.Show();
            Assert.Equal("$850.00", Text(s, "header/moneyTb"));
            Assert.DoesNotContain("UpgradeRow(Clone)#1/hireBtnObject/buyBtn", s);
            g.Do("call BPGame.CloseAll");
            Assert.Equal("$3.00", Text(g.Show(), Row + "1/earningsTb"));
            g.Do(Fast);
            g.Click(Row + "1/box");
            g.Do("wait 0.2");
            Assert.Equal("$853.00", Text(g.Show(), "header/moneyTb"));
        }
    }

    [Fact]
    public void SupporterBoostsActivities() {
        Session g = Loaded(d => d.money = 1000);
        using (g) {
            g.Do("call BPGame.MenuItemSelected endorsements");
            string s = g.Show();
            // The second supporter is priced at $500 and tied to Arizona, and its name is not
            // shown.
            Assert.Equal("$500.00 , Arizona", Text(s, "SupporterRow(Clone)#2/priceTb"));
            Assert.DoesNotContain("SupporterRow(Clone)#2/nameTb", s);
            Assert.Equal("+0%", Text(s, "footer/star/boostTb"));
            g.Click("SupporterRow(Clone)#1/hireBtnObject/hireBtn");
            s = g.Show();
            // The first supporter costs $10 and adds the +10% boost shown on the footer star.
            Assert.Equal("$990.00", Text(s, "header/moneyTb"));
            Assert.DoesNotContain("SupporterRow(Clone)#1/hireBtnObject/hireBtn", s);
            // Only the hired supporter gets the ribbon.
            Assert.Contains("SupporterRow(Clone)#1/ribbon [ribbon]", s);
            Assert.DoesNotContain("SupporterRow(Clone)#2/ribbon", s);
            Assert.Equal("+10%", Text(s, "footer/star/boostTb"));
            g.Do(Fast);
            g.Do("call BPGame.MenuItemSelected localPolitics");
            g.Click(Shake);
            // Fast divides the 4-second activity by 100, so 0.04 s, well within the 0.4 s waited.
            g.Do("wait 0.4");
            Assert.Contains("localPolitics/groupBarFront [] fill 0.22", g.Show());
        }
        // The saved group progress after the one boosted activity is 1.1, checked to four decimal
        // places.
        Assert.Equal(1.1f, Play.Save(g.Folder).groupProgress, 4);
    }

    [Fact]
    public void ActivitiesConvinceGroupsAndWinTheState() {
        // Group 3 is shown as Retirees and starts with progress 10.
        using (Session g = Loaded(d => { d.money = 1000; d.currentGroup = 3; d.groupProgress = 10; })) {
            g.Do("call BPGame.MenuItemSelected localPolitics");
            g.Click(Shake);
            string s = g.Show();
            Assert.Equal("Retirees", Text(s, "localPolitics/groupTb"));
            Assert.Equal("$997.00", Text(s, "header/moneyTb"));
            // One click costs $3 and raises the next price to $3.75.
            Assert.Equal("$3.75", Text(s, "ActivityRow(Clone)#1/priceTb"));
            Assert.Equal("00:00:04", Text(s, "ActivityRow(Clone)#1/timer/timeLeftTb"));
            g.Do(Fast);
            g.Do("wait 0.4");
            Assert.Contains("localPolitics/groupBarFront [] fill 0.92", g.Show());
            g.Click(Shake);
            g.Do("wait 0.4");
            // The second activity fills the group and opens the convinced window.
            Assert.Equal("Alabama's Retirees are now your voters", Text(g.Show(), "convincedWindow/window/bodyTb"));
            g.Do("call BPGame.CloseConvincedWindow");
            s = g.Show();
            // Closing the convinced window opens the state-complete window, whose crest for state
            // 1 is crest0, one less than the state number.
            Assert.StartsWith("You won Alabama.", Text(s, "stateCompleteWindow/window/bodyTb"));
            Assert.Contains("stateCompleteWindow/window/crestImage [crests/crest0]", s);
            g.Do("call BPGame.CloseStateWindow", "call BPGame.CloseAll");
            s = g.Show();
            // After the state windows close, state two (AK) has its own businesses, with one Paper
            // Route owned, and money starts again at $0.00.
            Assert.Equal("Paper Route", Text(s, Row + "1/nameTb"));
            Assert.Equal("1", Text(s, Row + "1/quantityTb"));
            Assert.DoesNotContain("Lemonade Stand", s);
            Assert.Equal("$0.00", Text(s, "header/moneyTb"));
            Assert.Equal("AK", Text(s, "header/stateTb"));
        }
    }

    [Fact]
    public void LastStateWinsThePhase() {
        // State 50, group 4 at progress 499: one activity finishes the last group of the last
        // state.
        Session g = Loaded(d => { To(d, 50); d.money = 1000; d.currentGroup = 4; d.groupProgress = 499; });
        using (g) {
            g.Do(Fast);
            g.Do("call BPGame.MenuItemSelected localPolitics");
            g.Click(Shake);
            g.Do("wait 0.6");
            Assert.Equal("Wyoming's Tech Workers are now your voters", Text(g.Show(), "convincedWindow/window/bodyTb"));
            g.Do("call BPGame.CloseConvincedWindow");
            string s = g.Show();
            Assert.StartsWith("You won Wyoming.", Text(s, "stateCompleteWindow/window/bodyTb"));
            // Crest index is the state number minus one: 50 gives crest49.
            Assert.Contains("stateCompleteWindow/window/crestImage [crests/crest49]", s);
            g.Do("call BPGame.CloseStateWindow");
            // Closing the last state's window opens the phase-complete window instead of moving to
            // a next state.
            Assert.Equal("You won / GOP Nomination! Time to start a new phase!", Text(g.Show(), "phaseCompleteWindow/window/bodyTb"));
        }
        GameData save = Play.Save(g.Folder);
        Assert.Equal(2, save.gamePhase);
        // The save moves to phase 2 and back to state 1.
        Assert.Equal(1, save.currentState);
    }

    [Fact]
    public void MapColorsStatesAndOpensPolitics() {
        // With state 3 current, states 1 and 2 are the ones before it.
        using (Session g = Loaded(d => To(d, 3))) {
            g.Do("call BPGame.ToggleCrest");
            string s = g.Show();
            // Each check ends with a newline so that it matches a whole line: state1 and state2
            // carry a colour after their sprite name, state3 none.
            Assert.Contains("map/states/state1 [state1] #6FD416\n", s);
            Assert.Contains("map/states/state2 [state2] #D23B3B\n", s);
            Assert.Contains("map/states/state3 [state3]\n", s);
            Assert.Equal("Arizona", Text(s, "map/nameTb"));
            Assert.Equal("7.2M", Text(s, "map/populationTb"));
            Assert.Equal("Sunshine and canyons", Text(s, "map/likesTb"));
            Assert.Equal("GOP Nomination", Text(s, "map/phaseTb"));
            // The map crest for state 3 is crest2, one less than the state number.
            Assert.Contains("map/crest [crests/crest2]", s);
            g.Click("map/states/state9");
            // After clicking the map object state9, local politics shows a total labelled with
            // Arizona.
            Assert.Equal("ARIZONA, TOTAL", Text(g.Show(), "localPolitics/totalTb"));
        }
    }

    [Fact]
    public void ProfileTotalsAndMuteKept() {
        // The session is declared outside the using block because the save and a second process
        // are checked after Dispose.
        Session g = Loaded(d => { To(d, 3); d.totalMoney = 1234.5; d.endorsements[0] = true; });
        using (g) {
            g.Do("call BPGame.ToggleProfile");
            string s = g.Show();
            // Total money is shown with a thousands separator and cents.
            Assert.Equal("$1,234.50", Text(s, "profile/moneyTb"));
            Assert.Equal("2/50 States", Text(s, "profile/stateTb"));
            Assert.Equal("1/10 Supporters", Text(s, "profile/endorsementTb"));
            Assert.Equal("21/1000 Businesses", Text(s, "profile/businessTb"));
            Assert.Contains("soundImage [sfxOnSprite]", s);
            g.Click("profile/soundButton");
            Assert.Contains("soundImage [sfxOffSprite]", g.Show());
            Assert.Contains("musicImage [musicOnSprite]", g.Screen);
            g.Click("profile/musicButton");
            Assert.Contains("musicImage [musicOffSprite]", g.Show());
        }
        Assert.True(Play.Save(g.Folder).muteSfx);
        Assert.True(Play.Save(g.Folder).muteMusic);
        // A new process in the same folder must restore both muted settings from the save.
        string again = Play.Run(g.Folder, "call BPGame.ToggleProfile", "show");
        Assert.Contains("soundImage [sfxOffSprite]", again);
        Assert.Contains("musicImage [musicOffSprite]", again);
    }

    [Fact]
    public void MenuStarsBlinkAndFooterToggles() {
        using (Session g = Loaded(d => d.money = 1000)) {
            // Five pairs of a 0.12 s wait and a show, run as one batch, so the output holds five
            // screens.
            string[] fiveShows = Enumerable.Repeat(new[] { "wait 0.12", "show" }, 5).SelectMany(c => c).ToArray();
            // The menu button sprite blinks: it is menuButton1 in at least one screen and at most
            // four of the five.
            Assert.InRange(Regex.Matches(g.Do(fiveShows), @"menuButtonImage \[menuButton1\]").Count, 1, 4);
            g.Do("call BPGame.ToggleMenu");
            string shows = g.Do(fiveShows);
            int on = Regex.Matches(shows, @"menu/managersStar \[managersStar\]").Count;
            Assert.InRange(on, 1, 4);
            foreach (string star in new[] { "upgradesStar", "localPoliticsStar", "endorsementsStar" }) {
                // The four menu stars blink in step, so each appears in as many screens as the
                // managers star.
                Assert.Equal(on, Regex.Matches(shows, "menu/" + star + " ").Count);
            }
            Assert.DoesNotContain("[menuButton1]", shows);
            g.Do("call BPGame.ToggleMenu");
            string back = g.Show();
            Assert.Contains(Row + "1/nameTb", back);
            // Multiline mode: after the menu is closed, no line of the screen starts with menu/.
            Assert.DoesNotMatch("(?m)^menu/", back);
            g.Do("call BPGame.MenuItemSelected localPolitics");
            // The footer star switches between local politics and endorsements, and only one of
            // their grids is shown at a time.
            g.Click("footer/star");
            Assert.Contains("endorsements/grid/SupporterRow", g.Show());
            Assert.DoesNotContain("localPolitics/grid", g.Screen);
            g.Click("footer/star");
            Assert.Contains("localPolitics/grid/ActivityRow", g.Show());
            Assert.DoesNotContain("endorsements/grid", g.Screen);
        }
    }

    [Fact]
    public void HelpShowsHeaderAndBody() {
        // Both help topics are shown in one batch in a new folder, so each header and body is
        // asserted within the whole output.
        string s = Play.Run(Play.NewFolder(), "call BPGame.ShowHelp business", "show", "call BPGame.ShowHelp map", "show");
        Assert.Contains("helpWindow/window/headerTb: Businesses", s);
        Assert.Contains("helpWindow/window/bodyTb: Tap a business to run it", s);
        Assert.Contains("helpWindow/window/headerTb: Map", s);
        Assert.Contains("helpWindow/window/bodyTb: Won states are green", s);
    }

    /// <summary>
    /// Each TV click for businesses adds 4 hours of 2x pay; four clicks reach 16 hours and then
    /// disable the button.
    /// </summary>
    [Fact]
    public void TvBoostDoublesUpToTheLimit() {
        using (Session g = new Session(Play.NewFolder())) {
            g.Do("call BPGame.OpenTv");
            g.Click("tvWindow/window/businessBtn");
            string s = g.Show();
            Assert.Equal("Enjoy your 2x boost!", Text(s, "tvWindow/window/messageTb"));
            Assert.Equal("04:00:00", Text(s, "footer/tvTimeTb"));
            Assert.Equal("2x $1.00", Text(s, Row + "1/earningsTb"));
            g.Do(Fast);
            g.Click(Row + "1/box");
            g.Do("wait 0.2");
            // One Fast run of the first business pays $2.00 instead of $1.00 under the boost.
            Assert.Equal("$2.00", Text(g.Show(), "header/moneyTb"));
            for (int i = 0; i < 3; i++) {
                Assert.Contains("clicked", g.Click("tvWindow/window/businessBtn"));
            }
            s = g.Show();
            // 16:00:00 or a few seconds less, since the timer may have ticked between clicks and
            // the show.
            Assert.Matches("^(16:00:00|15:59:5[0-9])$", Text(s, "footer/tvTimeTb"));
            Assert.Contains("tvWindow/window/businessBtn (not interactable)", s);
            g.Click("tvWindow/window/politicsBtn");
            // The politics boost has its own timer, which starts at 4 hours.
            Assert.Equal("04:00:00", Text(g.Show(), "footer/tvTimeTb2"));
        }
    }

    [Fact]
    public void SaveAndWelcomeBack() {
        string folder = Play.NewFolder();
        using (Session g = new Session(folder)) {
            g.Do("call BPGame.OpenTv");
            g.Click("tvWindow/window/businessBtn");
            g.Click(Row + "1/box");
            // The save is read while the game still runs, so clicking the box must already have
            // written the working flag.
            Assert.True(Play.Save(folder).isWorking[0]);
            // Pausing for 1.2 s is reported as one or two seconds away; the business run that
            // ended meanwhile earns $2.00 under the TV boost.
            g.Do("pause", "wait 1.2", "resume");
            string s = g.Show();
            Assert.Matches(@"welcome/content/youTb: You were on holiday for / 00:00:0[12] /  / You earned", s);
            Assert.Equal("$2.00", Text(s, "welcome/content/moneyTb"));
            Assert.StartsWith("in Alabama", Text(s, "welcome/content/stateTb"));
        }
        // A new process in the same folder shows the welcome window again.
        string again = Play.Run(folder, "show");
        Assert.Contains("welcome/content/youTb: You were on holiday for", again);
        Assert.Contains("welcome/content/stateTb: in Alabama", again);
    }

    [Fact]
    public void TutorialLeadsThePlayer() {
        const string Box = "business/box/bodyTb";
        string folder = Play.NewFolder();
        using (Session g = new Session(folder)) {
            // Fast comes first so that the first run ends at once and the next step of the
            // tutorial appears.
            g.Do(Fast);
            g.Click(Row + "1/box");
            Assert.StartsWith("That's right!", Text(g.Show(), Box));
            // Presses of the button listed as [0] advance the tutorial; five reach the buy step
            // and twenty more reach the expand step.
            g.Do(Enumerable.Repeat("click 0", 5).ToArray());
            Assert.StartsWith("Nicely done! Now tap on the big blue button", Text(g.Show(), Box));
            g.Click(Row + "1/buyButton");
            Assert.StartsWith("Woah! You doubled the profit!", Text(g.Show(), Box));
            g.Do(Enumerable.Repeat("click 0", 20).ToArray());
            Assert.StartsWith("Great! Let's expand our empire", Text(g.Show(), Box));
            g.Click(Row + "2/bigBuyButton");
            Assert.StartsWith("Now you got it!", Text(g.Show(), Box));
        }
        Play.EditSave(folder, d => { d.money = 9000; d.businessQuantities[1] = 1; });
        // A loaded game starts no tutorial, so it is started as a new game's loading does.
        using (Session g = new Session(folder)) {
            g.Do("call BPGame.CloseAll", "call Tutorial.ShowStartTutorial");
            g.Click(Row + "1/box");
            Assert.StartsWith("Tired of tapping? Hire a manager", Text(g.Show(), Box));
            g.Do("call BPGame.MenuItemSelected managers");
            Assert.StartsWith("Managers run your businesses", Text(g.Show(), "managers/box/bodyTb"));
            // Hiring a manager closes the managers tip, so no tip box is left on screen.
            g.Click("ManagerRow(Clone)#3/hireBtn");
            Assert.DoesNotContain("box/bodyTb", g.Show());
            g.Do("call BPGame.MenuItemSelected upgrades");
            Assert.StartsWith("Upgrades speed up", Text(g.Show(), "upgrades/box/bodyTb"));
            g.Do("call BPGame.MenuItemSelected endorsements");
            Assert.StartsWith("Supporters boost", Text(g.Show(), "endorsements/box/bodyTb"));
            g.Do("call BPGame.MenuItemSelected localPolitics");
            Assert.StartsWith("Do political activities", Text(g.Show(), "localPolitics/box/bodyTb"));
            g.Do("call BPGame.MenuItemSelected upgrades");
            // Each later tip is shown only on the first visit, so a second visit to upgrades shows
            // none.
            Assert.DoesNotContain("box/bodyTb", g.Show());
        }
    }

    [Fact]
    public void LinksGoToThePlatform() {
        // Links are printed rather than opened: the site and the first social link through
        // OpenURL, the rest through ExternalEval calls to window.open.
        string s = Play.Run(Play.NewFolder(), "call BPGame.GotoSite", "call BPGame.GotoTwitter", "call BPGame.GotoFacebook", "call BPGame.GotoGooglePlay", "call BPGame.GotoAppStore");
        Assert.Contains("OpenURL: http://www.examplegamestudio.example", s);
        Assert.Contains("OpenURL: twitter://user?screen_name=examplegamestudio", s);
        Assert.Contains("ExternalEval: window.open('http://www.facebook.com/ExampleGameStudio','_blank');", s);
        Assert.Contains("ExternalEval: window.open('https://play.google.com/store/apps/details?id=", s);
        Assert.Contains("ExternalEval: window.open('https://itunes.apple.com/", s);
    }

    [Fact]
    public void PurchaseEffectFallsAndGoes() {
        using (Session g = Loaded(d => d.money = 100)) {
            Assert.DoesNotContain("Particle(Clone)", g.Show());
            g.Click(Row + "1/buyButton");
            // One buy spawns four particle objects under effectHolder, all of which are gone 4
            // seconds later.
            Assert.Equal(4, Regex.Matches(g.Show(), @"effectHolder/Particle\(Clone\)#\d/image \[particle0\]").Count);
            g.Do("wait 4");
            Assert.DoesNotContain("Particle(Clone)", g.Show());
        }
    }

    [Fact]
    public void SpeedDividesTimes() {
        using (Session g = Loaded(d => d.businessQuantities[1] = 1)) {
            g.Do("call BPGame.MenuItemSelected localPolitics");
            // Five toggles go round once (x1, x2, x5, x10, x100); the sixth leaves x2.
            foreach (string time in new[] { "00:00:36", "00:00:18", "00:00:08", "00:00:04", "00:00:01", "00:00:36" }) {
                // Activity 3 takes 36 s, and a divided time is rounded up to whole seconds: 36/5 =
                // 7.2 gives 8, 36/10 = 3.6 gives 4, 36/100 = 0.36 gives 1.
                Assert.Equal(time, Text(g.Show(), "ActivityRow(Clone)#3/timeTb"));
                g.Do("call BPModel.ToggleSpeed");
            }
            g.Do("call BPGame.CloseAll");
            g.Click(Row + "3/box");
            // The loop ends at x2, so the 4-second Hot Dog Cart fill shows as 2 seconds.
            Assert.Equal("00:00:02", Text(g.Show(), Row + "3/bar/timeTb"));
        }
    }

    [Fact]
    public void HeaderFollowsMoneyStateAndBars() {
        using (Session g = Loaded(d => { d.money = 100; d.groupProgress = 4; })) {
            string s = g.Show();
            Assert.Equal("$100.00", Text(s, "header/moneyTb"));
            Assert.Equal("AL", Text(s, "header/stateTb"));
            Assert.Contains("header/crest [crests/crest0]", s);
            // With group progress 4 the back bar fills to 0.27, while the front bar starts empty.
            Assert.Contains("header/barBack [] fill 0.27", s);
            Assert.Contains("header/barFront [] fill 0.00", s);
            g.Do(Fast);
            g.Do("call BPGame.MenuItemSelected localPolitics");
            g.Click(Shake);
            g.Do("wait 0.4", "call BPGame.CloseAll");
            s = g.Show();
            Assert.Equal("$97.00", Text(s, "header/moneyTb"));
            Assert.Contains("header/barBack [] fill 0.33", s);
            // One $3 activity brings both header bars to 0.33.
            Assert.Contains("header/barFront [] fill 0.33", s);
        }
    }
}
