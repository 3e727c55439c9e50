/*
 * Runs the golf script end to end through StartRun, one Fact per job. Each Start call feeds typed
 * key lines to Program.Main and returns the printed text, which is checked for subtitles, menus
 * and log lines; props, peds and vehicles are checked through World afterwards. Runs within one
 * test share the temporary folder, so an ini written by one Start is read by the next. Within a
 * run the main menu keeps its selected row between openings, so MainMenu counts Down presses from
 * the last row used, not from the top.
 */
using System.IO;
using System.Linq;
using GTA.Math;
using Xunit;

/// <summary>One test for each job of the script, driven through the start with typed input.</summary>
public class JobTests : StartRun
{
    [Fact]
    public void LoadShowsTheNotificationsAndReadsTheIni()
    {
        // With no ini the first run prints two notifications and a menu whose shot type starts at
        // Wood.
        string output = Start("Shift+J");
        Assert.Equal(2, Count(output, "Notification: "));
        Assert.Contains(" Loaded\n", output);
        Assert.Contains("> Shot type: < Wood >", output);

        // Once the ini sets menu_key to K, Shift+J no longer draws the menu and only Shift+K does,
        // so the Wood line appears once; NumPad7 still drops a ball because only the menu key
        // changed.
        File.WriteAllText(IniFile, "[General]\nmenu_key = K\n");
        output = Start("Shift+J", "NumPad7", "Shift+K");
        Assert.Equal(1, Count(output, "> Shot type: < Wood >"));
        Assert.Contains("Subtitle: New Ball dropped", output);
    }

    [Fact]
    public void MenuOpensEveryItemAndSubmenu()
    {
        string[] submenus = { "Custom Shot Settings", "Randomness Settings", "Water shot Settings", "Custom Keys Settings", "Ball Color", "Putt Settings", "Hit Ped+Veh+Prop Settings", "Ball Impact Settings", "Ped Ball Impact, Hit Settings" };
        // Two Up presses from Shot type wrap to Custom Settings on row 6. Inside it, each entry is
        // opened and left with Enter and Back before moving Down, except Ball Color, which is only
        // passed over because it shows a value rather than a submenu.
        string output = Start("Shift+J", "Up", "Up", "Enter", "Shift+J",
            submenus.Select((entry, index) => index == BallColor ? new[] { "Down" } : new[] { "Enter", "Back", "Down" }).SelectMany(lines => lines).ToArray(),
            "Back", "Back", "Shift+J");
        foreach (string item in new[] { "Shot type", "Force", "Flag", "Hook/Slice(+/-)", "Fade/Draw(+/-)", "Ball height", "Custom Settings", "Reset settings" })
            Assert.Contains("  " + item, output);
        Assert.Contains("> Custom Settings", output);
        foreach (string entry in submenus)
            Assert.Contains(entry == "Ball Color" ? "> Ball Color: \t0" : "| " + entry + "]", output);
        Assert.Equal(5, Count(output, "| ~b~Golf settings]"));
        Assert.Contains("Menu closed\n[", output);
    }

    [Fact]
    public void ShotTypeChangesOnlyWithNoClubHeld()
    {
        // Shot type only changes while no club is in hand; NumPad1 takes the club first, so the
        // same Right press has no effect.
        Assert.Contains("Subtitle: Shot type: Putt", Start(ShotType(1)));
        Assert.DoesNotContain("Subtitle: Shot type", Start("NumPad1", ShotType(1)));
    }

    [Fact]
    public void ForceStepsFromFiveToHundredPercentButNotDuringAShot()
    {
        // Force starts at 5% and steps by 5%: Right gives 10%, Left gives 5%, and another Left
        // wraps to 100%. Only subtitle lines are joined, so the three must appear in that order.
        string output = Start(MainMenu(1, "Right", "Left", "Left"));
        Assert.Contains("Subtitle: Force: 10%\nSubtitle: Force: 5%\nSubtitle: Force: 100%", string.Join("\n", output.Split('\n').Where(line => line.StartsWith("Subtitle"))));
        // Once Swing has started the shot, a Force change prints nothing.
        Assert.DoesNotContain("Subtitle: Force", Start(Swing, MainMenu(1, "Right")));
    }

