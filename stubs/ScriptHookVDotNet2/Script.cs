// Stand-in for the game's .NET script host: the Script base class that it ticks every frame, Game, UI
// and ScriptSettings. The host side (marked below) creates scripts, presses keys and lets time pass.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;

        /// <summary>Lets game time pass, frame by frame, without ticking the script.</summary>
        public static void Wait(int ms)
        {
            for (int passed = 0; passed < ms; passed += Game.FrameTime) World.Step();
        }

        /// <summary>Host side: one frame of the world, then the script's tick.</summary>
        public void RunFrame()
        {
            World.Step();
            Tick?.Invoke(this, EventArgs.Empty);
            Game.PressedKey = Keys.None;
        }

        /// <summary>Host side: a key press (with its modifiers) reaches the script, then one frame runs.</summary>
        public void PressKey(Keys keyData)
        {
            Game.PressedKey = keyData & Keys.KeyCode;
            KeyDown?.Invoke(this, new KeyEventArgs(keyData));
            RunFrame();
        }

        /// <summary>Host side: ms of game time pass with the script ticking every frame.</summary>
        public void Pass(int ms)
        {
            for (int passed = 0; passed < ms; passed += Game.FrameTime) RunFrame();
        }
    }

    public sealed class Player
    {
        /// <summary>The player's ped; the host sets it when it builds the world.</summary>
        public Ped Character { get; set; }
    }

    public static class Game
    {
        internal const int FrameTime = 20;
        internal static Keys PressedKey;

        public static Player Player { get; } = new Player();

        /// <summary>Game time in ms; it does not start at 0.</summary>
        public static int GameTime { get; internal set; } = 60000;

        public static void DisableAllControlsThisFrame(int index) { }

        /// <summary>The on-screen keyboard: the next line of standard input is the answer.</summary>
        public static string GetUserInput(int maxLength)
        {
            string text = Console.In.ReadLine() ?? "";
            Console.WriteLine("Text input: " + text);
            return text;
        }

        public static bool IsKeyPressed(Keys key) => key == PressedKey;
    }

    public static class UI
    {
        public static void ShowSubtitle(string message, int duration) => Console.WriteLine("Subtitle: " + message);

        public static void Notify(string message) => Console.WriteLine("Notification: " + message);
    }

    /// <summary>An ini file of [Section] and key = value lines. Numbers use the invariant culture, enums their names.</summary>
    public sealed class ScriptSettings
    {
        readonly string fileName;
        readonly Dictionary<string, Dictionary<string, string>> sections = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

        ScriptSettings(string fileName)
        {
            this.fileName = fileName;
        }

        public static ScriptSettings Load(string filename)
        {
            ScriptSettings settings = new ScriptSettings(filename);
            string[] lines;
            try
            {
                lines = File.ReadAllLines(filename);
            }
            catch (IOException)
            {
                return settings;
            }
            string section = "";
            foreach (string raw in lines)
            {
                string line = raw.Trim();
                int equals = line.IndexOf('=');
                if (line.StartsWith("[") && line.EndsWith("]")) section = line.Substring(1, line.Length - 2).Trim();
                else if (equals > 0) settings.Section(section)[line.Substring(0, equals).Trim()] = line.Substring(equals + 1).Trim();
            }
            return settings;
        }

        public T GetValue<T>(string section, string name, T defaultvalue)
        {
            string text;
            if (!Section(section).TryGetValue(name, out text)) return defaultvalue;
            try
            {
                return typeof(T).IsEnum ? (T)Enum.Parse(typeof(T), text, true) : (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException)
            {
                return defaultvalue;
            }
        }

        public void SetValue<T>(string section, string name, T value)
        {
            Section(section)[name] = Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public bool Save()
        {
            File.WriteAllLines(fileName, sections.SelectMany(section =>
                new[] { "[" + section.Key + "]" }.Concat(section.Value.Select(pair => pair.Key + " = " + pair.Value))));
            return true;
        }

        Dictionary<string, string> Section(string name)
        {
            Dictionary<string, string> section;
            if (!sections.TryGetValue(name, out section)) sections[name] = section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            return section;
        }
    }
}
