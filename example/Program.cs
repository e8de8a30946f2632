// The engine's host part: builds the objects that the game's scene would hold, runs the frames and
// lets a person play the game as text. Commands, one a line: show, click N, call Class.Method [arg],
// wait S, pause, resume, quit.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main builds the scene, runs frames, then reads commands until the line quit or the end of input,
/// and runs a short stretch of frames after each non-empty command so that timers, coroutines and
/// destroyed objects catch up before the next one.
/// </summary>
public static class Program {
    /// <summary>
    /// canvas is the root of everything show prints; prefabs is an inactive root for row templates,
    /// so nothing under it runs or gets printed.
    /// </summary>
    static GameObject canvas, prefabs;
    /// <summary>
    /// Buttons numbered in the order the last show printed them; click N indexes this list, so the
    /// numbers stay those of the last show even after the screen changes.
    /// </summary>
    static List<Button> shown = new List<Button>();

    public static void Main(string[] args) {
        // The first argument, if given, picks the save folder; CreateDirectory does nothing when
        // the folder already exists.
        Application.persistentDataPath = args.Length > 0 ? args[0] : Environment.CurrentDirectory;
        Directory.CreateDirectory(Application.persistentDataPath);
        BuildScene();
        // The rows that the first frame makes start on the second.
        Frames(0.2);
        // Zero seconds still runs exactly one frame, because Frames checks the time only after
        // each frame.
        Frames(0);
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") {
            // Empty entries are dropped, so "click   3" gives the two words click and 3.
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) {
                continue;
            }
            // Bad numbers, a missing argument or an unknown class land here, and so does a failure
            // inside a called method: reflection wraps that one in an outer exception, so its
            // inner message is the one printed.
            try {
                Run(words);
            } catch (Exception e) {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
            // About three frames of at least 20 ms each, enough for a clicked button's effects to
            // show up at the next show.
            Frames(0.05);
        }
        // Sends OnApplicationQuit to the running scripts, as the game's exit would.
        Engine.ApplicationQuit();
    }

    static void Run(string[] words) {
        switch (words[0]) {
            case "show":
                shown.Clear();
                Show(canvas.transform, "");
                break;
            case "click":
                // An N outside the last show's list throws, and Main prints the error.
                Button button = shown[int.Parse(words[1])];
                // Checked again at click time, because the state may have changed since show
                // printed it.
                string why = Blocked(button);
                if (why != null) {
                    Console.WriteLine("can't click: " + why);
                } else {
                    Console.WriteLine("clicked " + button.gameObject.name);
                    // Listeners run in the order they were added, the editor-wired ones from
                    // BuildScene included.
                    button.onClick.Invoke();
                }
                break;
            case "call":
                // Words after the method name become its arguments; a method that returns nothing
                // prints nothing after its name.
                Console.WriteLine("called " + words[1] + " " + Call(words[1], words.Skip(2).ToArray()));
                break;
            case "wait":
                // The invariant culture makes "0.5" parse with a dot whatever the machine's
                // locale.
                Frames(double.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "pause":
            case "resume":
                // The command word doubles as the message: "pause" sends true and prints "paused",
                // "resume" sends false and prints "resumed".
                Engine.ApplicationPause(words[0] == "pause");
                Console.WriteLine(words[0] + "d");
                break;
            default:
                Console.WriteLine("commands: show, click N, call Class.Method [arg], wait S, pause, resume, quit");
                break;
        }
    }

    /// <summary>
    /// Runs frames in real time for the given seconds, at least one.
    /// </summary>
    static void Frames(double seconds) {
        // total bounds the whole call; frame measures each delta, so a delta covers the 20 ms
        // sleep plus the previous frame's work. Frames(0.2) gives about ten frames and moves
        // Time.time by about 0.2.
        Stopwatch total = Stopwatch.StartNew();
        Stopwatch frame = Stopwatch.StartNew();
        do {
            Thread.Sleep(20);
            float delta = (float)frame.Elapsed.TotalSeconds;
            frame.Restart();
            Engine.RunFrame(delta);
        } while (total.Elapsed.TotalSeconds < seconds);
    }

    /// <summary>
    /// As the scene's buttons wired in the editor do: a public method of a game class, on its
    /// instance when it has one.
    /// </summary>
    static object Call(string name, string[] args) {
        // "BPGame.ToggleMenu" splits into the class name, looked up in the game's assembly, and
        // the method name.
        string[] parts = name.Split('.');
        Type type = typeof(BPGame).Assembly.GetType(parts[0]);
        // The first public method, static or instance, with that name and at least as many
        // parameters as words given; with none, First throws.
        MethodInfo method = type.GetMethods().First(m => m.Name == parts[1] && m.GetParameters().Length >= args.Length);
        FieldInfo instance = type.GetField("instance", BindingFlags.Public | BindingFlags.Static);
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = new object[parameters.Length];
        for (int i = 0; i < parameters.Length; i++) {
            // Given words are converted to the parameter types, so "3" becomes int 3; parameters
            // left over take their declared defaults, so (int a, bool b = false) called with "3"
            // gets 3 and false.
            values[i] = i < args.Length ? Convert.ChangeType(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
        }
        // Instance methods run on the class's static instance field.
        return method.Invoke(method.IsStatic ? null : instance.GetValue(null), values);
    }

    /// <summary>
    /// Returns why a click would not reach the button, or null; the checks run in this order, so
    /// the loading cover is reported even for an inactive button.
    /// </summary>
    static string Blocked(Button button) {
        // The loading cover lies over the whole screen until the game removes it.
        if (BPGame.instance.loading) {
            return "under the loading cover";
        }
        if (!button.gameObject.activeInHierarchy) {
            return "inactive";
        }
        if (!button.enabled) {
            return "disabled";
        }
        return button.interactable ? null : "not interactable";
    }

    /// <summary>
    /// Walks depth first from node, printing texts, images and buttons with their slash paths; an
    /// inactive object ends the walk for its whole subtree.
    /// </summary>
    static void Show(Transform node, string path) {
        GameObject g = node.gameObject;
        if (!g.activeInHierarchy) {
            return;
        }
        Text text = g.GetComponent<Text>();
        // Empty texts are skipped and line breaks print as " / ", so each text stays on one line.
        if (text != null && text.enabled && text.text != "") {
            Console.WriteLine(path + ": " + text.text.Replace("\n", " / "));
        }
        Image image = g.GetComponent<Image>();
        // An image prints only if its sprite has a name or it is partly filled.
        if (image != null && image.enabled && ((image.sprite != null && image.sprite.name != "") || image.fillAmount < 1f)) {
            // White prints no color; otherwise r=1, g=0.5, b=0 prints " #FF8000".
            string color = image.color.r == 1f && image.color.g == 1f && image.color.b == 1f ? "" : " #" + Hex(image.color.r) + Hex(image.color.g) + Hex(image.color.b);
            Console.WriteLine(path + " [" + (image.sprite == null ? "" : image.sprite.name) + "]" + color + (image.color.a < 1f ? " faded" : "") + (image.fillAmount < 1f ? " fill " + image.fillAmount.ToString("0.00") : ""));
        }
        Button button = g.GetComponent<Button>();
        if (button != null) {
            string why = Blocked(button);
            // The printed number is the button's index in shown, the one click takes.
            Console.WriteLine("[" + shown.Count + "] " + path + (why == null ? "" : " (" + why + ")"));
            shown.Add(button);
        }
        Dictionary<string, int> seen = new Dictionary<string, int>();
        foreach (Transform child in node.Children.ToArray()) {
            string name = child.gameObject.name;
            // seen counts names met so far and same counts them among all siblings, so two
            // children named row print as row#1 and row#2, while a lone row has no suffix.
            seen[name] = seen.ContainsKey(name) ? seen[name] + 1 : 1;
            int same = node.Children.Count(c => c.gameObject.name == name);
            Show(child, (path == "" ? "" : path + "/") + name + (same > 1 ? "#" + seen[name] : ""));
        }
    }

    static string Hex(float value) {
        // Maps 0..1 to two hex digits: 1 gives FF, and 0.5 gives 127.5, rounded to 128, which
        // prints as 80.
        return ((int)Math.Round(value * 255)).ToString("X2");
    }

    static void Into(Component parent, params Component[] children) {
        foreach (Component child in children) {
            // false keeps the child's local position, so it sits at its old offset under the new
            // parent.
            child.transform.SetParent(parent.transform, false);
        }
    }

    static void Into(GameObject parent, params Component[] children) {
        Into(parent.transform, children);
    }

    /// <summary>
    /// Moves the template under the inactive prefabs root and returns it so a component can be
    /// added in the same expression.
    /// </summary>
    static GameObject Prefab(GameObject made, string name) {
        made.name = name;
        made.transform.SetParent(prefabs.transform, false);
        return made;
    }

    static T[] Make<T>(string name, int count, Func<string, T> make) {
        T[] result = new T[count];
        for (int i = 0; i < count; i++) {
            // Names run from 0 to count-1, so Make("sound", 7, ...) gives sound0 to sound6.
            result[i] = make(name + i);
        }
        return result;
    }

    static Image[] Children(GameObject parent, string[] names) {
        return names.Select(n => {
            GameObject child = new GameObject(n);
            child.transform.SetParent(parent.transform, false);
            Image image = child.AddComponent<Image>();
            // The sprite takes the child's name, so show prints it as [name].
            image.sprite = new Sprite(n);
            return image;
        }).ToArray();
    }

    /// <summary>
    /// Replaces the object made for a field with the one that the script takes it from.
    /// </summary>
    static T Same<T>(Component made, T real) {
        // Detached at once because Destroy takes effect only at the end of the next frame; until
        // then a template cloned by Instantiate would still copy it.
        made.transform.SetParent(null);
        UnityEngine.Object.Destroy(made.gameObject);
        return real;
    }

    static void BuildScene() {
        canvas = new GameObject("canvas");
        prefabs = new GameObject("prefabs");
        // Made inactive before any template goes under it: templates never get Awake, Start or
        // Update, while clones copy the template's own active flag and come out active.
        prefabs.SetActive(false);
        canvas.AddComponent<BPApp>();
        // AddComponent fills the script's empty public object and component fields with children
        // named after the fields, so game.loading, game.business and the like exist from here on.
        BPGame game = canvas.AddComponent<BPGame>();
        canvas.AddComponent<BPView>();
        SoundFX sound = canvas.AddComponent<SoundFX>();
        Tutorial tutorial = canvas.AddComponent<Tutorial>();

        sound.sounds = Make("sound", 7, n => new AudioClip(n));
        game.backgroundSprites = Make("background", 8, n => new Sprite(n));
        game.characterSprites = Make("character", 30, n => new Sprite(n));
        game.voterGroupSprites = Make("group", 12, n => new Sprite(n));
        game.iconSprites = Make("icon", 30, n => new Sprite(n));
        game.particleSprites = Make("particle", 3, n => new Sprite(n));
        game.loading.AddComponent<Text>().text = "Loading...";

        Into(tutorial.box, tutorial.bodyTb);
        Into(tutorial.arrow, tutorial.inArrow.transform);
        tutorial.inArrow.AddComponent<Image>().sprite = new Sprite("arrow");
        // As roots outside the canvas, box and arrow are not printed by show while they stay
        // there.
        tutorial.box.transform.SetParent(null);
        tutorial.arrow.transform.SetParent(null);

        BusinessScreen business = game.business.AddComponent<BusinessScreen>();
        Into(business.levelBox, business.levelBoxHeaderTb, business.levelBoxSubheaderTb, business.levelUpIcon);
        business.boxBackgrounds = Make("box", 2, n => new Sprite(n));
        BusinessView row = Prefab(business.businessPrefab, "BusinessRow").AddComponent<BusinessView>();
        // The automatically made child for the button field is dropped and the Button put on the
        // box object itself, so clicking the box is clicking the button.
        row.boxBtn = Same(row.boxBtn, row.box.AddComponent<Button>());
        row.buyButtonBtn = Same(row.buyButtonBtn, row.buyButton.AddComponent<Button>());
        row.bigBuyButtonBtn = Same(row.bigBuyButtonBtn, row.bigBuyButton.AddComponent<Button>());
        row.buyButtonBackground = Same(row.buyButtonBackground, row.buyButton.AddComponent<Image>());
        row.bigBuyButtonBackground = Same(row.bigBuyButtonBackground, row.bigBuyButton.AddComponent<Image>());
        // Nests the automatically made children under the object they belong to, so hiding the box
        // also hides its background, bar and icon.
        Into(row.box, row.boxBg, row.boxBarFront, row.icon.transform);
        Into(row.icon, row.icon1, row.icon2);
        Into(row.bar, row.barFront, row.timeTb);
        Into(row.buyButton, row.multiTb, row.moneyTb, row.moneyTextTb);
        Into(row.bigBuyButton, row.priceTb);

        ManagerScreen managers = game.managers.AddComponent<ManagerScreen>();
        ManagerView manager = Prefab(managers.managerPrefab, "ManagerRow").AddComponent<ManagerView>();
        // The separate object is dropped and the field points at the hire button's own object, so
        // showing or hiding it shows or hides the button.
        manager.hireBtnObject = Same(manager.hireBtnObject.transform, manager.hireBtn.gameObject);
        Into(manager.hireBtn, manager.salaryTb);
        manager.ribbon.AddComponent<Image>().sprite = new Sprite("ribbon");

        UpgradeScreen upgrades = game.upgrades.AddComponent<UpgradeScreen>();
        UpgradeView upgrade = Prefab(upgrades.upgradePrefab, "UpgradeRow").AddComponent<UpgradeView>();
        Into(upgrade.hireBtnObject, upgrade.buyBtn, upgrade.priceTb);
        upgrade.ribbon.AddComponent<Image>().sprite = new Sprite("ribbon");

        EndorsementsScreen endorsements = game.endorsements.AddComponent<EndorsementsScreen>();
        EndorsementView endorsement = Prefab(endorsements.endorsementPrefab, "SupporterRow").AddComponent<EndorsementView>();
        Into(endorsement.hireBtnObject, endorsement.hireBtn);
        endorsement.ribbon.AddComponent<Image>().sprite = new Sprite("ribbon");

        LocalPoliticsScreen politics = game.localPolitics.AddComponent<LocalPoliticsScreen>();
        ActivityView activity = Prefab(politics.activityPrefab, "ActivityRow").AddComponent<ActivityView>();
        activity.startBtnObject = Same(activity.startBtnObject.transform, activity.startBtn.gameObject);
        // Five images named star0 to star4, made straight under the row.
        activity.stars = Children(activity.gameObject, Make("star", 5, n => n));
        Into(activity.timer, activity.timeLeftTb, activity.progressFront);

        Prefab(game.particlePrefab, "Particle").AddComponent<BPParticle>();

        MapScreen map = game.map.AddComponent<MapScreen>();
        map.stateSprites = Make("state", 50, n => new Sprite(n));
        ProfileScreen profile = game.profile.AddComponent<ProfileScreen>();
        Into(profile.soundButton, profile.soundImage);
        Into(profile.musicButton, profile.musicImage);
        Menu menu = game.menu.AddComponent<Menu>();
        menu.stars = Children(menu.gameObject, new string[] { "managersStar", "upgradesStar", "localPoliticsStar", "endorsementsStar" });

        Header header = game.header.AddComponent<Header>();
        // Wired here as the editor would wire it in the scene.
        header.toggleBtn.onClick.AddListener(() => BPGame.instance.ToggleCrest());
        Footer footer = game.footer.AddComponent<Footer>();
        footer.star.AddComponent<Button>();
        footer.sprites = Make("multiplier", 4, n => new Sprite(n));
        footer.menuButtonSprites = Make("menuButton", 2, n => new Sprite(n));
        Into(footer.toggle, footer.toggleBtn, footer.toggleImage);
        Into(footer.star, footer.boostTb);
        Into(footer.menuBtn, footer.menuButtonImage);
        footer.menuBtn.onClick.AddListener(() => BPGame.instance.ToggleMenu());

        WelcomeScreen welcome = game.welcome.AddComponent<WelcomeScreen>();
        Into(welcome.content, welcome.youTb, welcome.moneyTb, welcome.stateTb);
        ConvincedWindow convinced = game.convincedWindow.AddComponent<ConvincedWindow>();
        Into(convinced.window, convinced.bodyTb, convinced.groupImage);
        StateCompleteWindow stateComplete = game.stateCompleteWindow.AddComponent<StateCompleteWindow>();
        Into(stateComplete.window, stateComplete.bodyTb, stateComplete.crestImage);
        PhaseCompleteWindow phaseComplete = game.phaseCompleteWindow.AddComponent<PhaseCompleteWindow>();
        Into(phaseComplete.window, phaseComplete.bodyTb);
        HelpWindow help = game.helpWindow.AddComponent<HelpWindow>();
        Into(help.window, help.headerTb, help.bodyTb);
        TvWindow tv = game.tvWindow.AddComponent<TvWindow>();
        Into(tv.window, tv.messageTb, tv.businessBtn, tv.politicsBtn);
    }
}