    [Fact]
    public void HookSliceFadeDrawAndBallHeightTurnTheLaunch()
    {
        // Four Right presses on Force raise the launch speed so the turns show clearly; the later
        // MainMenu calls count from row 1, so 2, 3 and 4 land on Hook/Slice, Fade/Draw and Ball
        // height.
        string[] force = MainMenu(1, Repeat("Right", 4));
        Start(force, "NumPad7", Swing);
        Vector3 straight = Ball.Velocity;
        Start(force, MainMenu(2, "Right"), "NumPad7", Swing);
        Vector3 hooked = Ball.Velocity;
        Start(force, MainMenu(3, "Right"), "NumPad7", Swing);
        Vector3 drawn = Ball.Velocity;
        Start(force, MainMenu(4, "Right"), "NumPad7", Swing);
        Vector3 lowered = Ball.Velocity;

        // A plain shot flies along -X with no sideways part; a hook pushes it toward -Y, a draw
        // gives it a sideways part, and a Right step on Ball height lowers the launch's Z.
        Assert.True(straight.X < -40f && System.Math.Abs(straight.Y) < 0.01f, straight.ToString());
        Assert.True(hooked.Y < -2f, hooked.ToString());
        Assert.True(System.Math.Abs(drawn.Y) > 0.05f, drawn.ToString());
        Assert.True(lowered.Z < straight.Z - 1f, lowered + " " + straight);
    }

    [Fact]
    public void FlagSpawnsReplacesAndRemoves()
    {
        // Four Right presses on the Flag row end with the flag and a lid prop at (0, 1, 0); two
        // presses in a later run end with both props gone.
        string output = Start(MainMenu(2, "Right", "Right", "Right", "Right"));
        Assert.Contains("Subtitle: Flag spawned", output);
        Assert.Contains("Created ng_proc_sodacup_lid at (0.00, 1.00, 0.00)", output);
        Assert.NotNull(PropOf("prop_golfflag"));
        Assert.NotNull(PropOf("ng_proc_sodacup_lid"));

        output = Start(MainMenu(2, "Right", "Right"));
        Assert.Contains("Subtitle: Flag removed", output);
        Assert.Null(PropOf("prop_golfflag"));
        Assert.Null(PropOf("ng_proc_sodacup_lid"));
    }

    [Fact]
    public void CustomSettingsAreSavedAndLoadedAtTheNextStart()
    {
        // Each Setting call saves at once, so both values are in the ini before the third run.
        Assert.Contains("> Custom X: \t2.5", Start(Setting(CustomShot, 0, "2.5")));
        Start(Setting(Hit, 0));
        Assert.Contains("custom_force_x = 2.5", File.ReadAllText(IniFile));
        Assert.Contains("toggle_hit_ped = True", File.ReadAllText(IniFile));

        // This run navigates by hand and changes nothing: Down 6 to Custom Settings, into Custom
        // Shot and back, then Down to the Hit entry. The rows must show the values loaded from the
        // ini.
        string output = Start("Shift+J", Repeat("Down", 6), "Enter", "Enter", "Back", Repeat("Down", Hit), "Enter");
        Assert.Contains("> Custom X: \t2.5", output);
        Assert.Contains("> [x] Enable Hit Ped", output);
    }

    [Fact]
    public void ResetRestoresTheSwingTuningAndRemovesTheClub()
    {
        // Force and Hook/Slice are raised and the club is taken; the menu reopens on Hook/Slice,
        // row 3, so four Down presses reach Reset settings on row 7.
        string output = Start(MainMenu(1, "Right"), MainMenu(2, "Right"), "NumPad1", "Shift+J", Repeat("Down", 4), "Enter");
        Assert.Contains("Subtitle: Reset settings", output);
        // Only the last drawn menu is checked, since earlier ones still show the raised values.
        string menu = LastMenu(output);
        Assert.Contains("> Shot type: < Wood >", menu);
        Assert.Contains("Force: < 5% >", menu);
        Assert.Contains("Hook/Slice(+/-): < 0 >", menu);
        Assert.Null(PropOf("prop_golf_wood_01"));
    }

    [Fact]
    public void DropLaysOneBallOfTheChosenColourAheadLeft()
    {
        // Colour 2 is set by selecting the Ball Color row itself (item -1) and typing the number.
        Start(Setting(BallColor, -1, "2"));
        string output = Start("NumPad7", "NumPad7");
        // A second drop replaces the first ball: there are two drop subtitles, but Ball, a
        // SingleOrDefault, finds exactly one.
        Assert.Equal(2, Count(output, "Subtitle: New Ball dropped"));
        Assert.Equal("prop_golf_ball_p3", Ball.Model.ToString());
        Assert.Equal("(-0.13, 1.05, 0.02)", Ball.Position.ToString());
    }

