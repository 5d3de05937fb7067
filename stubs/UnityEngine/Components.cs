// Stand-in for UnityEngine's built-in components and assets (renderers, sprites, animator, audio, camera, 2D physics
// bodies and colliders, text assets, fonts), written for this project. Nothing is drawn or heard: each keeps its values.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Vector2 size = new Vector2(1, 1);
		public Sprite() { }
		/// <summary>A blank placeholder sprite of the given size in world units.</summary>
		public Sprite(string name, float width = 1, float height = 1) { this.name = name; size = new Vector2(width, height); }
		public Bounds bounds => new Bounds(Vector3.zero, size);
		public Rect rect => new Rect(0, 0, size.x * 100, size.y * 100);
		public float pixelsPerUnit => 100;
	}

	public class Texture : Object { public int width, height; }
	public class Texture2D : Texture { }
	public class Material : Object { public Color color = Color.white; }
	public class Font : Object { public Font() { } public Font(string name) { this.name = name; } }
	public class Gradient { }
	public class AnimationCurve { }
	public class RuntimeAnimatorController : Object { public RuntimeAnimatorController() { } public RuntimeAnimatorController(string name) { this.name = name; } }

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset(string name, byte[] data) { this.name = name; this.data = data; }
		public string text => System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
		public byte[] bytes => data;
	}

	public class AudioClip : Object
	{
		public int frequency = 44100;
		public float length = 300;
		public int channels = 2;
		public AudioClip() { }
		/// <summary>A silent placeholder clip.</summary>
		public AudioClip(string name, float length = 300, int frequency = 44100) { this.name = name; this.length = length; this.frequency = frequency; }
		public int samples => (int)(length * frequency);
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public int sortingLayerID;
		public Material material = new Material();
		public Material sharedMaterial;
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
		public bool isVisible => enabled && gameObject.activeInHierarchy;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public Vector2 size = Vector2.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 sz = sprite == null ? Vector2.zero : sprite.size;
				return new Bounds(transform.position, new Vector3(Math.Abs(sz.x * s.x), Math.Abs(sz.y * s.y), 0));
			}
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public float startWidth = 1, endWidth = 1, widthMultiplier = 1;
		public Color startColor = Color.white, endColor = Color.white;
		public bool useWorldSpace = true, loop;
		public int positionCount { get => points.Length; set => Array.Resize(ref points, value); }
		public void SetPosition(int i, Vector3 p) => points[i] = p;
		public Vector3 GetPosition(int i) => points[i];
		public void SetPositions(Vector3[] p) => points = (Vector3[])p.Clone();
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public bool isStopped => !isPlaying;
		public void Play() => isPlaying = true;
		public void Play(bool withChildren) => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Stop(bool withChildren) => isPlaying = false;
		public void Clear() { }
		public void Emit(int count) { }
	}

	/// <summary>Remembers the triggers, parameters and state it is given; there are no animation clips.</summary>
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public float speed = 1;
		public string lastTrigger;
		public string state;
		public readonly List<string> triggers = new List<string>();
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetTrigger(string name) { lastTrigger = name; triggers.Add(name); }
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void SetBool(string name, bool v) => parameters[name] = v;
		public bool GetBool(string name) => parameters.TryGetValue(name, out object v) && (bool)v;
		public void SetInteger(string name, int v) => parameters[name] = v;
		public int GetInteger(string name) => parameters.TryGetValue(name, out object v) ? (int)v : 0;
		public void SetFloat(string name, float v) => parameters[name] = v;
		public float GetFloat(string name) => parameters.TryGetValue(name, out object v) ? (float)v : 0;
		public void Play(string stateName) => state = stateName;
		public void Play(string stateName, int layer) => state = stateName;
		public void Play(string stateName, int layer, float normalizedTime) => state = stateName;
	}

	/// <summary>Plays nothing aloud; while playing it advances its clock (time, timeSamples) in real time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, playOnAwake, mute;
		public float time;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot;
		public int timeSamples { get => clip == null ? 0 : (int)(time * clip.frequency); set => time = clip == null ? 0 : (float)value / clip.frequency; }
		public void Play() { time = 0; isPlaying = clip != null; }
		public void PlayDelayed(float d) => Play();
		public void Stop() { isPlaying = false; time = 0; }
		public void Pause() => isPlaying = false;
		public void UnPause() => isPlaying = clip != null;
		public void PlayOneShot(AudioClip c) => lastOneShot = c;
		public void PlayOneShot(AudioClip c, float volumeScale) => lastOneShot = c;
		internal void Advance(float dt)
		{
			if (!isPlaying || clip == null || !enabled) return;
			time += dt * pitch;
			if (time >= clip.length) { if (loop && clip.length > 0) time %= clip.length; else { isPlaying = false; time = 0; } }
		}
	}

	public class AudioListener : Behaviour { public static float volume = 1; }

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public bool orthographic = true;
		public Color backgroundColor = Color.black;
		public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
		public Vector3 ScreenToWorldPoint(Vector3 p) => p;
		public Vector3 WorldToScreenPoint(Vector3 p) => p;
	}

	public enum RigidbodyType2D { Dynamic, Kinematic, Static }
	public enum ForceMode2D { Force, Impulse }

	/// <summary>Moves by its velocity every fixed step (no gravity, no collision response).</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity, mass = 1, drag, angularDrag, gravityScale = 1;
		public bool simulated = true, freezeRotation;
		public RigidbodyType2D bodyType;
		internal Vector2? moveTarget;
		public Vector2 linearVelocity { get => velocity; set => velocity = value; }
		public bool isKinematic { get => bodyType == RigidbodyType2D.Kinematic; set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
		public Vector2 position { get => transform.position; set => transform.position = new Vector3(value.x, value.y, transform.position.z); }
		public float rotation { get => transform.eulerAngles.z; set => transform.eulerAngles = new Vector3(0, 0, value); }
		public void MovePosition(Vector2 p) => moveTarget = p;
		public void AddForce(Vector2 f) => velocity += f / Math.Max(mass, 1e-4f);
		public void AddForce(Vector2 f, ForceMode2D mode) => velocity += f / Math.Max(mass, 1e-4f);
		public void Sleep() { }
		public void WakeUp() { }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { var rb = t.gameObject.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; }
		}
		protected virtual Vector2 LocalSize => Vector2.one;
		public Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 sz = LocalSize;
				Vector3 c = transform.position + new Vector3(offset.x * s.x, offset.y * s.y, 0);
				return new Bounds(c, new Vector3(Math.Abs(sz.x * s.x), Math.Abs(sz.y * s.y), 0));
			}
		}
		public bool OverlapPoint(Vector2 p) => bounds.Contains(p);
		public bool IsTouching(Collider2D other) => bounds.Intersects(other.bounds);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		protected override Vector2 LocalSize => size;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		protected override Vector2 LocalSize => new Vector2(radius * 2, radius * 2);
	}

	public enum CapsuleDirection2D { Vertical, Horizontal }

	public class CapsuleCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public CapsuleDirection2D direction;
		protected override Vector2 LocalSize => size;
	}

	public class PolygonCollider2D : BoxCollider2D { }
	public class EdgeCollider2D : BoxCollider2D { }

	public struct ContactPoint2D
	{
		public Vector2 point, normal, relativeVelocity;
		public float separation;
		public Collider2D collider, otherCollider;
	}

	public class Collision2D
	{
		public Collider2D collider, otherCollider;
		public Rigidbody2D rigidbody, otherRigidbody;
		public Vector2 relativeVelocity;
		public ContactPoint2D[] contacts;
		public GameObject gameObject => collider.gameObject;
		public Transform transform => collider.transform;
		public int contactCount => contacts.Length;
		public ContactPoint2D GetContact(int i) => contacts[i];
	}
}

