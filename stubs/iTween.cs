// Stand-in for the iTween plug-in: Hash-driven move, scale and colour tweens that really run over time on GameObjects, with oncomplete sent by name; written for this project, not the real library.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EaseMath = DG.Tweening.EaseMath;

public static class iTween
{
	/// <summary>
	/// Only these eases exist here, where the real plug-in offers many more; Eval falls back to
	/// easeOutExpo, the real plug-in's default.
	/// </summary>
	public enum EaseType { easeInQuad, easeOutQuad, easeOutQuart, easeInExpo, easeOutExpo, linear, easeOutBounce, easeOutBack }

	/// <summary>
	/// There is no plain loop value here, only none and pingPong, unlike the real plug-in.
	/// </summary>
	public enum LoopType { none, pingPong }

	static readonly List<Tw> live = new List<Tw>();
	static int frame; // number of the next Tick; a tween does not advance on the Tick of the frame it was made in

	// One Hashtable per live tween (also while it waits for its delay); "target" holds the GameObject.
	public static List<Hashtable> tweens {
		get { return live.FindAll(t => !t.dead).ConvertAll(t => t.args); }
	}

	public static Hashtable Hash(params object[] args)
	{
		if (args.Length % 2 != 0) {
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		Hashtable h = new Hashtable(args.Length / 2);
		for (int i = 0; i < args.Length; i += 2) h.Add(args[i], args[i + 1]);
		return h;
	}

	// ---- Move
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, Clean(args), "move", "to"); }

	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, Clean(args), "move", "by"); }

	public static void MoveFrom(GameObject target, Hashtable args)
	{
		args = Clean(args);
		Vector3 original = target.transform.position;
		if (args.Contains("position")) {
			target.transform.position = V3(args["position"]);
			args["position"] = original;
		} else {
			target.transform.position = Axes(args, original);
			foreach (string k in new[] { "x", "y", "z" }) {
				if (args.Contains(k)) args[k] = k == "x" ? original.x : k == "y" ? original.y : original.z;
			}
		}
		Launch(target, args, "move", "to");
	}

	// ---- Scale
	public static void ScaleTo(GameObject target, Vector3 scale, float time) { ScaleTo(target, Hash("scale", scale, "time", time)); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, Clean(args), "scale", "to"); }

	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		args = Clean(args);
		Vector3 original = target.transform.localScale;
		target.transform.localScale = args.Contains("scale") ? V3(args["scale"]) : Axes(args, original);
		args["scale"] = original;
		Launch(target, args, "scale", "to");
	}

	// ---- Colour (by default also on every child, whose copies never call back)
	public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("alpha", alpha, "time", time)); }

	public static void FadeTo(GameObject target, Hashtable args) { ColorTo(target, args); }

	public static void FadeFrom(GameObject target, float alpha, float time) { FadeFrom(target, Hash("alpha", alpha, "time", time)); }

	public static void FadeFrom(GameObject target, Hashtable args) { ColorFrom(target, Clean(args)); }

	public static void ColorTo(GameObject target, Color color, float time) { ColorTo(target, Hash("color", color, "time", time)); }

	public static void ColorTo(GameObject target, Hashtable args)
	{
		args = Clean(args);
		ForChildren(target, args, ColorTo);
		if (!args.Contains("easetype")) args["easetype"] = EaseType.linear;
		Launch(target, args, "color", "to");
	}

	static void ColorFrom(GameObject target, Hashtable args)
	{
		ForChildren(target, args, ColorFrom);
		if (!args.Contains("easetype")) args["easetype"] = EaseType.linear;
		Color original = GetColor(target) ?? Color.white;
		SetColor(target, TargetColor(args, original));
		args["color"] = original;
		args.Remove("alpha");
		args.Remove("amount");
		Launch(target, args, "color", "to");
	}

	static void ForChildren(GameObject target, Hashtable args, Action<GameObject, Hashtable> method)
	{
		if (args.Contains("includechildren") && !(bool)args["includechildren"]) return;
		Transform tr = target.transform;
		for (int i = 0; i < tr.childCount; i++) {
			Hashtable copy = (Hashtable)args.Clone();
			copy["ischild"] = true;
			method(tr.GetChild(i).gameObject, copy);
		}
	}

	// ---- Stop, pause, resume
	public static void Stop()
	{
		foreach (Tw t in live) t.dead = true;
	}

	public static void Stop(GameObject target)
	{
		foreach (Tw t in live) if (ReferenceEquals(t.go, target)) t.dead = true;
	}

	// Stops the tweens whose type+method begins with type ("color" matches FadeTo and ColorTo).
	public static void Stop(GameObject target, string type)
	{
		foreach (Tw t in live) {
			if (ReferenceEquals(t.go, target) && (t.type + t.method).StartsWith(type, StringComparison.OrdinalIgnoreCase)) t.dead = true;
		}
	}

	public static void Pause(GameObject target, bool includechildren) { SetPaused(target, includechildren, true); }

	public static void Resume(GameObject target, bool includechildren) { SetPaused(target, includechildren, false); }

	static void SetPaused(GameObject target, bool includechildren, bool paused)
	{
		foreach (Tw t in live) if (ReferenceEquals(t.go, target)) t.paused = paused;
		if (!includechildren) return;
		for (int i = 0; i < target.transform.childCount; i++) SetPaused(target.transform.GetChild(i).gameObject, true, paused);
	}

	// Called by the engine once a frame.
	internal static void Tick(float dt, float unscaledDt)
	{
		foreach (Tw t in live.ToArray()) {
			if (!t.dead && t.born != frame) t.Step(dt, unscaledDt);
		}
		live.RemoveAll(t => t.dead);
		frame++;
	}

	// ---- Arguments
	// Keys in lower case; boxed int and double values as float (the oncomplete parameter is passed as given).
	static Hashtable Clean(Hashtable args)
	{
		Hashtable h = new Hashtable(args.Count);
		foreach (DictionaryEntry e in args) {
			string key = e.Key.ToString().ToLowerInvariant();
			object v = e.Value;
			if ((v is int || v is double) && key != "oncompleteparams") v = Convert.ToSingle(v);
			h[key] = v;
		}
		return h;
	}

	static float F(object v) { return Convert.ToSingle(v); }

	static Vector3 V3(object v) { return v is Vector2 ? (Vector3)(Vector2)v : (Vector3)v; }

	static Vector3 Axes(Hashtable args, Vector3 v)
	{
		if (args.Contains("x")) v.x = F(args["x"]);
		if (args.Contains("y")) v.y = F(args["y"]);
		if (args.Contains("z")) v.z = F(args["z"]);
		return v;
	}

	static Color TargetColor(Hashtable args, Color c)
	{
		if (args.Contains("color")) c = (Color)args["color"];
		else {
			if (args.Contains("r")) c.r = F(args["r"]);
			if (args.Contains("g")) c.g = F(args["g"]);
			if (args.Contains("b")) c.b = F(args["b"]);
			if (args.Contains("a")) c.a = F(args["a"]);
		}
		if (args.Contains("amount")) c.a = F(args["amount"]);
		else if (args.Contains("alpha")) c.a = F(args["alpha"]);
		return c;
	}

	// The colour of an object: its SpriteRenderer, else its UI Graphic (Text, RawImage...).
	static Color? GetColor(GameObject go)
	{
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		if (sr != null) return sr.color;
		Graphic g = go.GetComponent<Graphic>();
		if (g != null) return g.color;
		return null;
	}

	/// <summary>
	/// An object with neither component keeps its colour, so its colour tween runs only as a timer;
	/// the real plug-in instead colours renderer materials, lights and GUI text and textures, not
	/// UI Graphic.
	/// </summary>
	static void SetColor(GameObject go, Color c)
	{
		SpriteRenderer sr = go.GetComponent<SpriteRenderer>();
		if (sr != null) sr.color = c;
		Graphic g = go.GetComponent<Graphic>();
		if (g != null) g.color = c;
	}

	static void Launch(GameObject target, Hashtable args, string type, string method)
	{
		args["type"] = type;
		args["method"] = method;
		args["target"] = target;
		live.Add(new Tw(target, args, type, method));
	}

	// One tween on one GameObject.
	sealed class Tw
	{
		public readonly GameObject go;
		public readonly Hashtable args;
		public readonly string type, method;
		public readonly int born = frame;
		public bool dead, paused;
		readonly float time, delay;
		readonly EaseType ease;
		readonly bool pingPong, realTime, isChild;
		float delayLeft, running, lastEase;
		bool started, reverse, hasColor;
		Vector3 from, to, axes;
		Color fromColor, toColor;

		/// <summary>
		/// Only time, delay, easetype, looptype, ignoretimescale and the oncomplete keys drive a
		/// tween; speed, islocal, onstart and onupdate, which the real plug-in honours, are ignored
		/// here.
		/// </summary>
		public Tw(GameObject go, Hashtable args, string type, string method)
		{
			this.go = go;
			this.args = args;
			this.type = type;
			this.method = method;
			time = args.Contains("time") ? F(args["time"]) : 1f;
			delay = delayLeft = args.Contains("delay") ? F(args["delay"]) : 0f;
			ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
			pingPong = args.Contains("looptype") && (LoopType)args["looptype"] == LoopType.pingPong;
			realTime = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
			isChild = args.Contains("ischild");
		}

		bool Running { get { return started && delayLeft <= 0f && !dead; } }

		public void Step(float dt, float unscaledDt)
		{
			if (go == null) { dead = true; return; } // target destroyed: die silently
			if (paused || !go.activeInHierarchy) return;
			if (delayLeft > 0f) {
				delayLeft -= dt; // delays run on scaled time
				if (delayLeft > 0f) return;
			}
			if (!started) {
				Begin();
				if (dead) return;
			}
			running += realTime ? unscaledDt : dt;
			float p = time > 0f ? running / time : 1f;
			if (p < 1f) {
				Apply(reverse ? 1f - p : p);
				return;
			}
			Apply(reverse ? 0f : 1f);
			if (pingPong) {
				reverse = !reverse;
				running = 0f;
				delayLeft = delay; // each cycle waits the delay again
			} else {
				dead = true;
			}
			if (!isChild) Complete();
		}

		// After the delay: settle conflicts with running tweens of the same kind, then read the start values.
		void Begin()
		{
			started = true;
			foreach (Tw o in live) {
				if (o == this || !o.Running || !ReferenceEquals(o.go, go) || o.type != type || o.method != method) continue;
				if (SameArgs(o.args)) { dead = true; return; }
				o.dead = true;
			}
			Transform tr = go.transform;
			if (type == "move") {
				from = tr.position;
				if (method == "by") {
					to = args.Contains("amount") ? V3(args["amount"]) : Axes(args, Vector3.zero);
				} else if (args.Contains("position")) {
					to = V3(args["position"]);
					axes = Vector3.one;
				} else {
					to = Axes(args, from);
					axes = new Vector3(args.Contains("x") ? 1f : 0f, args.Contains("y") ? 1f : 0f, args.Contains("z") ? 1f : 0f);
				}
			} else if (type == "scale") {
				from = tr.localScale;
				to = args.Contains("scale") ? V3(args["scale"]) : Axes(args, from);
			} else {
				Color? c = GetColor(go);
				hasColor = c.HasValue;
				fromColor = c ?? Color.white;
				toColor = TargetColor(args, fromColor);
			}
		}

		bool SameArgs(Hashtable other)
		{
			if (other.Count != args.Count) return false;
			foreach (DictionaryEntry e in args) {
				if (!other.Contains(e.Key) || !Equals(other[e.Key], e.Value)) return false;
			}
			return true;
		}

		void Apply(float p)
		{
			float e = Eval(p);
			Transform tr = go.transform;
			if (type == "move") {
				if (method == "by") {
					// The offset is added along world axes, whereas the real plug-in's MoveBy
					// moves in the object's own space by default.
					tr.position = tr.position + to * (e - lastEase); // moves by the step only, so a 0 offset is a pure timer
					lastEase = e;
					return;
				}
				Vector3 v = from + (to - from) * e;
				Vector3 pos = tr.position;
				if (axes.x != 0f) pos.x = v.x;
				if (axes.y != 0f) pos.y = v.y;
				if (axes.z != 0f) pos.z = v.z;
				tr.position = pos;
			} else if (type == "scale") {
				tr.localScale = from + (to - from) * e;
			} else if (hasColor) {
				SetColor(go, Color.Lerp(fromColor, toColor, e));
			}
		}

		float Eval(float p)
		{
			switch (ease) {
				case EaseType.linear: return p;
				case EaseType.easeInQuad: return EaseMath.InQuad(p);
				case EaseType.easeOutQuad: return EaseMath.OutQuad(p);
				case EaseType.easeOutQuart: return EaseMath.OutQuart(p);
				case EaseType.easeInExpo: return EaseMath.InExpo(p);
				case EaseType.easeOutBounce: return EaseMath.OutBounce(p);
				case EaseType.easeOutBack: return EaseMath.OutBack(p);
				default: return EaseMath.OutExpo(p);
			}
		}

		// oncomplete by name on oncompletetarget or the tweened object, with oncompleteparams when given.
		void Complete()
		{
			string name = args["oncomplete"] as string;
			if (name == null) return;
			GameObject receiver = args.Contains("oncompletetarget") ? args["oncompletetarget"] as GameObject : go;
			if (receiver == null) return;
			if (args.Contains("oncompleteparams")) receiver.SendMessage(name, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
			else receiver.SendMessage(name, SendMessageOptions.DontRequireReceiver);
		}
	}
}
