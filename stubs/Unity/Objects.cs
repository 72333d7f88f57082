// Stand-in for the Unity engine (Unity is not on this machine): the object model. GameObjects
// with components, the Transform hierarchy, activation with Unity's message order (Awake, OnEnable,
// Start before the first Update, OnDisable, OnDestroy), SendMessage by reflection, deferred Destroy
// and Instantiate that clones a hierarchy and remaps references that point inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model. SetActive and SetParent compare activeInHierarchy before and
	/// after the change and hand the object to Activate or Deactivate, which walk the Transform
	/// tree sending Awake, OnEnable and OnDisable by reflection. Destroy only queues its target,
	/// and EndOfFrame later runs DestroyNow on it. Instantiate builds the copy inactive, maps each
	/// original object and component to its copy, copies transforms and serialized fields through
	/// that map, and then activates the clone.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	/// <summary>
	/// The header text is discarded here, while Unity's HeaderAttribute keeps it in its header
	/// field.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool la = Alive(a), lb = Alive(b);
			if (!la || !lb) return la == lb;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original); }
		public static void Destroy(Object obj) { if (obj) Engine.destroys.Add(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = Engine.GameObjectOf(obj);
			// A child's whole root hierarchy is kept here, whereas Unity applies this only to root
			// objects and logs a warning for others.
			if (go != null) go.transform.root.gameObject.keep = true;
		}
		public static T FindObjectOfType<T>() where T : Object
		{
			return Engine.AllComponents().OfType<T>().FirstOrDefault(c => Engine.GameObjectOf(c).activeInHierarchy);
		}
	}

	public class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool keep;
		[NonSerialized] bool active = true;
		/// <summary>
		/// Any string is accepted here, whereas Unity throws when a tag is not defined.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			AddComponentInternal(typeof(Transform), false);
		}
		internal GameObject(string name, Type transformType)
		{
			this.name = name;
			Engine.objects.Add(this);
			AddComponentInternal(transformType, false);
		}

		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return (Transform)components[0]; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			bool after = activeInHierarchy;
			if (!before && after) Engine.Activate(this);
			else if (before && !after) Engine.Deactivate(this);
		}

		internal Component AddComponentInternal(Type type, bool fill)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (fill) Placeholders.Fill(c);
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponentInternal(typeof(T), true); }
		public Component AddComponent(Type type) { return AddComponentInternal(type, true); }
		public T GetComponent<T>() { return components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.destroyed) continue;
				received |= Engine.Call(mb, methodName, value);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => !g.destroyed && g.name == name && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject owner;
		public GameObject gameObject { get { return owner; } internal set { owner = value; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		/// Copies engine state from a component of the same type (Instantiate).
		internal virtual void CopyFrom(Component source, Func<object, object> remap) { }
	}

	public class Behaviour : Component
	{
		[NonSerialized] bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (!(this is MonoBehaviour) || !owner.activeInHierarchy) { OnEnabledChanged(); return; }
				if (value) Engine.Wake(this); else Engine.Call((MonoBehaviour)this, "OnDisable", null);
			}
		}
		internal virtual void OnEnabledChanged() { }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started;
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get { return parentTransform; } set { SetParent(value, true); } }
		public Transform root { get { return parentTransform == null ? this : parentTransform.root; } }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool before = owner.activeInHierarchy;
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			bool after = owner.activeInHierarchy;
			if (!before && after) Engine.Activate(owner);
			else if (before && !after) Engine.Deactivate(owner);
		}
		static float Div(float a, float b) { return b == 0 ? 0 : a / b; }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}
		public Vector3 lossyScale
		{
			get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
			return parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
		}
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			Vector3 inParent = parentTransform == null ? w : parentTransform.InverseTransformPoint(w);
			Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		public void LookAt(Vector3 target)
		{
			Vector3 d = target - position;
			if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, Vector3.up);
		}

		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			Transform s = (Transform)source;
			localPosition = s.localPosition;
			localRotation = s.localRotation;
			localScale = s.localScale;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			base.CopyFrom(source, remap);
			sizeDelta = ((RectTransform)source).sizeDelta;
		}
	}

	/// <summary>The frame loop behind the host controls: objects, messages, destroy and scene loads.</summary>
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroys = new List<Object>();
		internal static string pendingScene;
		internal static string activeScene = "Main";
		internal static float fixedAccumulator;

		internal static GameObject GameObjectOf(Object o)
		{
			return o as GameObject ?? (o as Component)?.gameObject;
		}

		internal static IEnumerable<Component> AllComponents()
		{
			return objects.Where(g => !g.destroyed).SelectMany(g => g.components).Where(c => !c.destroyed).ToList();
		}

		static readonly BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// Calls a message on a behaviour if its class (or a base) declares it; true when it did.
		internal static bool Call(MonoBehaviour mb, string message, object arg)
		{
			for (Type t = mb.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(All | BindingFlags.DeclaredOnly))
				{
					if (m.Name != message) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length > 1) continue;
					if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) continue;
					object[] args = ps.Length == 0 ? new object[0] : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
					try { m.Invoke(mb, args); }
					catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
					return true;
				}
			}
			return false;
		}

		/// Awake (once) and OnEnable for a behaviour whose object has just become active.
		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b != null && !(b is MonoBehaviour)) { if (b.enabled) b.OnEnabledChanged(); return; }
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.destroyed) return;
			if (!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
			if (mb.enabled && mb.gameObject.activeInHierarchy && !mb.destroyed) Call(mb, "OnEnable", null);
		}

		static IEnumerable<GameObject> Hierarchy(GameObject go)
		{
			yield return go;
			foreach (Transform child in go.transform.children.ToList())
				foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
		}

		internal static void Activate(GameObject go)
		{
			foreach (GameObject g in Hierarchy(go).Where(g => g.activeInHierarchy).ToList())
				foreach (Component c in g.components.ToList()) Wake(c);
		}

		internal static void Deactivate(GameObject go)
		{
			foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
			{
				if (!b.enabled) continue;
				if (b is MonoBehaviour) { if (((MonoBehaviour)b).awoken) Call((MonoBehaviour)b, "OnDisable", null); }
				else b.OnEnabledChanged();
			}
			foreach (Transform child in go.transform.children.ToList())
				if (child.gameObject.activeSelf) Deactivate(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Deactivate(go);
				foreach (GameObject g in Hierarchy(go).Reverse().ToList())
				{
					foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
						if (mb.awoken) Call(mb, "OnDestroy", null);
					foreach (Component c in g.components) c.destroyed = true;
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null && mb.awoken)
				{
					if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable", null);
					Call(mb, "OnDestroy", null);
				}
				comp.gameObject.components.Remove(comp);
			}
			obj.destroyed = true;
		}

		/// Runs the due destroys and a pending scene load: the end of a frame.
		internal static void EndOfFrame()
		{
			foreach (Object d in destroys.ToList())
			{
				destroys.Remove(d);
				DestroyNow(d);
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				foreach (GameObject g in objects.Where(g => g.transform.parent == null && !g.keep).ToList()) DestroyNow(g);
				activeScene = scene;
				Console.WriteLine("Scene: " + scene);
			}
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original)
		{
			GameObject source = GameObjectOf(original);
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone = CloneTree(source, map);
			clone.name = source.name + "(Clone)";
			Func<object, object> remap = o =>
			{
				object m;
				return o != null && map.TryGetValue(o, out m) ? m : o;
			};
			foreach (var pair in map.ToList())
			{
				Component src = pair.Key as Component;
				if (src == null) continue;
				Component dst = (Component)pair.Value;
				dst.CopyFrom(src, remap);
				if (src is MonoBehaviour) CopyFields((MonoBehaviour)src, (MonoBehaviour)dst, remap);
				if (src is Behaviour) SetEnabledSilently((Behaviour)dst, ((Behaviour)src).enabled);
			}
			if (clone.activeInHierarchy) Activate(clone);
			return (Object)remap(original);
		}

		static void SetEnabledSilently(Behaviour b, bool value)
		{
			typeof(Behaviour).GetField("isEnabled", All).SetValue(b, value);
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, source.transform.GetType());
			go.SetActiveSilently(false);
			go.tag = source.tag;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components.Skip(1))
			{
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.transform.parentTransform = go.transform;
				go.transform.children.Add(childCopy.transform);
			}
			go.SetActiveSilently(source.activeSelf);
			return go;
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField));
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(All | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static void CopyFields(MonoBehaviour src, MonoBehaviour dst, Func<object, object> remap)
		{
			foreach (FieldInfo f in SerializedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), remap));
		}

		static object CopyValue(object v, Func<object, object> remap)
		{
			if (v == null) return null;
			if (v is Object) return remap(v);
			Array array = v as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), remap), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, remap));
				return copy;
			}
			// Values that are not engine objects, arrays or generic lists come back as they are.
			// An instance of a plain serializable class is therefore shared by the original and
			// the clone, where Unity gives the clone its own copy.
			return v;
		}
	}

	public static class GameObjectExtensionsInternal
	{
		internal static void SetActiveSilently(this GameObject go, bool value)
		{
			typeof(GameObject).GetField("active", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(go, value);
		}
	}
}
