// Stand-in for the Unity player, and the program's start (`dotnet run`): it lays out in code the objects
// that the game's scene holds, runs the frame loop, and turns typed lines into touches, keys and frames.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Player
{
	private static TextMesh mCurrScoreTxt;
	private static TextMesh mHighScoreTxt;
	private static GameObject mQuitPopup;

	public static void Main(string[] args)
	{
		Run(Console.In);
	}

	public static void Run(TextReader input)
	{
		Engine.Reset();
		Input.mHeld = Application.mQuit = false;
		new GameObject("Camera").AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		Box("Sky", 240, 400, 480, 800, 0);
		mQuitPopup = new GameObject("QuitPopup");
		mQuitPopup.tag = "QuitPopup";
		for (int i = 1; i <= 5; ++i) {
			Box("QuitBtn" + i, 240, 720 - 120 * i, 300, 80, -1);
		}
		mCurrScoreTxt = Text("CurrScore");
		mHighScoreTxt = Text("HighScore");
		GameObject game = new GameObject("Game");
		global::Main main = game.AddComponent<global::Main>();
		main.ItemSound1 = Sound(game, "ItemSound1");
		main.ItemSound2 = Sound(game, "ItemSound2");
		main.ItemSound3 = Sound(game, "ItemSound3");
		game.AddComponent<UserInput>();
		Frame("");
		string line;
		while (!Application.mQuit && (line = input.ReadLine()) != null) {
			Frame(line);
		}
	}

	// down X Y, drag X Y, up, esc, wait N or show: one frame (wait: N frames), then the status line.
	private static void Frame(string line)
	{
		string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string command = word.FirstOrDefault();
		switch (command) {
			case "down":
				Input.mDown = Input.mHeld = true;
				goto case "drag";
			case "drag":
				Input.mousePosition = new Vector3(int.Parse(word[1]), int.Parse(word[2]), 0);
				break;
			case "up":
				Input.mUp = true;
				Input.mHeld = false;
				break;
			case "esc":
				Input.mKeyDown = KeyCode.Escape;
				break;
		}
		// Frames run only as lines are read, one per line or N for wait, unlike Unity's player,
		// which runs them on its own clock.
		for (int i = command == "wait" ? int.Parse(word[1]) : 1; i > 0; --i) {
			Engine.Step();
			Input.mDown = Input.mUp = false;
			Input.mKeyDown = null;
		}
		if (command == "show") {
			foreach (GameObject firework in Engine.mObjects.Where(g => g.mPrefab != null)) {
				ParticleSystem ps = (ParticleSystem)firework.GetComponent("ParticleSystem");
				ParticleSystem.Particle[] spark = new ParticleSystem.Particle[1];
				ps.GetParticles(spark);
				Console.WriteLine(firework.name + " " + firework.mPrefab + " at " + firework.transform.position + " scale " + firework.transform.localScale.x.ToString("0.0000") + " sparks " + ps.particleCount + " colour " + spark[0].color);
			}
		}
		Console.WriteLine("CurrScore " + mCurrScoreTxt.text + " HighScore " + mHighScoreTxt.text + " popup x " + mQuitPopup.transform.position.x);
	}

	private static void Box(string name, float x, float y, float width, float height, float z)
	{
		GameObject box = new GameObject(name);
		box.transform.position = new Vector3(x / Camera.cPIXELS_PER_UNIT, y / Camera.cPIXELS_PER_UNIT, z);
		box.AddComponent<Collider>().size = new Vector3(width / Camera.cPIXELS_PER_UNIT, height / Camera.cPIXELS_PER_UNIT, 0.1f);
	}

	private static TextMesh Text(string tag)
	{
		GameObject text = new GameObject(tag);
		text.tag = tag;
		return text.AddComponent<TextMesh>();
	}

	private static AudioSource Sound(GameObject game, string name)
	{
		AudioSource sound = game.AddComponent<AudioSource>();
		sound.name = name;
		return sound;
	}
}
