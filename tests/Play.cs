using System;
using System.Diagnostics;
using System.IO;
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
    /// Runs the commands, one a line, and returns what the game printed.
    /// </summary>
    public static string Run(string folder, params string[] commands) {
        ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" \"" + folder + "\"");
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.RedirectStandardError = true;
        using (Process process = Process.Start(start)) {
            process.StandardInput.WriteLine(string.Join("\n", commands));
            process.StandardInput.WriteLine("quit");
            string output = process.StandardOutput.ReadToEndAsync().Result;
            string errors = process.StandardError.ReadToEnd();
            process.WaitForExit();
            Assert.Equal("", errors);
            return output;
        }
    }

    /// <summary>
    /// Rewrites the save with the game's own GameData and BinaryFormatter.
    /// </summary>
    public static void EditSave(string folder, Action<GameData> edit) {
        string file = Path.Combine(folder, "bpData.dat");
        GameData data;
        using (FileStream stream = File.OpenRead(file)) {
            data = (GameData)new BinaryFormatter().Deserialize(stream);
        }
        edit(data);
        using (FileStream stream = File.Create(file)) {
            new BinaryFormatter().Serialize(stream, data);
        }
    }

    public static GameData Save(string folder) {
        using (FileStream stream = File.OpenRead(Path.Combine(folder, "bpData.dat"))) {
            return (GameData)new BinaryFormatter().Deserialize(stream);
        }
    }
}
