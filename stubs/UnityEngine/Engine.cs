// The stand-in's runtime: plays the part of the Unity player loop for this project (lifecycle messages, Invoke,
// coroutines, destroy, scene loads, plain 2D physics, input state, audio clocks). The start program (host/) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Engine
	{
		internal static readonly List<GameObject> Objects = new List<GameObject>();
		static readonly List<GameObject> pending = new List<GameObject>();
		static int deferDepth;
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(Object obj, float due)> delayedDestroy = new List<(Object, float)>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static string pendingScene;
		static bool inFrame;
		static float fixedAccumulator;

		/// <summary>Builds the named scene's objects; returns false when no builder exists for it.</summary>
		public static Func<string, bool> SceneBuilder;
		/// <summary>Where the engine prints what the program shows (scene loads, quit).</summary>
		public static TextWriter Output = Console.Out;
		public static TextWriter Log = Console.Error;
		public static bool QuitRequested;
		public static string ResourcesRoot = "Assets/Resources";
		public static string ActiveScene = "";
		public static IEnumerable<GameObject> AllObjects => Objects.Where(o => !o.destroyed);

		class InvokeEntry { public MonoBehaviour target; public string method; public float due; public float repeat; }

		// ---------------------------------------------------------------- setup and frames
		public static void Init(string resourcesRoot, string inputSettingsPath, string persistentPath, int? seed)
		{
			ResourcesRoot = resourcesRoot;
			Application.persistentDataPath = persistentPath;
			Directory.CreateDirectory(persistentPath);
			InputState.LoadSettings(inputSettingsPath);
			if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
		}

		/// <summary>Defers Awake/OnEnable of the objects made until EndBuild, as a scene load does.</summary>
		public static void BeginBuild() => deferDepth++;
		public static void EndBuild()
		{
			if (--deferDepth > 0) return;
			while (pending.Count > 0)
			{
				var batch = pending.ToList();
				pending.Clear();
				foreach (GameObject go in batch) if (!go.destroyed && go.activeInHierarchy) ActivateTree(go);
			}
		}

		public static void LoadScene(string name)
		{
			if (inFrame) { pendingScene = name; return; }
			DoLoadScene(name);
		}

		static void DoLoadScene(string name)
		{
			foreach (GameObject go in Objects.ToList())
				if (!go.destroyed && go.transform.parent == null && !go.dontDestroy) DestroyTree(go);
			Objects.RemoveAll(o => o.destroyed);
			ActiveScene = name;
			Output.WriteLine("scene " + name);
			BeginBuild();
			bool built = SceneBuilder != null && SceneBuilder(name);
			EndBuild();
			if (!built) Output.WriteLine("scene " + name + " is not built yet");
		}

		public static void Frame(float dt)
		{
			inFrame = true;
			Time.BeginFrame(dt);
			InputState.BeginFrame();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.timeScale > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Broadcast("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
			}
			Broadcast("Update");
			RunInvokes();
			RunCoroutines();
			Broadcast("LateUpdate");
			DG.Tweening.DOTween.Tick(Time.deltaTime, Time.unscaledDeltaTime);
			iTween.Tick(Time.deltaTime, Time.unscaledDeltaTime);
			foreach (AudioSource a in Components<AudioSource>()) a.Advance(Time.unscaledDeltaTime);
			foreach (var d in delayedDestroy.ToList()) if (d.due <= Time.time) { delayedDestroy.Remove(d); destroyQueue.Add(d.obj); }
			FlushDestroy();
			inFrame = false;
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; DoLoadScene(s); }
		}

		public static void KeyDown(KeyCode k) => InputState.Queue(k, true);
		public static void KeyUp(KeyCode k) => InputState.Queue(k, false);

		// ---------------------------------------------------------------- lifecycle
		internal static void Register(GameObject go)
		{
			Objects.Add(go);
			if (deferDepth > 0) pending.Add(go);
		}

		internal static void ComponentAdded(Component c)
		{
			if (deferDepth > 0) { if (!pending.Contains(c.gameObject)) pending.Add(c.gameObject); return; }
			if (c.gameObject.activeInHierarchy) ActivateComponent(c);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			if (nowActive)
			{
				if (deferDepth > 0) { if (!pending.Contains(go)) pending.Add(go); }
				else ActivateTree(go);
			}
			else DeactivateTree(go);
		}

		static void ActivateTree(GameObject go)
		{
			if (go.destroyed || !go.activeSelfFlag) return;
			foreach (Component c in go.components.ToArray()) ActivateComponent(c);
			foreach (Transform t in go.transform.children.ToArray()) ActivateTree(t.gameObject);
		}

		static void ActivateComponent(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.activeInHierarchy) return;
			if (!mb.awoken) { mb.awoken = true; Message(mb, "Awake"); }
			if (mb.enabledFlag && !mb.enableSent && !mb.destroyed && mb.gameObject.activeInHierarchy) { mb.enableSent = true; Message(mb, "OnEnable"); }
		}

		static void DeactivateTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb)
				{
					StopCoroutines(mb, x => true);
					if (mb.enableSent) { mb.enableSent = false; Message(mb, "OnDisable"); }
				}
			foreach (Transform t in go.transform.children.ToArray()) DeactivateTree(t.gameObject);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || !mb.awoken || !mb.gameObject.activeInHierarchy) return;
			if (mb.enabledFlag && !mb.enableSent) { mb.enableSent = true; Message(mb, "OnEnable"); }
			else if (!mb.enabledFlag && mb.enableSent) { mb.enableSent = false; Message(mb, "OnDisable"); }
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && mb.awoken && mb.isActiveAndEnabled)
				{
					mb.started = true;
					object r = CallMessage(mb, "Start");
					if (r is IEnumerator e) StartCoroutine(mb, e, null);
				}
		}

		static void Broadcast(string message)
		{
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && mb.isActiveAndEnabled) Message(mb, message);
		}

		static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in Objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components) if (c is MonoBehaviour mb) list.Add(mb);
			return list;
		}

		internal static IEnumerable<T> Components<T>() where T : Component
		{
			foreach (GameObject go in Objects.ToArray())
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components.ToArray()) if (c is T t && !c.destroyed) yield return t;
		}

		// ---------------------------------------------------------------- destroy
		internal static void Destroy(Object obj, float t)
		{
			if (obj == null) return;
			if (t > 0) delayedDestroy.Add((obj, Time.time + t));
			else if (inFrame) destroyQueue.Add(obj);
			else DestroyNow(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			if (obj is GameObject go) DestroyTree(go);
			else if (obj is Transform tr) DestroyTree(tr.gameObject);
			else if (obj is Component c) DestroyComponent(c);
			else obj.destroyed = true;
		}

		static void FlushDestroy()
		{
			while (destroyQueue.Count > 0)
			{
				var batch = destroyQueue.ToList();
				destroyQueue.Clear();
				foreach (Object o in batch) DestroyNow(o);
			}
			Objects.RemoveAll(o => o.destroyed);
		}

		static void DestroyTree(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform t in go.transform.children.ToArray()) DestroyTree(t.gameObject);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			go.transform.parentT?.children.Remove(go.transform);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, x => true);
				if (mb.enableSent) { mb.enableSent = false; Message(mb, "OnDisable"); }
				if (mb.awoken) Message(mb, "OnDestroy");
			}
			c.destroyed = true;
			if (!(c is Transform)) c.gameObject.components.Remove(c);
		}

		// ---------------------------------------------------------------- invoke
		internal static void AddInvoke(MonoBehaviour mb, string method, float time, float repeat) =>
			invokes.Add(new InvokeEntry { target = mb, method = method, due = Time.time + Math.Max(0, time), repeat = repeat });
		internal static void CancelInvoke(MonoBehaviour mb, string method) =>
			invokes.RemoveAll(i => i.target == mb && (method == null || i.method == method));

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToList())
			{
				if (!invokes.Contains(e)) continue;
				if (e.target == null) { invokes.Remove(e); continue; }
				if (e.due > Time.time) continue;
				// A negative repeat rate gives a single call here, whereas Unity's InvokeRepeating
				// throws for it.
				if (e.repeat > 0) e.due += e.repeat; else invokes.Remove(e);
				if (!CallMethod(e.target, e.method, null, false))
					Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
			}
		}

		// ---------------------------------------------------------------- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!mb.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = mb, routine = routine, methodName = methodName };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour mb, Func<Coroutine, bool> match)
		{
			foreach (Coroutine c in coroutines.ToList())
				if (c.owner == (object)mb && match(c)) { c.done = true; coroutines.Remove(c); }
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(e, c.owner, "coroutine"); more = false; }
			if (!more || c.done) { c.done = true; coroutines.Remove(c); return; }
			object y = c.routine.Current;
			c.readyFrame = Time.frameCount + 1;
			c.until = null;
			switch (y)
			{
				case WaitForSeconds w: { float due = Time.time + w.seconds; c.until = () => Time.time >= due; break; }
				case WaitForSecondsRealtime w: { float due = Time.unscaledTime + w.seconds; c.until = () => Time.unscaledTime >= due; break; }
				case Coroutine other: c.until = () => other.done; break;
				case CustomYieldInstruction cy: c.until = () => !cy.keepWaiting; break;
				case IEnumerator nested: { Coroutine n = StartCoroutine(c.owner, nested, null); c.until = () => n == null || n.done; break; }
			}
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) continue;
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { c.done = true; coroutines.Remove(c); continue; }
				if (Time.frameCount < c.readyFrame) continue;
				if (c.until != null && !c.until()) continue;
				Step(c);
			}
		}

		// ---------------------------------------------------------------- calling methods by name
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (methodCache.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args && !x.IsGenericMethodDefinition);
				if (m != null) break;
			}
			methodCache[key] = m;
			return m;
		}

		static void Message(MonoBehaviour mb, string name) => CallMessage(mb, name);

		static object CallMessage(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, 0);
			if (m == null) return null;
			try { return m.Invoke(mb, null); }
			catch (TargetInvocationException e) { Report(e.InnerException, mb, name); return null; }
		}

		internal static void SendPhysicsMessage(GameObject go, string name, object arg)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed)
				{
					MethodInfo m = FindMethod(mb.GetType(), name, 1);
					if (m == null) continue;
					try { m.Invoke(mb, new[] { arg }); }
					catch (TargetInvocationException e) { Report(e.InnerException, mb, name); }
				}
		}

		internal static bool CallMethod(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = (hasArg ? FindMethod(mb.GetType(), name, 1) : null) ?? FindMethod(mb.GetType(), name, 0);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
				if (r is IEnumerator e && mb.gameObject.activeInHierarchy) StartCoroutine(mb, e, name);
			}
			catch (TargetInvocationException e) { Report(e.InnerException, mb, name); }
			return true;
		}

		internal static object CallMethodResult(MonoBehaviour mb, string name, object arg, bool hasArg)
		{
			MethodInfo m = (hasArg ? FindMethod(mb.GetType(), name, 1) : null) ?? FindMethod(mb.GetType(), name, 0);
			if (m == null) { Debug.LogError("Coroutine '" + name + "' couldn't be started!"); return null; }
			return m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
		}

		/// <summary>As the Unity player does, an exception in one script is logged and the frame goes on.</summary>
		static void Report(Exception e, MonoBehaviour mb, string where)
		{
			Log.WriteLine("Exception in " + mb?.GetType().Name + "." + where + ": " + e);
		}
	}

	/// <summary>Deep copy of a GameObject hierarchy for Instantiate, remapping references inside it.</summary>
	internal static class Cloner
	{
		internal static GameObject CloneHierarchy(GameObject source, Transform parent, Vector3? position)
		{
			var map = new Dictionary<Object, Object>();
			Engine.BeginBuild();
			try
			{
				GameObject copy = Copy(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component src && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
				if (parent != null) copy.transform.SetParent(parent, false);
				else copy.transform.position = source.transform.position;
				if (position.HasValue) copy.transform.position = position.Value;
				return copy;
			}
			finally { Engine.EndBuild(); }
		}

		static GameObject Copy(GameObject src, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes);
			go.activeSelfFlag = src.activeSelfFlag;
			go.tag = src.tag;
			map[src] = go;
			map[src.transform] = go.transform;
			CopyTransform(src.transform, go.transform);
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				if (c is Behaviour b) ((Behaviour)n).enabledFlag = b.enabledFlag;
				go.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children)
			{
				GameObject cc = Copy(child.gameObject, map);
				cc.transform.parentT = go.transform;
				go.transform.children.Add(cc.transform);
			}
			return go;
		}

		static void CopyTransform(Transform s, Transform d)
		{
			d.localPos = s.localPos; d.localScl = s.localScl; d.localEuler = s.localEuler;
		}

		/// <summary>Copies what Unity would serialize: for game scripts public or [SerializeField] fields, for the
		/// stand-in's own components all their fields.</summary>
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool own = src.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!own && !Serialized(f)) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) return false;
			return SerializableType(f.FieldType, true);
		}

		static bool SerializableType(Type t, bool allowCollection)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return t.Namespace == "UnityEngine" || t.IsDefined(typeof(SerializableAttribute));
			if (allowCollection && t.IsArray) return SerializableType(t.GetElementType(), false);
			if (allowCollection && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return SerializableType(t.GetGenericArguments()[0], false);
			return t.IsClass && t.IsDefined(typeof(SerializableAttribute)) && !typeof(Delegate).IsAssignableFrom(t);
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			switch (v)
			{
				case Object o: return map.TryGetValue(o, out Object m) ? m : o;
				case Array a:
					var arr = (Array)a.Clone();
					for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(arr.GetValue(i), map), i);
					return arr;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var nl = (IList)Activator.CreateInstance(v.GetType());
					foreach (object x in l) nl.Add(Remap(x, map));
					return nl;
				// Any other value is passed on as the same reference, so the original and the
				// clone share it. That includes an instance of a [Serializable] class, whether it
				// sits in a field or in a cloned array or list. Unity serializes such fields by
				// value, which gives the clone its own copy.
				default: return v;
			}
		}

		/// <summary>A UI graphic needs a RectTransform: swap the plain one before anything holds it.</summary>
		internal static void UpgradeToRect(GameObject go)
		{
			Transform old = go.transform;
			var rt = new RectTransform { gameObject = go };
			CopyTransform(old, rt);
			rt.parentT = old.parentT;
			if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
			foreach (Transform c in old.children) { c.parentT = rt; rt.children.Add(c); }
			go.components[go.components.IndexOf(old)] = rt;
			go.transform = rt;
		}
	}
}
