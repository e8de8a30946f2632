using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Runtime.Serialization.Formatters.Binary;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example as a new process, as a phone starts the game, and plays it with the player's
/// commands.
/// </summary>
public static class Play {
    public static string NewFolder() {
        string folder = Path.Combine(Path.GetTempPath(), "bp-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        return folder;
    }

    /// <summary>
    /// Runs the commands, one a line, in a new game process and returns what the game printed.
    /// </summary>
    public static string Run(string folder, params string[] commands) {
        using (Session game = new Session(folder)) {
            return game.Do(commands);
        }
    }

    /// <summary>
    /// Rewrites the save with the game's own GameData and BinaryFormatter.
    /// </summary>
    public static void EditSave(string folder, Action<GameData> edit) {
        GameData data = Save(folder);
        edit(data);
        using (FileStream stream = File.Create(Path.Combine(folder, "bpData.dat"))) {
            new BinaryFormatter().Serialize(stream, data);
        }
    }

    public static GameData Save(string folder) {
        using (FileStream stream = File.OpenRead(Path.Combine(folder, "bpData.dat"))) {
            return (GameData)new BinaryFormatter().Deserialize(stream);
        }
    }
}

/// <summary>
/// The example started as a new process that takes its commands a few at a time, so that a test
/// can read a show before it clicks.
/// </summary>
public sealed class Session : IDisposable {
    readonly Process process;
    readonly StringBuilder errors = new StringBuilder();
    public readonly string Folder;
    public string Screen = "";

    public Session(string folder) {
        Folder = folder;
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" \"" + folder + "\"");
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        process = Process.Start(start);
        process.ErrorDataReceived += (sender, e) => { lock (errors) { errors.Append(e.Data); } };
        process.BeginErrorReadLine();
    }

    // The save of a new game, made once, that Loaded copies.
    static readonly Lazy<string> newSave = new Lazy<string>(() => {
        string folder = Play.NewFolder();
        Play.Run(folder);
        return Path.Combine(folder, "bpData.dat");
    });

    /// <summary>
    /// A game with a save edited before it starts, past its welcome screen.
    /// </summary>
    public static Session Loaded(Action<GameData> edit) {
        string folder = Play.NewFolder();
        File.Copy(newSave.Value, Path.Combine(folder, "bpData.dat"));
        Play.EditSave(folder, edit);
        Session game = new Session(folder);
        game.Do("call BPGame.CloseAll");
        return game;
    }

    /// <summary>
    /// Runs the commands and returns what they printed: an unknown command ends them, as its
    /// usage line marks the end.
    /// </summary>
    public string Do(params string[] commands) {
        foreach (string command in commands) {
            process.StandardInput.WriteLine(command);
        }
        process.StandardInput.WriteLine("?");
        StringBuilder text = new StringBuilder();
        string line;
        while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("commands: ")) {
            text.AppendLine(line);
        }
        Assert.True(line != null, "the example ended: " + text + errors);
        return text.ToString();
    }

    public string Show() {
        return Screen = Do("show");
    }

    /// <summary>
    /// Shows the screen, then clicks the first button whose path ends with the given one, once
    /// it is there and the loading cover is gone.
    /// </summary>
    public string Click(string path) {
        for (int i = 0; ; i++) {
            Match m = Regex.Match(Show(), @"(?m)^\[(\d+)\] \S*" + Regex.Escape(path) + @"( \((.*)\))?$");
            if (m.Success && m.Groups[3].Value != "under the loading cover") {
                return Do("click " + m.Groups[1].Value);
            }
            Assert.True(i < 15, "no button " + path + " to click in:\n" + Screen);
            Do("wait 0.2");
        }
    }

    public void Dispose() {
        process.StandardInput.WriteLine("quit");
        process.StandardOutput.ReadToEnd();
        if (!process.WaitForExit(10000)) {
            process.Kill();
        }
        process.WaitForExit();
        lock (errors) {
            Assert.Equal("", errors.ToString());
        }
    }

    /// <summary>
    /// The text of the first line that shows the path.
    /// </summary>
    public static string Text(string screen, string path) {
        Match m = Regex.Match(screen, Regex.Escape(path) + ": (.*)");
        Assert.True(m.Success, "no " + path + " in:\n" + screen);
        return m.Groups[1].Value.Trim();
    }

    public static double Dollars(string screen, string path) {
        string text = Text(screen, path).Replace("2x ", "").Replace("$", "").Replace(",", "");
        return double.Parse(text, CultureInfo.InvariantCulture);
    }
}
