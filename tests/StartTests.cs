// S1: the start, and the engine stand-in's rules that every job rests on.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : SceneTest
{
	[Fact]
	public void MainLoadsTitleAndGameManagerFadesIn()
	{
		Make<Main>();
		Frames(1);
		Assert.Equal("Title", Scene);
		Assert.Contains("Scene: Title", Output.ToString());

		Make<GameManager>();
		Assert.True(ScreenFadeManager.Instance.Fading);
		Seconds(0.4f);
		Assert.DoesNotContain("フェードイン完了", Output.ToString());
		Seconds(0.2f);
		Assert.Contains("フェードイン完了", Output.ToString());
		Assert.False(ScreenFadeManager.Instance.Fading);
	}

	class Probe : MonoBehaviour
	{
		public static List<string> Log = new List<string>();
		public GameObject part;
		public Text label;
		public Probe other;
		public List<GameObject> parts;
		void Awake() { Log.Add("Awake " + name); }
		void OnEnable() { Log.Add("OnEnable " + name); }
		void Start() { Log.Add("Start " + name); }
		void Update() { Log.Add("Update " + name); }
		void OnDisable() { Log.Add("OnDisable " + name); }
		void OnDestroy() { Log.Add("OnDestroy " + name); }
	}

	[Fact]
	public void LifecycleRunsInUnityOrderAndDestroyWaitsForTheFrameEnd()
	{
		Probe.Log.Clear();
		var go = new GameObject("a");
		go.SetActive(false);
		var probe = go.AddComponent<Probe>();
		Assert.Empty(Probe.Log);
		go.SetActive(true);
		Frames(1);
		go.SetActive(false);
		Object.Destroy(go);
		Assert.False(go == null);
		Frames(1);
		Assert.True(go == null);
		Assert.Equal(new[] { "Awake a", "OnEnable a", "Start a", "Update a", "OnDisable a", "OnDestroy a" }, Probe.Log);
	}

	[Fact]
	public void PlaceholdersFillTheSceneSlotsAndInstantiateRemapsInsideReferences()
	{
		var probe = Make<Probe>("p");
		Assert.False(probe.part.activeSelf);
		Assert.Same(probe.transform, probe.part.transform.parent);
		Assert.True(probe.label.gameObject.activeSelf);
		Assert.Same(probe, probe.other);
		Assert.Empty(probe.parts);

		probe.parts.Add(probe.part);
		probe.label.text = "x";
		var clone = Object.Instantiate(probe);
		Assert.Equal("p(Clone)", clone.name);
		Assert.NotSame(probe.part, clone.part);
		Assert.Same(clone.transform, clone.part.transform.parent);
		Assert.Same(clone.part, clone.parts[0]);
		Assert.Equal("x", clone.label.text);
		Assert.Same(clone, clone.other);
	}
}
