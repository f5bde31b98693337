/*
 * Drives the built game as a separate process, one test per behaviour. Each test feeds a script of
 * commands on standard input, reads all printed output once the game exits, and checks for
 * expected substrings in order through Shows. Several tests also assert on the whole output, such
 * as counting shots or checking how it ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

// Each test plays the built game as a player does: lines typed in, printed lines read back.
public class GameTests
{
    /// <summary>
    /// Starts a round, waits three seconds (150 frames) to get past the countdown, then gazes at
    /// (10, 0, 0) so that a following trigger can shoot.
    /// </summary>
    const string Round = "play\nwait 3\nlook 10 0 0\n";

    // Plays the built game with the typed lines and checks that its output holds each part, in order.
    static string Shows(string input, params string[] parts)
    {
        // Runs Example.dll from the test's own output folder, so the game must be built alongside
        // the tests.
        var p = Process.Start(new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll"))
            { RedirectStandardInput = true, RedirectStandardOutput = true });
        p.StandardInput.Write(input);
        // Closing input makes the game's ReadLine return null, which ends its loop; without this,
        // ReadToEnd would wait forever.
        p.StandardInput.Close();
        var output = p.StandardOutput.ReadToEnd();
        int at = 0;
        // Each search starts at the previous match's index, not past its end, so parts must appear
        // in order but a repeated part can match the same occurrence again.
        foreach (var part in parts) Assert.True((at = output.IndexOf(part, at)) >= 0, part + " missing from\n" + output);
        return output;
    }

    [Fact]
    public void StartsOnMainScreen() => Shows("jump\n", "[main on | help off | result off | vr off | time 02:00 | score 0 |", "unknown command");

    [Fact]
    public void HelpOpensAndCloses() => Shows("help\nclosehelp\n", "plays click", "help on", "plays click", "help off");

    [Fact]
    public void RateOpensStorePage() => Shows("rate\n", "click at volume 1\nopen URL https://play.google.com/store/apps/details?id=com.example.vr.basketball");

    [Fact]
    public void SoundMutesAndUnmutes() => Shows("sound\nsound\n", "click at volume 0\n", "sound off]", "click at volume 1\n", "sound on]");

    [Fact]
    public void RoundCountsDownThenEndsAfter120Seconds() => Assert.DoesNotContain("Trigger", Shows("play\nwait 1\nwait 1\nwait 1\nwait 118\nwait 1\nwait 1\ntrigger\n",
        "main off | help off | result off | vr on | countdown 3/3", "2/2", "1/1",
        "time 01 : 59 | score 0 | power 0.50/0.50", "00 : 01", "result off | vr on | time 00 : 00 | score 0 | power 1.00/1.00",
        "GameResult\n[main off | help off | result on"));

    [Fact]
    public void ShootsAtGazePoint() => Shows(Round + "trigger\n", "plays shot at volume 1\n", "| ball (5.35, 4.49, 0.00)]");

    [Fact]
    public void NoShotBeforeRoundOffTargetOrBeforeLanding()
    {
        // Five triggers are sent: before the round, at the origin, at (1, -10, 0), on target, and
        // again at once while the ball flies; only the on-target one may shoot.
        var output = Shows("look 10 0 0\ntrigger\n" + Round + "look 0 0 0\ntrigger\nlook 1 -10 0\ntrigger\nlook 10 0 0\ntrigger\ntrigger\n", "velocity=(NaN, NaN, NaN)", "ball (5.35, 4.49, 0.00)");
        Assert.Single(Regex.Matches(output, "plays shot"));
    }

    [Fact]
    public void GoalScores() => Shows(Round + "trigger\ngoal\n", "plays goal at volume 1\nps_Goal plays\n", "score 1 |");

    /// <summary>
    /// After the floor contact, 0.98 s is 49 frames and 0.02 s one more: the ball is still there
    /// for the bounce after 49 frames and gone after 50.
    /// </summary>
    [Fact]
    public void BouncesThenLandsAndIsRemovedASecondLater() => Shows(Round + "trigger\nbounce\nbounce\nbounce\nbounce\nbounce\nfloor\nwait 0.98\nbounce\nwait 0.02\nbounce\ntrigger\n",
        "bounce at volume 1\n", "bounce at volume 0.7\n", "bounce at volume 0.5\n", "bounce at volume 0.2\n", "bounce at volume 0.1\n",
        "bounce at volume 0.1\n", "bounce at volume 0.1\n", "no ball in play", "plays shot");

    [Fact]
    public void BackGoesHomeAndStopsTheRound()
    {
        var home = "[main on | help off | result off | vr off | time 02:00 | score 0 | power 0.50/0.50 | sound on]\n";
        // The last three status lines must all be the home screen: after back, after 200 seconds
        // of waiting, and after a second back.
        Assert.EndsWith("HOME\n" + home + home + home, Shows("play\nhome\n" + Round + "back\nwait 200\nback\n", "stand-in)\n[main on | help off | result off | vr off | time", "click at volume 1\ninterstitial ad shown"));
    }

    [Fact]
    public void ReplayRestartsCountdown() => Shows(Round + "trigger\ngoal\nwait 120\nreplay\n", "result on", "result off | vr on | countdown 3/3 | time 00 : 00 | score 0");

    [Fact]
    public void EscapeQuitsOnlyFromMainScreen() => Assert.DoesNotContain("help on", Shows("play\nescape\nhome\nescape\nhelp\n", "interstitial", "EXIT"));
}
