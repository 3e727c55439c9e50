using System;
using System.IO;
using System.Windows.Forms;
using GTA;
using GTA.Math;

/// <summary>
/// The start: does the script host's part for the golf script. It builds a small world, creates
/// MenuExample and runs one frame, then reads one action a line from standard input.
/// </summary>
public static class Program
{
    public static void Main()
    {
        World.Clear();
        Game.Player.Character = World.CreatePed(PedHash.Franklin, new Vector3(0f, 0f, 1f), 0f);
        World.CreatePed(PedHash.FreemodeFemale01, new Vector3(0.5f, 0f, 1f), 0f);
        World.CreateVehicle("blista", new Vector3(1.6f, 0f, 0.5f), 0f);
        // Parked away: the game's world never holds just one vehicle, and a club hit on a car ends only while another is scanned.
        World.CreateVehicle("blista", new Vector3(20f, 20f, 0.5f), 0f);
        World.CreateProp("prop_roadcone02a", new Vector3(0f, -0.8f, 0f), false, false);
        MenuExample script = new MenuExample();
        script.RunFrame();
        string line;
        while ((line = Console.In.ReadLine()) != null) Act(script, line.Trim());
    }

    /// <summary>A number lets that many ms pass; anything else is a key, with optional Shift+, Ctrl+ and Alt+ before it.</summary>
    static void Act(MenuExample script, string line)
    {
        int ms;
        if (int.TryParse(line, out ms))
        {
            script.Pass(ms);
            return;
        }
        Keys keys = Keys.None;
        string[] parts = line.Split('+');
        for (int i = 0; i < parts.Length - 1; i++)
        {
            string modifier = parts[i].Trim().ToLowerInvariant();
            keys |= modifier == "shift" ? Keys.Shift : modifier == "ctrl" ? Keys.Control : modifier == "alt" ? Keys.Alt : Keys.None;
        }
        Keys key;
        if (!Enum.TryParse(parts[parts.Length - 1].Trim(), true, out key) || (key & Keys.Modifiers) != 0)
        {
            Console.WriteLine("Not a key or a number: " + line);
            return;
        }
        Walk(key);
        script.PressKey(keys | key);
    }

    /// <summary>The game's own walking: W/A/S/D step the player 0.5 m, Q/E turn it 15 degrees.</summary>
    static void Walk(Keys key)
    {
        Ped player = Game.Player.Character;
        if (key == Keys.W) player.Position += player.ForwardVector * 0.5f;
        else if (key == Keys.S) player.Position -= player.ForwardVector * 0.5f;
        else if (key == Keys.D) player.Position += player.RightVector * 0.5f;
        else if (key == Keys.A) player.Position -= player.RightVector * 0.5f;
        else if (key == Keys.Q) player.Rotation += new Vector3(0f, 0f, 15f);
        else if (key == Keys.E) player.Rotation -= new Vector3(0f, 0f, 15f);
    }
}
