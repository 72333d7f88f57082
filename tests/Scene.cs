// Test helpers: each test starts from a fresh engine stand-in and stands in for the scene.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter Output = new StringWriter();

	protected SceneTest()
	{
		EngineHost.Reset();
		Console.SetOut(Output);
		// no request of a test leaves this machine: an unused loopback port unless a test sets it
		Environment.SetEnvironmentVariable(Cross.JsonManager.ServerSetting, "http://127.0.0.1:9");
	}

	public void Dispose() { Console.SetOut(console); }

	protected static T Make<T>(string name = null) where T : Component
	{
		return new GameObject(name ?? typeof(T).Name).AddComponent<T>();
	}

	protected static void Frames(int n) { EngineHost.RunFrames(n); }
	protected static void Seconds(float s) { EngineHost.RunFrames((int)Math.Ceiling(s * 60)); }

	protected static string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }
}