namespace StandIn
{
	using UnityEngine;

	/// <summary>Plain 2D physics: bodies move by velocity; overlapping collider bounds raise trigger or collision messages.</summary>
	internal static class Physics
	{
		static readonly Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

		internal static void Step(float dt)
		{
			foreach (Rigidbody2D rb in Engine.Components<Rigidbody2D>().ToList())
			{
				if (!rb.simulated || rb.bodyType == RigidbodyType2D.Static) { rb.moveTarget = null; continue; }
				if (rb.moveTarget.HasValue) { rb.position = rb.moveTarget.Value; rb.moveTarget = null; }
				else if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * dt);
				if (rb.angularVelocity != 0) rb.transform.Rotate(0, 0, rb.angularVelocity * dt);
			}

			var colliders = Engine.Components<Collider2D>().Where(c => c.enabled).ToList();
			var bodies = colliders.Select(c => c.attachedRigidbody).ToList();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i], b = colliders[j];
					if (bodies[i] == null && bodies[j] == null) continue;
					if (bodies[i] != null && bodies[i] == bodies[j]) continue;
					if (!a.bounds.Intersects(b.bounds)) continue;
					now.Add((a, b));
				}

			foreach (var pair in now)
			{
				if (pair.Item1 == null || pair.Item2 == null || !pair.Item1.enabled || !pair.Item2.enabled) continue;
				bool entered = !touching.ContainsKey(pair);
				touching[pair] = true;
				Send(pair.Item1, pair.Item2, entered ? "Enter" : "Stay");
			}
			foreach (var pair in touching.Keys.ToList())
			{
				if (now.Contains(pair)) continue;
				touching.Remove(pair);
				if (pair.Item1 != null && pair.Item2 != null) Send(pair.Item1, pair.Item2, "Exit");
			}
		}

		static void Send(Collider2D a, Collider2D b, string phase)
		{
			if (a.isTrigger || b.isTrigger)
			{
				Engine.SendPhysicsMessage(a.gameObject, "OnTrigger" + phase + "2D", b);
				if (a != null && b != null) Engine.SendPhysicsMessage(b.gameObject, "OnTrigger" + phase + "2D", a);
				return;
			}
			Engine.SendPhysicsMessage(a.gameObject, "OnCollision" + phase + "2D", Collision(a, b));
			if (a != null && b != null) Engine.SendPhysicsMessage(b.gameObject, "OnCollision" + phase + "2D", Collision(b, a));
		}

		/// <summary>The collision as the receiver sees it: normal on the axis of least penetration, pointing from the other collider toward the receiver.</summary>
		static Collision2D Collision(Collider2D self, Collider2D other)
		{
			Bounds s = self.bounds, o = other.bounds;
			Vector3 d = s.center - o.center;
			float px = s.extents.x + o.extents.x - Math.Abs(d.x), py = s.extents.y + o.extents.y - Math.Abs(d.y);
			Vector2 normal = px < py ? new Vector2(d.x >= 0 ? 1 : -1, 0) : new Vector2(0, d.y >= 0 ? 1 : -1);
			Vector2 point = new Vector2(Mathf.Clamp(s.center.x, o.min.x, o.max.x), Mathf.Clamp(s.center.y, o.min.y, o.max.y));
			Rigidbody2D rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			Vector2 rel = (rs != null ? rs.velocity : Vector2.zero) - (ro != null ? ro.velocity : Vector2.zero);
			var contact = new ContactPoint2D { point = point, normal = normal, relativeVelocity = rel, separation = -Math.Min(px, py), collider = other, otherCollider = self };
			return new Collision2D { collider = other, otherCollider = self, rigidbody = ro, otherRigidbody = rs, relativeVelocity = rel, contacts = new[] { contact } };
		}
	}
}
