/*
 * Stand-in for the Unity engine's built-in components that the scripts drive: AudioSource (prints
 * what it plays), Animator (keeps and prints triggers, bools and states, and runs the clip events
 * the host registers for a state), ParticleSystem, and the physics: Rigidbody, box colliders used as
 * triggers, gravity and the trigger messages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityStub;

namespace UnityEngine
{
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		/// <summary>Plays the clip when the object awakes; off unless a scene sets it.</summary>
		public bool playOnAwake;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			Engine.CancelTimers(this);
			if (clip == null) return;
			isPlaying = true;
			Engine.Print("play " + clip.name);
		}

		/// <summary>Plays after the delay in real seconds; a later Play or Stop cancels it.</summary>
		public void PlayDelayed(float delay)
		{
			Engine.CancelTimers(this);
			if (delay <= 0f) Play();
			else Engine.After(this, delay, false, Play);
		}

		public void Stop()
		{
			Engine.CancelTimers(this);
			isPlaying = false;
		}
	}

	public sealed class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		List<KeyValuePair<string, KeyValuePair<float, string>>> clipEvents = new List<KeyValuePair<string, KeyValuePair<float, string>>>();

		/// <summary>The last trigger or state this animator was given.</summary>
		public string state { get; private set; }

		/// <summary>
		/// The host's wiring of an animation clip event: after the trigger or state, the method is
		/// sent to this object. Events of the "Entry" state, the one an animator starts in, run
		/// from the time they are wired.
		/// </summary>
		public void AddClipEvent(string trigger, float seconds, string methodName)
		{
			clipEvents.Add(new KeyValuePair<string, KeyValuePair<float, string>>(trigger, new KeyValuePair<float, string>(seconds, methodName)));
			if (trigger == "Entry") Engine.After(this, seconds, true, () => gameObject.SendMessage(methodName));
		}

		void Enter(string name, string printed)
		{
			state = name;
			Engine.Print("anim " + gameObject.name + " " + printed);
			foreach (var e in clipEvents.Where(e => e.Key == name))
			{
				string method = e.Value.Value;
				Engine.After(this, e.Value.Key, true, () => gameObject.SendMessage(method));
			}
		}

		public void SetTrigger(string name) { Enter(name, name); }
		public void Play(string stateName) { Enter(stateName, stateName); }

		public void SetBool(string name, bool value)
		{
			bools[name] = value;
			Enter(name, name + "=" + value.ToString().ToLowerInvariant());
		}

		public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
	}

	public sealed class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Engine.Print("anim " + gameObject.name + " Play");
		}
	}

	// === Physics ===

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64,
		FreezePosition = 14,
		FreezeRotation = 112,
		FreezeAll = 126,
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger = true;
	}

	public sealed class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		public Vector3 center = Vector3.zero;

		internal bool Overlaps(BoxCollider other)
		{
			Vector3 a = transform.position + Vector3.Scale(transform.lossyScale, center);
			Vector3 b = other.transform.position + Vector3.Scale(other.transform.lossyScale, other.center);
			Vector3 ea = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			Vector3 eb = Vector3.Scale(other.transform.lossyScale, other.size) * 0.5f;
			return Math.Abs(a.x - b.x) < Math.Abs(ea.x) + Math.Abs(eb.x)
				&& Math.Abs(a.y - b.y) < Math.Abs(ea.y) + Math.Abs(eb.y)
				&& Math.Abs(a.z - b.z) < Math.Abs(ea.z) + Math.Abs(eb.z);
		}
	}

	public sealed class Rigidbody : Component
	{
		public float mass = 1f;
		public Vector3 velocity;
		public bool useGravity = true;
		RigidbodyConstraints frozen;
		bool detect = true;
		Vector3 force, impulse;
		internal HashSet<BoxCollider> touching = new HashSet<BoxCollider>();

		/// <summary>Freezing a position axis stops the body's motion along it at once.</summary>
		public RigidbodyConstraints constraints
		{
			get { return frozen; }
			set
			{
				frozen = value;
				velocity = Freeze(velocity);
			}
		}

		Vector3 Freeze(Vector3 v)
		{
			if ((frozen & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
			if ((frozen & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
			if ((frozen & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
			return v;
		}

		public bool detectCollisions
		{
			get { return detect; }
			set { detect = value; if (!value) touching.Clear(); }
		}

		/// <summary>Forces act over the next physics step; impulses change the velocity at it.</summary>
		public void AddForce(Vector3 value, ForceMode mode = ForceMode.Force)
		{
			if (mode == ForceMode.Impulse) impulse += value;
			else force += value;
		}

		internal void Integrate(float dt)
		{
			Vector3 v = velocity + impulse / mass + force / mass * dt;
			if (useGravity) v += Physics.gravity * dt;
			force = impulse = Vector3.zero;
			velocity = v = Freeze(v);
			transform.position += v * dt;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		/// <summary>One step: bodies move, then trigger enters and exits go to both objects.</summary>
		internal static void Simulate(float dt)
		{
			List<GameObject> live = Engine.Objects.Where(o => o.activeInHierarchy).ToList();
			List<BoxCollider> colliders = live.SelectMany(o => o.GetComponents<BoxCollider>()).ToList();
			foreach (Rigidbody body in live.SelectMany(o => o.GetComponents<Rigidbody>()).ToList())
			{
				if (body.destroyed || !body.gameObject.activeInHierarchy) continue;
				body.Integrate(dt);
				BoxCollider own = body.GetComponent<BoxCollider>();
				if (own == null || !own.enabled || !body.detectCollisions) { body.touching.Clear(); continue; }
				foreach (BoxCollider other in colliders)
				{
					if (other.gameObject == body.gameObject || other.destroyed || !other.enabled || !other.gameObject.activeInHierarchy)
					{
						body.touching.Remove(other);
						continue;
					}
					bool overlaps = own.Overlaps(other);
					if (overlaps && body.touching.Add(other)) Message("OnTriggerEnter", own, other);
					else if (!overlaps && body.touching.Remove(other)) Message("OnTriggerExit", own, other);
					if (!body.gameObject.activeInHierarchy || !body.detectCollisions) break;
				}
				body.touching.RemoveWhere(c => c.destroyed || !c.gameObject.activeInHierarchy);
			}
		}

		static void Message(string name, BoxCollider own, BoxCollider other)
		{
			foreach (MonoBehaviour b in own.gameObject.GetComponents<MonoBehaviour>()) Engine.Call(b, name, other);
			foreach (MonoBehaviour b in other.gameObject.GetComponents<MonoBehaviour>()) Engine.Call(b, name, own);
		}
	}
}
