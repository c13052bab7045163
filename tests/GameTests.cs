using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Each test plays the game through the player, as a user types to it.
public class GameTests
{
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

	[Fact]
	public void StartShowsTheStoredHighScoreAndMovesThePopupOut()
	{
		PlayerPrefs.SetInt("Score", 4321);
		string[] output = Play();
		Assert.Equal("android com.galrotra.fireworksfree.FireworksActivity.setupAdsStatic(480)", output[0]);
		Assert.Equal("CurrScore 0 HighScore 4321 popup x 150", output.Last());
	}
}