    [Fact]
    public void DeleteRemovesTheBall()
    {
        Assert.Contains("Subtitle: Ball removed", Start("NumPad7", "Shift+L"));
        Assert.Null(Ball);
    }

    [Fact]
    public void ClubIsTakenInHandAndPutAway()
    {
        // W moves the player after the club is taken, and the club prop must follow to the
        // player's position.
        string output = Start("NumPad1", "W");
        Assert.Contains("Franklin plays mini@golf/wood_idle_c", output);
        Assert.Equal(Player.Position, PropOf("prop_golf_wood_01").Position);
        Start("NumPad1", "NumPad1");
        Assert.Null(PropOf("prop_golf_wood_01"));

        // Putt item 1 and Custom Shot item 3 choose which club prop later runs take for Putt and
        // Custom shots.
        Start(Setting(Putt, 1, "4"));
        Start(ShotType(1), "NumPad1");
        Assert.NotNull(PropOf("prop_golf_iron_01"));
        Start(Setting(CustomShot, 3, "6"));
        Start(ShotType(2), "NumPad1");
        Assert.NotNull(PropOf("prop_pool_cue"));
    }

    [Fact]
    public void SwingLaunchesABallInRangeToThePlayersLeft()
    {
        // NumPad1 followed by two NumPad3 presses plays the idle and action swing animations and
        // launches the ball to the player's left, along -X.
        string output = Start("NumPad7", Swing);
        Assert.Contains("Franklin plays mini@golf/wood_swing_idle", output);
        Assert.Contains("Franklin plays mini@golfai/wood_swing_action", output);
        Assert.True(Ball.Velocity.X < -1f);

        // S steps the player back so the dropped ball leaves the swing window, and the ball is
        // left untouched.
        output = Start("NumPad7", "S", Swing);
        Assert.Contains("Subtitle: Ball not in range", output);
        Assert.Equal(Vector3.Zero, Ball.Velocity);
    }

    [Fact]
    public void BallStopsAfterItsRollAndLiesWhereItStopped()
    {
        // The final line, 3000, lets the roll run out. The moving ball is deleted and a fresh one
        // is created where it stopped, so the last deletion and the creation carry the same
        // position.
        string output = Start("NumPad7", Swing, "3000");
        Assert.Contains("Subtitle: Ball stopped", output);
        string deleted = output.Split('\n').Last(line => line.StartsWith("Deleted prop_golf_ball"));
        Assert.Contains("Created prop_golf_ball at " + Ball.Position, output);
        Assert.EndsWith(Ball.Position.ToString(), deleted);
        Assert.True(Ball.Position.X < -1f);
        Assert.Equal(Vector3.Zero, Ball.Velocity);
    }

    [Fact]
    public void PuttIntoTheHole()
    {
        // A putt after four E turns, with the flag spawned from row 2, reaches the hole; the hole
        // removes the ball and no error is reported.
        string output = Start(ShotType(1), MainMenu(2, "Right"), "E", "E", "E", "E", "NumPad7", Swing, "3000");
        Assert.Contains("Subtitle: Ball is in hole!", output);
        Assert.DoesNotContain("Error", output);
        Assert.Null(Ball);
    }

    [Fact]
    public void BallCameraAndTeleport()
    {
        // Shift+O toggles to the ball camera and back; Ctrl+NumPad9 then puts the player on the
        // ball.
        string output = Start("NumPad7", "Shift+O", "Shift+O", "Ctrl+NumPad9");
        Assert.Contains("View: ball camera\nView: gameplay camera", output);
        Assert.Equal(Ball.Position, Player.Position);
    }

    [Fact]
    public void CustomShotIsPushedThroughItsWindowAlongTheCustomRotation()
    {
        // The Custom shot keeps pushing the ball through its window, so 200 ms in it is already
        // moving toward +X and +Y.
        Start(ShotType(2), "NumPad7", Swing, "200");
        Vector3 straight = Ball.Velocity;
        // A custom rotation of 90 turns the push by a right angle: the horizontal dot product with
        // the plain shot is near zero, while the squared horizontal speed stays above 8.
        Start(Setting(CustomShot, 8, "90"));
        Start(ShotType(2), "NumPad7", Swing, "200");
        Vector3 turned = Ball.Velocity;

        Assert.True(straight.X > 2f && straight.Y > 2f);
        Assert.True(System.Math.Abs(straight.X * turned.X + straight.Y * turned.Y) < 0.1f);
        Assert.True(turned.X * turned.X + turned.Y * turned.Y > 8f);
    }

