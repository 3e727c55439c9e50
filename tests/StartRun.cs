using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GTA;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the start (GolfHost) as a user would, with typed input lines, in a temporary working folder that
/// holds scripts/golf_sounds, so the repository's files are never written.
/// </summary>
public abstract class StartRun : IDisposable
{
    protected const int CustomShot = 0, Randomness = 1, Water = 2, KeyBindings = 3, BallColor = 4, Putt = 5, Hit = 6, Impact = 7, PedHit = 8;
    protected static readonly string[] Swing = { "NumPad1", "NumPad3", "NumPad3" };
    readonly string home = Directory.GetCurrentDirectory();
    protected readonly string Folder = Path.Combine(Path.GetTempPath(), "golf-" + Guid.NewGuid().ToString("N"));

    protected StartRun()
    {
        string sounds = Path.Combine(Folder, "scripts", "golf_sounds");
        Directory.CreateDirectory(sounds);
        foreach (string file in Directory.GetFiles(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "golf_sounds")))
            File.Copy(file, Path.Combine(sounds, Path.GetFileName(file)));
        Directory.SetCurrentDirectory(Folder);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(home);
        Directory.Delete(Folder, true);
    }

    protected string IniFile => Path.Combine(Folder, "scripts", "golf_config.ini");

    /// <summary>Starts the program, types the lines and returns everything it printed.</summary>
    protected static string Start(params object[] lines)
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter printed = new StringWriter();
        Console.SetIn(new StringReader(string.Join("\n", Lines(lines)) + "\n"));
        Console.SetOut(printed);
        try
        {
            Program.Main();
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
        return printed.ToString();
    }

    protected static string[] Lines(params object[] parts) =>
        parts.SelectMany(part => part as IEnumerable<string> ?? new[] { (string)part }).ToArray();

    protected static string[] Repeat(string line, int times) => Enumerable.Repeat(line, times).ToArray();

    /// <summary>Opens the main menu, goes down to an item, types the lines there and closes the menu.</summary>
    protected static string[] MainMenu(int item, params string[] then) => Lines("Shift+J", Repeat("Down", item), then, "Back");

    /// <summary>Picks the shot type that is the given number of steps right of Wood (1 Putt, 2 Custom, 3 Iron, 4 Wedge).</summary>
    protected static string[] ShotType(int steps) => MainMenu(0, Repeat("Right", steps));

    /// <summary>
    /// In Custom Settings, opens an entry and selects one of its items (or selects the entry itself when
    /// item is negative), types the text if any, and closes the menus.
    /// </summary>
    protected static string[] Setting(int entry, int item, string text = null) =>
        Lines("Shift+J", Repeat("Down", 6), "Enter", Repeat("Down", entry), "Enter",
            item < 0 ? new string[0] : Lines(Repeat("Down", item), "Enter"), text == null ? new string[0] : new[] { text }, "Back", "Back", "Back");

    protected static Prop Ball => World.GetAllProps().SingleOrDefault(prop => prop.Model.ToString().StartsWith("prop_golf_ball"));

    protected static Prop PropOf(string model) => World.GetAllProps().SingleOrDefault(prop => prop.Model == model);

    protected static Ped Player => Game.Player.Character;

    protected static Ped Pedestrian => World.GetAllPeds()[1];

    protected static Vehicle Car => World.GetAllVehicles()[0];

    protected static int Count(string output, string text) => output.Split('\n').Count(line => line.Contains(text));

    /// <summary>The last menu drawn in the output.</summary>
    protected static string LastMenu(string output) => output.Substring(output.LastIndexOf("\n[", StringComparison.Ordinal));
}
