// The start: registers the scenes, loads the first one (--scene NAME, default Menus) and runs the commands
// read from SCRIPT or standard input, one a line, until their end or until the game quits.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		int at = Array.IndexOf(args, "--scene");
		string scene = at >= 0 && at + 1 < args.Length ? args[at + 1] : "Menus";
		string script = args.Where((a, i) => at < 0 || (i != at && i != at + 1)).FirstOrDefault();
		Scenes.Register();
		Engine.LoadScene(scene);
		Engine.Step();
		TextReader input = script != null ? new StreamReader(script) : Console.In;
		string line;
		while(!Engine.QuitRequested && (line = input.ReadLine()) != null)
			Host.Execute(line);
	}
}

public static class Host
{
	// How long the frames run after an input command, so that its effect shows.
	public const float Settle = 1f;

	public static void Execute(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		float[] n = arg.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f).Concat(new float[4]).ToArray();
		switch(words[0])
		{
			case "": return;
			case "wait": Engine.Run(n[0]); return;
			case "tap": Engine.Tap(n[0], n[1]); break;
			case "press": Engine.Press(arg); break;
			case "swipe": Engine.Swipe(n[0], n[1], n[2], n[3]); break;
			case "key": Engine.Key((KeyCode)Enum.Parse(typeof(KeyCode), arg, true)); break;
			case "type": Engine.Type(arg); break;
			case "alert": EtceteraAndroid.answerAlert(arg); break;
			case "prompt": EtceteraAndroid.answerPrompt(arg); break;
			case "screen": PrintScreen(); return;
			case "quit": Engine.QuitRequested = true; return;
			default: Engine.Print("unknown command: " + line.Trim()); return;
		}
		Engine.Run(Settle);
	}

	// What the last frame drew, topmost last, then the scene's visible objects.
	static void PrintScreen()
	{
		foreach(Engine.DrawRecord draw in Engine.Draws)
			Engine.Print("draw: " + draw);
		foreach(GameObject go in Engine.Objects.Where(o => o.active && o.renderer != null && o.renderer.enabled))
			Engine.Print("object: " + go.name + " " + go.transform.position);
	}
}
