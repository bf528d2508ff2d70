using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh from the example's scene, with fresh PlayerPrefs.</summary>
public abstract class GameTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	readonly StringWriter output = new StringWriter();
	protected Session S;

	protected GameTest()
	{
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs", "server"))) dir = Path.GetDirectoryName(dir);
		Environment.SetEnvironmentVariable("UNITY_WWW_DIR", Path.Combine(dir, "stubs", "server"));
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", null);
		Environment.SetEnvironmentVariable("FACEBOOK_ID", null);
		Environment.SetEnvironmentVariable("FACEBOOK_NAME", null);
		Console.SetOut(output);
		PlayerPrefs.DeleteAll();
		Launch();
	}

	public void Dispose() { Console.SetOut(console); }

	protected GameManager GM { get { return S.GM; } }

	protected string Output { get { return output.ToString(); } }

	/// <summary>Starts the game as the engine loads the scene, and runs its first frame.</summary>
	protected void Launch()
	{
		S = new Session();
		Run(Session.FrameTime);
	}

	protected void Run(float seconds) { S.Run(seconds); }

	protected void Send(params string[] messages)
	{
		foreach (string message in messages) GM.SendMessage(message);
	}

	protected static bool Up(GameObject[] screen) { return screen[0].activeSelf; }

	protected static UILabel Label(string name) { return (UILabel)GameObject.Find(name).GetComponent("UILabel"); }

	protected static string Text(string labelName) { return Label(labelName).text; }

	protected void SignInGuest(string name)
	{
		Send("ShowEnterName", "KillGuestorFace");
		S.Line("type " + name);
		Send("CheckName");
		Run(1);
	}

	protected void SignInFacebook()
	{
		Environment.SetEnvironmentVariable("FACEBOOK_ID", "1001");
		Environment.SetEnvironmentVariable("FACEBOOK_NAME", "Žana");
		Send("FacebookLogin");
		Run(2);
	}

	/// <summary>From the main menu through the difficulty screen and the countdown to the first round.</summary>
	protected void StartGame(string mode)
	{
		PlayerPrefs.SetInt("TutorialShown", 1);
		Send("CheckTutorial", mode, "KillDifficulty", "ShowCountdown");
		Run(1);
		Send("KillCountdown", "StartGameRunning", "ShowGamePlay", "StartRound");
		Run(0.1f);
	}

	/// <summary>Answers the tiles showing, rightly or not; a duel player adds "1" or "2".</summary>
	protected void Answer(bool right, string player = "")
	{
		Send((GM.CurrentNumber % 2 == 1 == right ? "CheckOdd" : "CheckEven") + player);
		Run(0.7f);
	}

	protected void LoseGame()
	{
		for (int i = 0; i < 3; i++) Answer(false);
		Run(1);
	}
}
