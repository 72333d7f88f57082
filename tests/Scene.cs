// Test helpers: each test starts from a fresh engine stand-in and stands in for the scene.
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter Output = new StringWriter();
	GameServer.Server server;

	protected SceneTest()
	{
		EngineHost.Reset();
		Console.SetOut(Output);
		// no request of a test leaves this machine: an unused loopback port unless a test starts the server
		Environment.SetEnvironmentVariable(Cross.JsonManager.ServerSetting, "http://127.0.0.1:9");
	}

	public virtual void Dispose()
	{
		Console.SetOut(console);
		if (server != null) server.Dispose();
	}

	/// The game server stand-in on a free port, reached through GAME_SERVER.
	protected GameServer.Server Server
	{
		get
		{
			if (server == null)
			{
				server = new GameServer.Server(0);
				Environment.SetEnvironmentVariable(Cross.JsonManager.ServerSetting, server.Url);
			}
			return server;
		}
	}

	protected static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	protected static void InCulture(string name, Action action)
	{
		CultureInfo old = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo(name);
		try { action(); } finally { CultureInfo.CurrentCulture = old; }
	}

	protected static void Frames(int n) { EngineHost.RunFrames(n); }
	protected static void Seconds(float s) { EngineHost.RunFrames((int)Math.Ceiling(s * 60)); }

	/// Runs frames until every request has had its reply and its callbacks (a few seconds at most).
	protected static void Settle()
	{
		Frames(1);
		for (int i = 0; i < 500 && UnityEngine.Object.FindObjectOfType<Cross.JsonOperation>() != null; i++)
		{
			Thread.Sleep(10);
			Frames(1);
		}
	}

	/// Waits, without running frames, until what was sent has reached the server stand-in.
	protected bool Arrived(Func<GameServer.Server, bool> sent)
	{
		for (int i = 0; i < 200; i++)
		{
			lock (Server) if (sent(Server)) return true;
			Thread.Sleep(10);
		}
		return false;
	}

	protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

	// a scene slot of a component, read or filled as the scene would
	static FieldInfo Field(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return f;
		}
		throw new MissingFieldException(name);
	}
	protected static T Get<T>(object o, string name) { return (T)Field(o, name).GetValue(o); }
	protected static void Set(object o, string name, object value) { Field(o, name).SetValue(o, value); }
	protected static string Text(object o, string name) { return Get<UnityEngine.UI.Text>(o, name).text; }
}
