// The host's part of the example: it stands in for the scene that holds Main, and runs frames
// of the engine stand-in until Main has loaded the Title scene.
using UnityEngine;

class Program
{
	static void Main()
	{
		new GameObject("Main").AddComponent<global::Main>();
		EngineHost.RunFrames(60);
	}
}