    [Fact]
    public void WaterShotSkipsWhileTheDrawIsWithinTheChance()
    {
        // A chance of 10, the highest accepted, makes the ball skip off the lake at least once
        // more; a chance of 0 gives exactly one splash.
        Start(Setting(Water, 3, "10"));
        string output = Start(MainMenu(1, Repeat("Right", 4)), "NumPad7", Swing, "6000");
        Assert.True(Count(output, "prop_golf_ball splashes into the lake") >= 2);
        Start(Setting(Water, 3, "0"));
        output = Start(MainMenu(1, Repeat("Right", 4)), "NumPad7", Swing, "6000");
        Assert.Equal(1, Count(output, "prop_golf_ball splashes into the lake"));
    }

    [Fact]
    public void ClubHitsPedCarAndProp()
    {
        // Hitting is off by default, so a swing hits nothing.
        Assert.DoesNotContain("Club hit", Start(Swing, "500"));

        // Turning on Hit Ped and ped rows 0 to 2, with 7 typed as damage, makes the struck ped
        // ragdoll, fight back and be pushed toward -X.
        foreach (string[] setting in new[] { Setting(Hit, 0), Setting(PedHit, 0), Setting(PedHit, 1, "7"), Setting(PedHit, 2) }) Start(setting);
        string output = Start(Swing, "2000");
        Assert.Contains("Subtitle: Club hit ped", output);
        Assert.Contains("FreemodeFemale01 ragdolls", output);
        Assert.Contains("FreemodeFemale01 fights Franklin", output);
        Assert.Contains("FreemodeFemale01 takes 7 damage", output);
        Assert.True(Pedestrian.Position.X < 0.5f);

        // Setting an on/off row again flips it back, so Hit 0 turns ped hitting off before Hit 1
        // turns vehicle hitting on; nine Right presses raise Force enough to move the car.
        Start(Setting(Hit, 0));
        Start(Setting(Hit, 1));
        output = Start(MainMenu(1, Repeat("Right", 9)), Swing, "15000");
        Assert.Contains("Subtitle: Club hit Vehicle", output);
        Assert.Contains("blista came to rest at", output);

        // The same flip-back leaves only prop hitting (row 5) on, and the cone is knocked toward
        // -X.
        Start(Setting(Hit, 1));
        Start(Setting(Hit, 5));
        Assert.Contains("Subtitle: Club hit Prop", Start(Swing, "500"));
        Assert.True(PropOf("prop_roadcone02a").Position.X < 0f);
    }

    [Fact]
    public void BallImpactPushesTheCarWithAnExplosion()
    {
        // Impact rows 0 to 2 turn the ball impact on and set its values to 1 and 5; twelve Q turns
        // aim the shot at the car, which the explosion pushes toward -Y.
        foreach (string[] setting in new[] { Setting(Impact, 0), Setting(Impact, 1, "1"), Setting(Impact, 2, "5") }) Start(setting);
        string output = Start(Repeat("Q", 12), "NumPad7", Swing, "1000");
        Assert.Contains("Explosion Bullet at", output);
        Assert.True(Car.Position.Y < -0.1f);
    }

    [Fact]
    public void SoundsPlayAndAMissingFileIsReported()
    {
        Assert.DoesNotContain("Error", Start("NumPad7", Swing));

        // Without Wood.wav the error is shown as a subtitle, but the ball is still launched.
        File.Delete(Path.Combine(Folder, "scripts", "golf_sounds", "Wood.wav"));
        string output = Start("NumPad7", Swing, "100");
        Assert.Contains("Subtitle: Error: System.IO.FileNotFoundException", output);
        Assert.True(Ball.Position.X < -0.2f);
    }

    [Fact]
    public void KeyBindingsChangeAtOnceAndAfterARestart()
    {
        // The key text xyz is refused: the drop key stays NumPad7 and no ini is written.
        Assert.Contains("Subtitle: New Ball dropped", Start(Setting(KeyBindings, 1, "xyz"), "NumPad7"));
        Assert.False(File.Exists(IniFile));
        // K as the menu key applies in the same run and is saved, so the next run opens the menu
        // with Shift+K.
        Assert.Contains("Menu closed\n[", Start(Setting(KeyBindings, 0, "K"), "Shift+K"));
        Assert.Contains("menu_key = K", File.ReadAllText(IniFile));
        Assert.Contains("> Shot type", LastMenu(Start("Shift+K")));
    }
}
