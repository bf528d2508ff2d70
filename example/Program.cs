using System;

/// <summary>The start: builds the scene, shows it, then plays the lines typed on standard input.</summary>
public static class Program
{
	public static void Main()
	{
		Session session = new Session();
		session.Run(1);
		session.Print();
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine("> " + line);
			session.Line(line);
		}
	}
}
