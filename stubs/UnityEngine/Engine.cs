// Stand-in for Unity's player loop: the host (the example, or a test) registers the scenes' builders
// and assets, loads a scene and runs frames. Awake, OnEnable, Start, FixedUpdate, Update, coroutines,
// LateUpdate, OnDisable and OnDestroy run in Unity's order; Destroy and scene loads take
// effect at the end of the frame; Instantiate clones a hierarchy and points references inside the
// clone at the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly HashSet<Component> awoken = new HashSet<Component>();
		static readonly HashSet<Component> started = new HashSet<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int loading;
		static readonly List<Action> nextFrame = new List<Action>();

		/// <summary>A service's answer that arrives in the next frame, before the scripts' Update.</summary>
		internal static void NextFrame(Action action) { nextFrame.Add(action); }
		static List<Component> pending = new List<Component>();
		internal static int? pendingScene;
		internal static List<AsyncOperation> pendingOperations = new List<AsyncOperation>();

		/// <summary>Exceptions thrown by the game's scripts; Unity logs them and goes on.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		public static int FrameCount { get; private set; }
		public static int ActiveScene { get; internal set; } = -1;

		public static void RegisterScene(int buildIndex, Action builder) { scenes[buildIndex] = builder; }
		/// <summary>
		/// An asset that Resources.Load finds by path. A GameObject becomes a prefab: it leaves the
		/// scene, runs nothing, and is active, so its clones are.
		/// </summary>
		public static void RegisterAsset(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject) MakePrefab((GameObject)asset);
		}

		public static void MakePrefab(GameObject prefab)
		{
			foreach (Transform t in prefab.GetComponentsInChildren<Transform>(true))
			{
				objects.Remove(t.gameObject);
				pending.RemoveAll(c => c.gameObject == t.gameObject);
			}
			prefab.keptOnLoad = false;
			prefab.activeSelfField = true;
		}
		internal static Object Asset(string path) { Object o; return assets.TryGetValue(path, out o) ? o : null; }

		/// <summary>Drops every object, scene, asset and the time, as at a new start of the program.</summary>
		public static void Reset()
		{
			objects.Clear(); awoken.Clear(); started.Clear(); coroutines.Clear();
			toDestroy.Clear(); nextFrame.Clear(); scenes.Clear(); assets.Clear(); pending.Clear(); pendingOperations.Clear();
			Exceptions.Clear(); loading = 0; pendingScene = null; ActiveScene = -1; FrameCount = 0;
			Time.Reset(); Input.Reset(); PlayerPrefs.Reload(); Application.Reset();
		}

		/// <summary>Loads a scene at once, as Unity does with the first scene of the build.</summary>
		public static void LoadScene(int buildIndex) { pendingScene = buildIndex; LoadPendingScene(); }

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }
		public static void RunFor(float seconds)
		{
			float end = Time.unscaledTime + seconds;
			while (Time.unscaledTime < end) RunFrame();
		}

		public static void RunFrame()
		{
			FrameCount++;
			Time.Advance();
			foreach (MonoBehaviour b in Live().ToList())
			{
				if (!started.Contains(b) && awoken.Contains(b) && b.isActiveAndEnabled)
				{
					started.Add(b);
					Call(b, "Start");
				}
			}
			// FixedUpdate runs exactly once per frame, and fixedDeltaTime is ignored. Unity runs
			// it zero or more times per frame, as many as fixed steps of fixedDeltaTime fit into
			// the elapsed time.
			foreach (MonoBehaviour b in Live().ToList()) if (started.Contains(b) && b.isActiveAndEnabled) Call(b, "FixedUpdate");
			Input.DispatchMouse();
			foreach (Action a in nextFrame.ToList()) { nextFrame.Remove(a); a(); }
			foreach (MonoBehaviour b in Live().ToList()) if (started.Contains(b) && b.isActiveAndEnabled) Call(b, "Update");
			RunCoroutines();
			foreach (MonoBehaviour b in Live().ToList()) if (started.Contains(b) && b.isActiveAndEnabled) Call(b, "LateUpdate");
			EndOfFrame();
		}

		static IEnumerable<MonoBehaviour> Live()
		{
			return objects.Where(g => !g.destroyed).SelectMany(g => g.components).OfType<MonoBehaviour>().Where(c => !c.destroyed);
		}

		internal static IEnumerable<GameObject> AllObjects() { return objects.Where(g => !g.destroyed); }
		internal static IEnumerable<GameObject> Roots() { return AllObjects().Where(g => g.transform.parent == null); }

		internal static void Register(GameObject g) { objects.Add(g); }

		internal static MethodInfo Method(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethod(name, Flags | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a message such as "Update" on a component when it has one; an exception is logged.</summary>
		internal static void Call(Component c, string name)
		{
			MethodInfo m = Method(c.GetType(), name);
			if (m == null) return;
			try
			{
				object r = m.Invoke(c, null);
				if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Report(Exception e)
		{
			Exceptions.Add(e);
			Debug.LogError(e.ToString());
		}

		// ---- lifecycle ----

		internal static void ComponentAdded(Component c)
		{
			if (loading > 0) { pending.Add(c); return; }
			if (c.gameObject.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (awoken.Contains(c) || c.destroyed) return;
			awoken.Add(c);
			Call(c, "Awake");
			Behaviour b = c as Behaviour;
			if (b != null && b.enabledField && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
		}

		static IEnumerable<GameObject> Subtree(GameObject g)
		{
			yield return g;
			foreach (Transform child in g.transform.children.ToList())
				if (child.gameObject.activeSelf)
					foreach (GameObject d in Subtree(child.gameObject)) yield return d;
		}

		internal static void ActivationChanged(GameObject g, bool before)
		{
			bool now = g.activeInHierarchy;
			if (before == now || loading > 0) return;
			foreach (GameObject d in Subtree(g).ToList())
			{
				foreach (Component c in d.components.ToList())
				{
					if (now)
					{
						if (!awoken.Contains(c)) Wake(c);
						else if (c is Behaviour && ((Behaviour)c).enabledField) Call(c, "OnEnable");
					}
					else
					{
						if (awoken.Contains(c) && c is Behaviour && ((Behaviour)c).enabledField) Call(c, "OnDisable");
						if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.gameObject == null || !b.gameObject.activeInHierarchy || loading > 0) return;
			if (!awoken.Contains(b)) { Wake(b); return; }
			Call(b, b.enabledField ? "OnEnable" : "OnDisable");
		}

		static void WakePending()
		{
			List<Component> list = pending;
			pending = new List<Component>();
			foreach (Component c in list)
				if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
		}

		internal static void DestroyLater(Object o, float delay = 0)
		{
			if (!ReferenceEquals(o, null)) toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			GameObject g = o as GameObject;
			if (g != null)
			{
				foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
				bool active = g.activeInHierarchy;
				foreach (Component c in g.components.ToList()) Remove(c, active);
				g.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
				return;
			}
			Component comp = o as Component;
			if (comp != null)
			{
				Remove(comp, comp.gameObject.activeInHierarchy);
				comp.gameObject.components.Remove(comp);
				return;
			}
			o.destroyed = true;
		}

		static void Remove(Component c, bool active)
		{
			if (awoken.Contains(c))
			{
				if (active && c is Behaviour && ((Behaviour)c).enabledField) Call(c, "OnDisable");
				Call(c, "OnDestroy");
			}
			if (c is MonoBehaviour) StopAllCoroutines((MonoBehaviour)c);
			c.destroyed = true;
			awoken.Remove(c);
			started.Remove(c);
		}

		static void EndOfFrame()
		{
			foreach (var d in toDestroy.Where(d => d.Value <= Time.time).ToList())
			{
				toDestroy.Remove(d);
				DestroyNow(d.Key);
			}
			Input.EndFrame();
			LoadPendingScene();
		}

		static void LoadPendingScene()
		{
			if (pendingScene == null) return;
			int index = pendingScene.Value;
			pendingScene = null;
			foreach (GameObject root in Roots().Where(r => !r.keptOnLoad).ToList()) DestroyNow(root);
			ActiveScene = index;
			Action builder;
			if (!scenes.TryGetValue(index, out builder)) throw new InvalidOperationException("No scene registered at build index " + index);
			loading++;
			try { builder(); }
			finally { loading--; }
			WakePending();
			// Every waiting async load completes together with the scene itself, and
			// allowSceneActivation is never read. In Unity an asynchronous load spans frames, and
			// with allowSceneActivation false it halts at progress 0.9.
			foreach (AsyncOperation op in pendingOperations) op.isDone = true;
			pendingOperations.Clear();
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject go = original as GameObject;
			Component comp = original as Component;
			if (go == null && comp == null) return (Object)typeof(object).GetMethod("MemberwiseClone", Flags).Invoke(original, null);
			GameObject source = go ?? comp.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			loading++;
			GameObject copy;
			try
			{
				copy = CloneTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);
				if (parent != null) copy.transform.SetParent(parent, false);
			}
			finally { loading--; }
			foreach (Component c in Subtree(copy).SelectMany(d => d.components).ToList()) { pending.Remove(c); if (c.gameObject.activeInHierarchy) Wake(c); }
			return go != null ? (Object)copy : (Object)map[comp];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name);
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.activeSelfField = source.activeSelfField;
			copy.layer = source.layer;

			Transform t = copy.transform;
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			RectTransform rs = (RectTransform)source.transform, rt = (RectTransform)t;
			rt.sizeDelta = rs.sizeDelta;
			foreach (Component c in source.components.Where(c => !(c is Transform) && !c.destroyed))
			{
				Component n = (Component)Activator.CreateInstance(c.GetType());
				copy.Attach(n);
				map[c] = n;
				pending.Add(n);
			}
			foreach (Transform child in source.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(t, false);
			return copy;
		}

		/// <summary>
		/// Copies every field declared from the component's own type down to Component, including
		/// private and non-serialized fields, dictionaries and delegates. Unity's Instantiate
		/// copies only serialized fields and leaves the rest as the new instance's initializers set
		/// them.
		/// </summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(Flags | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
			}
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value == null) return null;
			object mapped;
			if (value is Object && map.TryGetValue(value, out mapped)) return mapped;
			if (value is Delegate)
			{
				Delegate d = (Delegate)value;
				return Delegate.Combine(d.GetInvocationList().Select(x =>
					x.Target != null && map.ContainsKey(x.Target) ? Delegate.CreateDelegate(x.GetType(), map[x.Target], x.Method) : x).ToArray());
			}
			if (value is UnityEngine.Events.UnityEventBase)
			{
				UnityEngine.Events.UnityEventBase e = (UnityEngine.Events.UnityEventBase)value;
				UnityEngine.Events.UnityEventBase n = (UnityEngine.Events.UnityEventBase)Activator.CreateInstance(value.GetType());
				n.CopyFrom(e, d => (Delegate)Remap(d, map));
				return n;
			}
			Array array = value as Array;
			if (array != null)
			{
				Array n = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) n.SetValue(Remap(array.GetValue(i), map), i);
				return n;
			}
			IDictionary dictionary = value as IDictionary;
			if (dictionary != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(Dictionary<,>))
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry entry in dictionary) n[entry.Key] = Remap(entry.Value, map);
				return n;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) n.Add(Remap(item, map));
				return n;
			}
			return value;
		}

		// ---- coroutines and Invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			Coroutine c = new Coroutine { owner = owner, startFrame = FrameCount };
			c.stack.Push(routine);
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.done = true;
				return c;
			}
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				object current = top.Current;
				if (current != null && !Ready(current)) return;
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Report(e); c.done = true; break; }
				if (!more)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; break; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is YieldInstruction) ((YieldInstruction)y).Begin();
				return;
			}
			coroutines.Remove(c);
		}

		static bool Ready(object current)
		{
			if (current is Coroutine) return ((Coroutine)current).done;
			if (current is YieldInstruction) return ((YieldInstruction)current).Ready();
			if (current is CustomYieldInstruction) return !((CustomYieldInstruction)current).keepWaiting;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || c.owner.destroyed) { coroutines.Remove(c); continue; }
				if (c.startFrame != FrameCount) Step(c);
			}
		}

		internal static void StopAllCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner)).ToList()) { c.done = true; coroutines.Remove(c); }
		}
	}
}
