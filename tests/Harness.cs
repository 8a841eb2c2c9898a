// What every test shares: a fresh world (the engine reset, the scripts' and plugins' static state
// cleared, a PlayerPrefs file of its own, the server stand-in on a free loopback port), and what a
// player does (taps, presses, swipes, waits) and sees (the last frame's draws, the printed lines).
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected StubServer m_server;
	protected string m_site;
	readonly string m_prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		StartServer();
		Environment.SetEnvironmentVariable("PLAYERPREFS", m_prefs);
		Environment.SetEnvironmentVariable("DEVICE_ID", null);
		Environment.SetEnvironmentVariable("FACEBOOK_ID", null);
		Environment.SetEnvironmentVariable("LITE", null);
		Clean();
		Scenes.Register();
	}

	public void Dispose()
	{
		Clean();
		m_server.Stop();
		File.Delete(m_prefs);
	}

	void StartServer()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		m_server = StubServer.Start(port);
		m_site = "http://127.0.0.1:" + port;
		Environment.SetEnvironmentVariable("WWW_SERVER", m_site);
	}

	// Destroys the world and clears the static state the scripts and plugins keep between scenes.
	protected static void Clean()
	{
		Engine.Reset();
		MB_PersistentData.m_instance = null;
		foreach(Type t in typeof(PluginManager).Assembly.GetTypes().Append(typeof(MB_Menu_Level)))
			foreach(FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if(!f.IsLiteral && !f.IsInitOnly)
				{
					object v = f.GetValue(null);
					if(v is ICollection && !(v is Array))
						v.GetType().GetMethod("Clear").Invoke(v, null);
					else
						f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				}
	}

	// A new launch on the same device: the world is gone, the prefs file stays.
	protected static void Relaunch(string scene = "Menus")
	{
		Clean();
		Engine.LoadScene(scene);
	}

	protected static MB_PersistentData Data { get { return MB_PersistentData.m_instance; } }

	protected static void Run(float seconds) { Engine.Run(seconds); }
	protected static void Press(string name, float settle = 1) { Engine.Press(name); Engine.Run(settle); }
	protected static void Tap(float x, float y, float settle = 1) { Engine.Tap(x, y); Engine.Run(settle); }

	protected static bool Shows(string name) { return Engine.Draws.Any(d => d.Text == name || d.Texture == name); }
	protected static string[] Texts() { return Engine.Draws.Where(d => !string.IsNullOrEmpty(d.Text)).Select(d => d.Text).ToArray(); }
	protected static Engine.DrawRecord Drawn(string name) { return Engine.Draws.LastOrDefault(d => d.Text == name || d.Texture == name); }
	protected static bool Printed(string start) { return Engine.Output.Any(l => l.StartsWith(start)); }
	protected static GameObject Obj(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name); }
	// A control drawn inside the screen (pages beside it are drawn off screen).
	protected static bool OnScreen(string name) { return Engine.Draws.Any(d => (d.Text == name || d.Texture == name) && d.Rect.x >= 0 && d.Rect.x < 640); }
	// What the screen showed and what was printed, for the message of a failed assertion.
	protected static string Seen() { return string.Join("\n", Engine.Draws) + "\n--\n" + string.Join("\n", Engine.Output); }

	// The game's service, called by the test itself, e.g. as another player sending a score.
	protected string Get(string pathAndQuery)
	{
		using(HttpClient http = new HttpClient())
			return http.GetStringAsync(m_site + pathAndQuery).Result;
	}

	// The main menu after the splash, on a first launch or the next ones.
	protected static void ToMainMenu()
	{
		Engine.LoadScene("Menus");
		Run(5);
	}

	// Taps each time the character on a wheel is at the next of ANGLES (degrees clockwise from the
	// wheel's top; the top once they are used up), which throws it that way, until the level ends
	// (the results page shows or another scene loads) or SECONDS have passed.
	protected static void Ride(float seconds, params float[] angles)
	{
		string level = Application.loadedLevelName;
		int taps = 0;
		for(int frame = 0; frame < seconds * 30 && Application.loadedLevelName == level && !Obj("Results").active; ++frame)
		{
			GameObject character = Obj("Character");
			GameObject wheel = Engine.Objects.Where(o => o.name == "Main" && o.active)
				.OrderBy(o => Vector3.Distance(o.transform.position, character.transform.position)).First();
			Vector3 d = character.transform.position - wheel.transform.position;
			float angle = taps < angles.Length ? angles[taps] : 0;
			double off = Math.Atan2(d.x, d.y) * 180 / Math.PI - angle;
			if(d.magnitude > 100 && d.magnitude < 130 && Math.Abs((off % 360 + 540) % 360 - 180) < 4)
			{
				Engine.Tap(320, 600);
				++taps;
				Engine.Run(0.3f);
				continue;
			}
			Engine.Step();
		}
		Run(1);
	}
}
