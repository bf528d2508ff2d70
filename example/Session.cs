using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host's part: runs the scene's frames and takes the player's input a line at a time. Each
/// word is a message sent to the GameManager, as an NGUI button sends it.
/// </summary>
public class Session
{
	public const float FrameTime = 1f / 30;
	public GameManager GM = Scene.Build();

	/// <summary>Runs the frame loop for the given game time, loading the scene again when the game asks.</summary>
	public void Run(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / FrameTime); i++) {
			Engine.Frame(FrameTime);
			if (Application.levelToLoad != null) {
				Application.levelToLoad = null;
				GM = Scene.Build();
			}
		}
	}

	/// <summary>Carries out one line of input, then runs one second and prints what the player sees.</summary>
	public void Line(string line)
	{
		string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		string rest = words.Length > 0 ? line.Trim().Substring(words[0].Length).Trim() : "";
		if (words.Length == 0) {
		} else if (words[0] == "type") {
			GameObject field = GameObject.Find("EnterNameLabel");
			if (field == null) Console.WriteLine("No name field is showing");
			else ((UILabel)field.GetComponent("UILabel")).text = rest;
		} else if (words[0] == "click") {
			GameObject target = GameObject.Find(rest);
			if (target == null) Console.WriteLine("No object " + rest);
			else target.SendMessage("OnClick");
		} else if (words[0] == "gizmos") {
			foreach (Transform t in Engine.FindAll<Transform>().ToList()) t.SendMessage("OnDrawGizmos", SendMessageOptions.DontRequireReceiver);
		} else if (words[0] == "wait") {
			Run(float.Parse(words[1], CultureInfo.InvariantCulture));
		} else {
			foreach (string word in words) {
				if (typeof(GameManager).GetMethod(word) == null) Console.WriteLine("No message " + word);
				else GM.SendMessage(word);
			}
		}
		Run(1);
		Print();
	}

	public void Print()
	{
		Console.WriteLine("Screens: " + string.Join(", ", Scene.Fields<GameObject[]>().Select(f => (GameObject[])f.GetValue(GM)).Where(s => s[0].activeSelf).Select(s => s[0].name)));
		foreach (UILabel label in Engine.FindAll<UILabel>().Where(l => l.gameObject.activeInHierarchy && l.transform.localScale.x > 0))
			Console.WriteLine("  " + label.name + ": " + label.text.Replace("\n", " / ") + " " + label.color);
		Console.WriteLine("Tiles showing: " + Engine.FindAll<RandomSpritePicker>().Count(t => t.gameObject.activeInHierarchy) + (GM.GameType == 3 ? "  Lives: " + GM.Lives1 + " and " + GM.Lives2 : "  Lives: " + GM.Lives));
	}
}
