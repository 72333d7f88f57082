// Stand-in for the Unity engine (Unity is not on this machine): physics bodies that move in fixed
// steps under gravity (contacts are not detected: the host sends them), renderers, camera, animator,
// audio and blank assets. Nothing is drawn and nothing is heard.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// ---- blank assets ----
	public class Sprite : Object { }
	public class Material : Object { }
	public class PhysicMaterial : Object { }
	public class RuntimeAnimatorController : Object { }
	public class AudioClip : Object { }

	// ---- physics ----
	public class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool isKinematic;
		public bool useGravity = true;
		public float mass = 1f;
		public float drag;

		/// A force along the body's local axes over one fixed step.
		public void AddRelativeForce(float x, float y, float z) { AddRelativeForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force)
		{
			if (isKinematic) return;
			velocity += transform.rotation * force * (Time.fixedDeltaTime / mass);
		}

		internal void Step(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			if (drag > 0) velocity *= Mathf.Max(0, 1f - drag * dt);
			transform.position += velocity * dt;
			if (angularVelocity.sqrMagnitude > 0)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}

		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			Rigidbody s = (Rigidbody)source;
			velocity = s.velocity; angularVelocity = s.angularVelocity; isKinematic = s.isKinematic;
			useGravity = s.useGravity; mass = s.mass; drag = s.drag;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public PhysicMaterial material;
		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			Collider s = (Collider)source;
			enabled = s.enabled; isTrigger = s.isTrigger; material = s.material;
		}
	}
	public class BoxCollider : Collider
	{
		public Vector3 center;
		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			base.CopyFrom(source, remap);
			center = ((BoxCollider)source).center;
		}
	}
	public class SphereCollider : Collider { }

	/// A contact as the host reports it: the other body's GameObject.
	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
	}

	// ---- rendering ----
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public Material[] materials = new Material[1];
		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			Renderer s = (Renderer)source;
			enabled = s.enabled; material = s.material; materials = (Material[])s.materials.Clone();
		}
	}
	public class MeshRenderer : Renderer { }
	public class TrailRenderer : Renderer
	{
		public float time = 5f;
		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			base.CopyFrom(source, remap);
			time = ((TrailRenderer)source).time;
		}
	}
	public class LineRenderer : Renderer
	{
		public void SetPosition(int index, Vector3 position) { }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}

	/// A camera over a fixed screen of 720 x 1280 pixels: a screen point maps linearly onto the
	/// camera's own plane (one world unit per 128 pixels), turned by the camera's rotation.
	public class Camera : Behaviour
	{
		public const float PixelsPerUnit = 128f;
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 local = new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit, (p.y - Screen.height / 2f) / PixelsPerUnit, p.z);
			return transform.position + transform.rotation * local;
		}
	}

	// ---- animation ----
	public struct AnimatorStateInfo
	{
		public float normalizedTime { get; internal set; }
	}

	/// Plays one-second clips: normalizedTime grows by deltaTime while it is enabled, active and has
	/// a controller, and restarts on OnEnable and when the controller changes.
	public class Animator : Behaviour
	{
		RuntimeAnimatorController controller;
		internal float normalizedTime;
		public RuntimeAnimatorController runtimeAnimatorController
		{
			get { return controller; }
			set { if (!ReferenceEquals(controller, value)) normalizedTime = 0; controller = value; }
		}
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { normalizedTime = normalizedTime }; }
		internal override void OnEnabledChanged() { if (enabled && gameObject.activeInHierarchy) normalizedTime = 0; }
		internal void Advance(float dt)
		{
			if (enabled && controller != null && gameObject.activeInHierarchy) normalizedTime += dt;
		}
		internal override void CopyFrom(Component source, Func<object, object> remap)
		{
			controller = ((Animator)source).controller;
		}
	}

	// ---- audio ----
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public readonly List<AudioClip> oneShots = new List<AudioClip>();
		public void Play() { }
		public void Stop() { }
		public void PlayOneShot(AudioClip c) { oneShots.Add(c); }
	}
}
