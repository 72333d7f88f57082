// Stand-in for the Unity engine (Unity is not on this machine): the frame loop, the blank
// placeholders that stand for the scene's references, and the host controls that tests and the
// example use in place of a player and a device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>Host controls: run frames, feed input, reset, quit.</summary>
	public static class EngineHost
	{
		internal static readonly List<Action> nextFrame = new List<Action>();

		/// Runs n frames of 1/60 s (scaled by Time.timeScale).
		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		static IEnumerable<MonoBehaviour> Running()
		{
			return Engine.AllComponents().OfType<MonoBehaviour>().Where(m => m.enabled && m.gameObject.activeInHierarchy).ToList();
		}

		static bool Live(MonoBehaviour m) { return !m.destroyed && m.enabled && m.gameObject.activeInHierarchy; }

		static void Frame()
		{
			Time.deltaTime = 1f / 60f * Time.timeScale;
			Time.time += Time.deltaTime;
			foreach (Action a in nextFrame.ToList()) { nextFrame.Remove(a); a(); }

			foreach (MonoBehaviour m in Running().Where(m => !m.started))
				if (Live(m) && !m.started) { m.started = true; Engine.Call(m, "Start", null); }

			float frameDelta = Time.deltaTime;
			Engine.fixedAccumulator += frameDelta;
			while (Engine.fixedAccumulator >= Time.fixedDeltaTime - 1e-6f)
			{
				Engine.fixedAccumulator -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (MonoBehaviour m in Running().Where(m => m.started)) if (Live(m)) Engine.Call(m, "FixedUpdate", null);
				foreach (Rigidbody body in Engine.AllComponents().OfType<Rigidbody>().Where(b => b.gameObject.activeInHierarchy)) body.Step(Time.fixedDeltaTime);
			}
			Time.deltaTime = frameDelta;

			List<MonoBehaviour> running = Running().Where(m => m.started).ToList();
			foreach (MonoBehaviour m in running) if (Live(m)) Engine.Call(m, "Update", null);
			foreach (Animator a in Engine.AllComponents().OfType<Animator>()) a.Advance(Time.deltaTime);
			foreach (MonoBehaviour m in running) if (Live(m)) Engine.Call(m, "LateUpdate", null);
			Engine.EndOfFrame();
			Input.buttonsDown.Clear();
			Input.buttonsUp.Clear();
			Input.keysDown.Clear();
		}

		/// Moves the mouse for the next frame.
		public static void MouseMove(Vector3 position) { Input.position = position; }
		/// Presses the left button at a position in the next frame.
		public static void MouseDown(Vector3 position)
		{
			Input.position = position;
			Input.buttonsDown.Add(0);
		}
		/// Releases the left button at a position in the next frame.
		public static void MouseUp(Vector3 position)
		{
			Input.position = position;
			Input.buttonsUp.Add(0);
		}
		/// Presses a key in the next frame.
		public static void KeyDown(KeyCode key) { Input.keysDown.Add(key); }

		/// Sends OnApplicationQuit to every object.
		public static void Quit()
		{
			foreach (GameObject g in Engine.objects.ToList()) g.SendMessage("OnApplicationQuit", null, SendMessageOptions.DontRequireReceiver);
		}

		/// Forgets every object, the scene, time, PlayerPrefs, input and the device stand-ins' records.
		public static void Reset()
		{
			foreach (GameObject g in Engine.objects.ToList())
			{
				foreach (Component c in g.components) c.destroyed = true;
				g.destroyed = true;
			}
			Engine.objects.Clear();
			Engine.destroys.Clear();
			Engine.pendingScene = null;
			Engine.activeScene = "Main";
			Engine.fixedAccumulator = 0;
			nextFrame.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Time.deltaTime = 0;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			PlayerPrefs.DeleteAll();
			Input.position = Vector3.zero;
			Input.buttonsDown.Clear();
			Input.buttonsUp.Clear();
			Input.keysDown.Clear();
			Application.openedUrls.Clear();
			AppLovin.Reset();
			Social.Active = null;
			Cross.Android.AlertDialog.Current = null;
		}
	}

	/// <summary>
	/// Blank placeholders for the scene's references: every serialized field a new component leaves
	/// null gets a blank object, as if the scene held blank objects in every slot.
	/// </summary>
	internal static class Placeholders
	{
		static readonly List<Component> filling = new List<Component>();

		internal static void Fill(Component c)
		{
			if (!(c is MonoBehaviour)) return;
			filling.Add(c);
			try
			{
				foreach (FieldInfo f in Engine.SerializedFields(c.GetType()))
				{
					object v = f.GetValue(c);
					if (v == null)
					{
						v = Make(f.FieldType, f.Name, c);
						if (v != null) f.SetValue(c, v);
						continue;
					}
					IList list = v as IList;
					Type element = ElementType(f.FieldType);
					if (list == null || element == null) continue;
					for (int i = 0; i < list.Count; i++)
						if (list[i] == null) list[i] = Make(element, f.Name + i, c);
				}
			}
			finally { filling.Remove(c); }
		}

		static Type ElementType(Type t)
		{
			if (t.IsArray) return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
			return null;
		}

		static GameObject Child(string name, Component owner, bool active, Type transformType)
		{
			GameObject go = new GameObject(name, transformType ?? typeof(Transform));
			if (!active) go.SetActiveSilently(false);
			go.transform.SetParent(owner.transform, false);
			return go;
		}

		static object Make(Type t, string name, Component owner)
		{
			if (t == typeof(GameObject)) return Child(name, owner, false, null);
			if (typeof(Rigidbody).IsAssignableFrom(t) || typeof(Collider).IsAssignableFrom(t))
				return owner.GetComponent(t) ?? owner.gameObject.AddComponent(t);
			if (typeof(Transform).IsAssignableFrom(t)) return Child(name, owner, true, t).transform;
			if (typeof(Component).IsAssignableFrom(t))
			{
				if (t.Assembly == typeof(Object).Assembly) return Child(name, owner, true, null).AddComponent(t);
				Component scene = Engine.AllComponents().FirstOrDefault(x => t.IsInstanceOfType(x) && x.gameObject.activeInHierarchy)
					?? filling.FirstOrDefault(x => t.IsInstanceOfType(x));
				return scene ?? Child(name, owner, false, null).AddComponent(t);
			}
			if (typeof(Object).IsAssignableFrom(t))
			{
				Object asset = (Object)Activator.CreateInstance(t, true);
				asset.name = name;
				return asset;
			}
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (ElementType(t) != null) return Activator.CreateInstance(t);
			if (t.IsClass && t != typeof(string) && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return null;
		}
	}
}
