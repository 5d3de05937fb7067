// Stand-in for UnityEngine's built-in components and assets (renderers, sprites, animator, audio, camera, 2D physics
// bodies and colliders, text assets, fonts), written for this project. Nothing is drawn or heard: each keeps only the
// values the game reads back, and takes its other calls.
using System;
using System.Collections.Generic;
using System.Linq;
using StandIn;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Vector2 size = new Vector2(1, 1);
		/// <summary>A blank placeholder sprite of the given size in world units.</summary>
		public Sprite(string name, float width = 1, float height = 1) { this.name = name; size = new Vector2(width, height); }
	}

	public class Font : Object { public Font(string name) { this.name = name; } }
	public class Gradient { }
	public class RuntimeAnimatorController : Object { public RuntimeAnimatorController(string name) { this.name = name; } }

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
		/// <summary>A silent placeholder clip.</summary>
		public AudioClip(string name, float length = 300, int frequency = 44100) { this.name = name; this.length = length; this.frequency = frequency; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				Vector2 sz = sprite == null ? Vector2.zero : sprite.size;
				// Centred on the transform and ignoring rotation. Unity's bounds follow the
				// sprite's pivot and the rotated shape.
				return new Bounds(transform.position, new Vector3(Math.Abs(sz.x * s.x), Math.Abs(sz.y * s.y), 0));
			}
		}
	}

	public class LineRenderer : Renderer
	{
		public int positionCount { set { } }
		public void SetPosition(int i, Vector3 p) { }
	}

	public class ParticleSystem : Component
	{
		public void Play() { }
		public void Stop() { }
	}

	/// <summary>Takes the triggers and states it is given; there are no animation clips.</summary>
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public void SetTrigger(string name) { }
		public void Play(string stateName) { }
		public void Play(string stateName, int layer, float normalizedTime) { }
	}

	/// <summary>Plays nothing aloud; while playing it advances its clock (time, timeSamples) in real time.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public float time;
		public bool isPlaying { get; private set; }
		public int timeSamples => clip == null ? 0 : (int)(time * clip.frequency);
		public void Play() { time = 0; isPlaying = clip != null; }
		public void Stop() { isPlaying = false; time = 0; }
		public void PlayOneShot(AudioClip c) { }
		internal void Advance(float dt)
		{
			if (!isPlaying || clip == null || !enabled) return;
			time += dt;
			if (time >= clip.length) { if (loop && clip.length > 0) time %= clip.length; else { isPlaying = false; time = 0; } }
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public static Camera main => Engine.Components<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
	}

	/// <summary>Moves by its velocity every fixed step (no gravity, no collision response).</summary>
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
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
				// Rotation is ignored in this stub, whereas Unity's collider bounds grow to hold
				// the rotated shape.
				return new Bounds(c, new Vector3(Math.Abs(sz.x * s.x), Math.Abs(sz.y * s.y), 0));
			}
		}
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

	public class CapsuleCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		protected override Vector2 LocalSize => size;
	}

	public class Collision2D
	{
		/// <summary>
		/// Only the other collider is set in this stub. Unity's Collision2D also gives contacts,
		/// relative velocity and more.
		/// </summary>
		public Collider2D collider;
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
				if (rb.velocity != Vector2.zero) rb.transform.position += (Vector3)(rb.velocity * dt);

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
			Engine.SendPhysicsMessage(a.gameObject, "OnCollision" + phase + "2D", Collision(b));
			if (a != null && b != null) Engine.SendPhysicsMessage(b.gameObject, "OnCollision" + phase + "2D", Collision(a));
		}

		/// <summary>The collision as the receiver sees it: the other collider.</summary>
		static Collision2D Collision(Collider2D other) => new Collision2D { collider = other };
	}
}
