/*
 * Probes the limits behind the jobs through the same typed runs: which Custom Settings input is
 * taken or refused, each shot type's swing window, the hole's reach and the roll time before a
 * ball stops.
 */
using System.IO;
using Xunit;

/// <summary>The rules the jobs rest on: the Custom Settings input checks, the swing's range windows, the hole and the roll time.</summary>
public class RuleTests : StartRun
{
    /// <summary>
    /// The ini is written only when a value is accepted, so its existence shows whether the text
    /// was taken. For example, Water item 3 takes 10 but refuses 11, and Putt item 0 refuses 0 and
    /// 21 but takes 20.
    /// </summary>
    [Theory]
    [InlineData(CustomShot, 0, "", false)]
    [InlineData(CustomShot, 0, "abc", false)]
    [InlineData(CustomShot, 4, "1.5", false)]
    [InlineData(CustomShot, 3, "9", false)]
    [InlineData(CustomShot, 3, "8", true)]
    [InlineData(BallColor, -1, "4", false)]
    [InlineData(BallColor, -1, "3", true)]
    [InlineData(Randomness, 0, "-1", false)]
    [InlineData(Randomness, 0, "0", true)]
    [InlineData(Water, 3, "11", false)]
    [InlineData(Water, 3, "10", true)]
    [InlineData(Putt, 0, "0", false)]
    [InlineData(Putt, 0, "21", false)]
    [InlineData(Putt, 0, "20", true)]
    [InlineData(Putt, 1, "6", false)]
    [InlineData(Impact, 1, "2", false)]
    [InlineData(Impact, 5, "-1", false)]
    [InlineData(PedHit, 3, "-1", false)]
    [InlineData(PedHit, 4, "-1", false)]
    public void CustomSettingsTakeOnlyValidInput(int entry, int item, string text, bool saved)
    {
        string output = Start(Setting(entry, item, text));
        Assert.Equal(saved, File.Exists(IniFile));
        // An accepted value is echoed after the tab on its menu row.
        if (saved) Assert.Contains(": \t" + text + "\n", output);
    }

    [Theory]
    [InlineData(1, 0, 0)]
    [InlineData(0, 1, 0)]
    [InlineData(0, 0, 6)]
    public void SwingMissesABallOutsideTheShotsWindow(int dropShot, int swingShot, int leftTurns)
    {
        // The second ShotType steps on from the dropped type, and the five types wrap, so (swing -
        // drop + 5) % 5 Right presses reach the swing type. Drop 1, swing 0 gives 4 steps, from
        // Putt back to Wood. Six Q turns move a Wood ball out of its window.
        string output = Start(ShotType(dropShot), "NumPad7", ShotType((swingShot - dropShot + 5) % 5), Repeat("Q", leftTurns), Swing);
        Assert.Contains("Subtitle: Ball not in range", output);
    }

    [Fact]
    public void HoleTakesABallWithinSixCentimetresOnEachAxis()
    {
        string[] spawnFlag = MainMenu(2, "Right");
        Assert.Contains("Subtitle: Ball is in hole!", Start(Repeat("E", 4), spawnFlag, Repeat("Q", 4), "D", "D", "S", "NumPad7"));
        Assert.DoesNotContain("in hole", Start(Repeat("Q", 3), spawnFlag, Repeat("E", 3), Repeat("A", 3), Repeat("E", 4), "NumPad7", "100"));
    }

    /// <summary>
    /// A Putt stops between 2100 and 2300 ms after the swing, a Custom shot between 1100 and 1300
    /// ms.
    /// </summary>
    [Theory]
    [InlineData(1, 2100, false)]
    [InlineData(1, 2300, true)]
    [InlineData(2, 1100, false)]
    [InlineData(2, 1300, true)]
    public void BallStopsOnlyAfterItsRollTime(int shotType, int ms, bool stopped)
    {
        string output = Start(ShotType(shotType), "NumPad7", Swing, ms.ToString());
        Assert.Equal(stopped, output.Contains("Subtitle: Ball stopped"));
    }
}
