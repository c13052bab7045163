/*
 * Drives the whole game through Player.Run with scripted input lines and checks what it prints:
 * sounds, store links, quitting, the firework lines written by show, and the status line printed
 * after each input line's frames. Play captures the console for one run and returns its lines.
 * Status reads a number out of a status line. Player.Run resets the engine's objects and input
 * flags at its start, but PlayerPrefs.txt in the working directory outlives a run, so a high score
 * saved by one run is read by the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Each test plays the game through the player, as a user types to it.
public class GameTests
{
	/// <summary>
	/// Console.Out is swapped for a StringWriter and restored in finally, so a throwing run does
	/// not leave later output captured. Lines are joined with "\n" so that each ReadLine yields one
	/// command, and an argument that itself holds "\n" becomes two commands.
	/// </summary>
	private static string[] Play(params string[] lines)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			Player.Run(new StringReader(string.Join("\n", lines)));
		}
		finally {
			Console.SetOut(console);
		}
		return output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
	}

	/// <summary>
	/// Returns the integer after the label: in "CurrScore 0 HighScore 4321 popup x 150", the label
	/// "HighScore" gives 4321. A missing label leaves an empty group, so int.Parse throws.
	/// </summary>
	private static int Status(string line, string text)
	{
		return int.Parse(Regex.Match(line, text + " (-?\\d+)").Groups[1].Value);
	}

	[Fact]
	public void StartShowsTheStoredHighScoreAndMovesThePopupOut()
	{
		// The score is written before Run so that the first status line can show it. output[0] is
		// printed during the frame that Run runs on the empty line, ahead of that frame's status
		// line.
		PlayerPrefs.SetInt("Score", 4321);
		string[] output = Play();
		Assert.Equal("android com.galrotra.fireworksfree.FireworksActivity.setupAdsStatic(480)", output[0]);
		Assert.Equal("CurrScore 0 HighScore 4321 popup x 150", output.Last());
	}

	[Fact]
	public void TouchLaunchesAFireworkWithItsSound()
	{
		// Pixel (240, 400) with the camera at (0, 0, -10) and 100 pixels a unit gives (2.40, 4.00,
		// -10.00). The digit in the prefab name picks the sound and its expected start time. The
		// stop must be the line just before the last status line, so it falls in the final frame.
		string[] output = Play("down 240 400", "show", "wait 88", "wait 1");
		Match item = Regex.Match(string.Join("\n", output), "Item0 pItem_(\\d) at \\(2.40, 4.00, -10.00\\)");
		Assert.True(item.Success);
		int type = int.Parse(item.Groups[1].Value);
		string sound = "sound ItemSound" + (type + 1);
		Assert.Contains(sound + " plays from " + new[] { 7, 3, 5 }[type] + " s", output);
		Assert.Equal(sound + " stops", output[output.Length - 2]);
		Assert.DoesNotContain(sound + " stops", output.Take(output.Length - 2));
	}

	[Fact]
	public void HoldGrowsDragMovesAndReleaseOrSlidingOffLetsGo()
	{
		string[] output = Play("down 240 400", "drag 100 200", "show", "up", "wait 5", "show",
			"down 300 300", "wait 100", "drag 600 300", "drag 200 200", "show", "up", "down 200 200", "show");
		// drag 100 200 moves the held firework to (1.00, 2.00). A later touch at 300 300 lands at
		// (3.00, 3.00), and one at 200 200 lands at (2.00, 2.00).
		Assert.Contains("Item0 pItem_", output.First(l => l.Contains("(1.00, 2.00, -10.00) scale 0.0026")));
		Assert.Contains(" scale 0.0026 ", output.Where(l => l.StartsWith("Item0 ")).Last());
		Assert.Contains("Item1 pItem_", output.Last(l => l.Contains("(3.00, 3.00, -10.00) scale 0.0200")));
		Assert.Contains("(2.00, 2.00, -10.00) scale 0.0024", output.Last(l => l.StartsWith("Item2 ")));
	}

	[Fact]
	public void ScoreCountsTheSparksAndTheHighScoreLastsToTheNextStart()
	{
		// With the file gone, GetInt gives 0 for the missing key, so the high score starts from
		// nothing. output[Length - 2] is the show line of the single firework, printed just before
		// the status line.
		File.Delete("PlayerPrefs.txt");
		string[] output = Play("down 240 400", "up", "wait 100", "show");
		int sparks = int.Parse(Regex.Match(output[output.Length - 2], "sparks (\\d+)").Groups[1].Value);
		int score = Status(output.Last(), "CurrScore"), high = Status(output.Last(), "HighScore");
		Assert.InRange(score - sparks, -50, 49);
		Assert.True(high >= score && high > 0);
		Assert.Equal(high, Status(Play().Last(), "HighScore"));
	}

	[Fact]
	public void TheHundredthTouchTakesTheFirstSlotAgain()
	{
		// Each element splits into a down line and an up line, so 99 touches and releases come
		// before the 100th touch.
		string[] output = Play(Enumerable.Repeat("down 240 400\nup", 99).Append("down 100 100").Append("show").ToArray());
		Assert.Single(output, l => l.StartsWith("Item0 "));
		Assert.Contains("Item0 pItem_", output.Single(l => l.Contains("(1.00, 1.00, -10.00)")));
		Assert.Contains(output, l => l.StartsWith("Item98 "));
	}

	[Fact]
	public void BackKeyShowsAndHidesTheQuitPopup()
	{
		string[] output = Play("esc", "esc");
		// After two esc lines, the second to last line is the status after the first esc and the
		// last is the status after the second.
		Assert.EndsWith("popup x 12", output[output.Length - 2]);
		Assert.EndsWith("popup x 150", output.Last());
	}

	[Fact]
	public void PopupButtonsOpenTheirLinksAndQuit()
	{
		// QuitBtn1 to QuitBtn5 are centred at y 600, 480, 360, 240 and 120 pixels (720 - 120 * i),
		// each 80 pixels tall. Once quit sets Application.mQuit the read loop stops, so the final
		// esc is never read.
		string[] output = Play("esc", "down 240 600", "up", "down 240 480", "up", "down 240 360", "up",
			"down 240 120", "up", "down 240 240", "up", "esc");
		Assert.Equal(new[] { "open market://details?id=com.galrotra.abccarsfree", "open market://details?id=com.galrotra.heartshooter3dfree",
			"open market://details?id=com.galrotra.bubblesfree", "open market://details?id=com.galrotra.snowflakesfree", "quit" },
			output.Where(l => l.StartsWith("open ") || l == "quit"));
		Assert.Equal("quit", output[output.Length - 2]);
		Assert.DoesNotContain(output, l => l.StartsWith("sound "));
	}

	[Fact]
	public void ATouchElsewhereLaunchesNothingAndClosesThePopupOnRelease()
	{
		// Pixel (50, 50) lies outside every QuitBtn box, which span x 90 to 390 pixels, and hits
		// only Sky.
		string[] output = Play("esc", "down 50 50", "show", "up");
		Assert.EndsWith("popup x 12", output[output.Length - 2]);
		Assert.EndsWith("popup x 150", output.Last());
		Assert.DoesNotContain(output, l => l.StartsWith("Item") || l.StartsWith("sound "));
	}
}
