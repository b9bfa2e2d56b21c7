// Stand-in for the Unity engine (not Unity's code): the frame loop, messages, copies, destruction and
// scene loading that the host (example/, tests/) drives through Host.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<Action> nextFrame = new List<Action>();
		internal static readonly List<string> errors = new List<string>();
		internal static long nextOrder;
		internal static int building, quiet;
		internal static string pendingScene;
		internal static AsyncOperation loading;
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		internal static object create(Type type)
		{
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
		}

		static bool isEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static IEnumerable<FieldInfo> ownFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(ALL))
					if (!f.IsStatic && !f.IsLiteral) yield return f;
		}

		static bool serialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return serializable(f.FieldType);
		}

		static bool serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (t.IsValueType && isEngine(t)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return serializable(t.GetGenericArguments()[0]);
			// User classes and structs marked [Serializable] count as not serializable here, so
			// Instantiate leaves such fields as a new instance has them, whereas Unity serializes
			// and copies them.
			return false;
		}

		// As Unity's serializer does, unset arrays become empty and unset strings "".
		internal static void giveEmptyFields(Component c)
		{
			if (isEngine(c.GetType())) return;
			foreach (FieldInfo f in ownFields(c.GetType()))
			{
				if (!serialized(f) || f.GetValue(c) != null) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType == typeof(string)) f.SetValue(c, "");
			}
		}

		internal static T instantiate<T>(T original, Vector3? position) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			quiet++;
			GameObject copy;
			try
			{
				copy = cloneTree(source, map);
				foreach (KeyValuePair<Object, Object> pair in map.ToList())
					if (pair.Key is Component c && !(c is Transform)) copyFields(c, (Component)pair.Value, map);
			}
			finally { quiet--; }
			copy.name = source.name + "(Clone)";
			if (position.HasValue) copy.transform.position = position.Value;
			if (copy.activeInHierarchy) awakeTree(copy);
			return (T)map[original];
		}

		static GameObject cloneTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name);
			g.tag = source.tag;
			g.activeSelf_ = source.activeSelf_;
			RectTransform from = (RectTransform)source.transform, to = (RectTransform)g.transform;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.localRotation = from.localRotation;
			to.localEulerAngles = from.localEulerAngles;
			to.sizeDelta = from.sizeDelta;
			map[source] = g;
			map[from] = to;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)create(c.GetType());
				g.attach(n);
				map[c] = n;
			}
			foreach (Transform child in from.children.ToList())
				cloneTree(child.gameObject, map).transform.SetParent(to, false);
			return g;
		}

		static void copyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engine = isEngine(from.GetType());
			foreach (FieldInfo f in ownFields(from.GetType()))
				if ((engine && isEngine(f.DeclaringType)) || serialized(f))
					f.SetValue(to, cloneValue(f.GetValue(from), map));
			if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
		}

		static object cloneValue(object value, Dictionary<Object, Object> map)
		{
			if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
			if (value is Array a)
			{
				Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(cloneValue(a.GetValue(i), map), i);
				return copy;
			}
			if (value is IList list && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(cloneValue(item, map));
				return copy;
			}
			if (value is IDictionary dict) return Activator.CreateInstance(value.GetType(), dict);
			return value;
		}

		internal static void awake(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || mb.awoken || mb.destroyed || building > 0 || quiet > 0) return;
			if (!c.gameObject.activeInHierarchy || c.gameObject.isPrefab) return;
			mb.awoken = true;
			call(mb, "Awake");
		}

		internal static void awakeTree(GameObject root)
		{
			if (building > 0 || quiet > 0 || root.isPrefab) return;
			List<Component> all = new List<Component>();
			collect(root.transform, all);
			foreach (Component c in all.OrderBy(c => c.order)) awake(c);
		}

		static void collect(Transform t, List<Component> into)
		{
			if (!t.gameObject.activeSelf) return;
			into.AddRange(t.gameObject.components);
			foreach (Transform child in t.children) collect(child, into);
		}

		internal static MethodInfo find(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			if (methods.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				found = t.GetMethods(ALL).FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
				if (found != null) break;
			}
			methods[key] = found;
			return found;
		}

		internal static bool call(MonoBehaviour mb, string name, object arg = null)
		{
			MethodInfo m = find(mb.GetType(), name);
			if (m == null) return false;
			try
			{
				m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
			}
			catch (TargetInvocationException e)
			{
				report(e.InnerException ?? e);
			}
			return true;
		}

		internal static void report(Exception e)
		{
			errors.Add(e.ToString());
			Debug.LogError(e.ToString());
		}

		/// <summary>
		/// A message that no MonoBehaviour on the object answers is dropped silently, whereas
		/// Unity's SendMessage by default logs a no-receiver error.
		/// </summary>
		internal static void send(GameObject g, string name, object value)
		{
			if (g == null || !g.activeInHierarchy) return;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList())
				if (!mb.destroyed) call(mb, name, value);
		}

		internal static void addInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time, rate = rate });
		}

		internal static void step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { report(e); more = false; }
			if (!more)
			{
				c.done = true;
				coroutines.Remove(c);
				return;
			}
			c.waiting = c.routine.Current;
			if (c.waiting is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
		}

		static bool ready(Coroutine c)
		{
			switch (c.waiting)
			{
				case WaitForSeconds _: return Time.time >= c.resumeAt;
				case Coroutine inner: return inner.done;
				case CustomYieldInstruction y: return !y.keepWaiting;
				case AsyncOperation op: return op.isDone;
				// Anything else, null and WaitForEndOfFrame included, resumes at the next
				// coroutine pass, which runs after Update; Unity resumes WaitForEndOfFrame only
				// after the frame has been rendered.
				default: return true;
			}
		}

		internal static void scheduleDestroy(Object obj, float t)
		{
			doomed.Add(new KeyValuePair<Object, float>(obj, t <= 0 ? float.MinValue : Time.time + t));
		}

		internal static void destroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject g)
			{
				List<GameObject> tree = new List<GameObject>();
				gather(g.transform, tree);
				foreach (GameObject each in tree) each.destroyed = true;
				g.transform.parent?.children.Remove(g.transform);
				foreach (GameObject each in tree)
				{
					foreach (Component c in each.components.ToList()) destroyComponent(c);
					objects.Remove(each);
				}
			}
			else if (obj is Component c)
			{
				destroyComponent(c);
				c.gameObject.components.Remove(c);
			}
		}

		static void gather(Transform t, List<GameObject> into)
		{
			into.Add(t.gameObject);
			foreach (Transform child in t.children) gather(child, into);
		}

		static void destroyComponent(Component c)
		{
			if (c.destroyed) return;
			c.destroyed = true;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null) return;
			invokes.RemoveAll(i => i.owner == mb);
			coroutines.RemoveAll(co => co.owner == mb);
			// No OnDisable call comes before OnDestroy, whereas Unity calls OnDisable on an
			// enabled script before destroying it.
			if (mb.awoken) call(mb, "OnDestroy");
		}

		internal static void loadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action builder))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded: it has no builder.");
				return;
			}
			for (int pass = 0; pass < 5; pass++)
			{
				List<GameObject> roots = objects.Where(o => o.transform.parent == null && !o.kept && !o.prefab).ToList();
				if (roots.Count == 0) break;
				foreach (GameObject root in roots) destroyNow(root);
			}
			Application.loadedLevelName = name;
			building++;
			try { builder(); }
			finally { building--; }
			List<Component> all = new List<Component>();
			foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.prefab).ToList()) collect(root.transform, all);
			foreach (Component c in all.OrderBy(c => c.order)) awake(c);
		}

		static IEnumerable<MonoBehaviour> behaviours()
		{
			return objects.Where(o => !o.destroyed && !o.isPrefab && o.activeInHierarchy)
				.SelectMany(o => o.components).OfType<MonoBehaviour>().OrderBy(c => c.order).ToList();
		}

		internal static void frame(float dt)
		{
			Time.advance(dt);
			Input.beginFrame();
			List<Action> sends;
			lock (nextFrame)
			{
				sends = nextFrame.ToList();
				nextFrame.Clear();
			}
			foreach (Action send in sends) send();
			if (loading != null) loading.advance();
			Physics2D.step(Time.deltaTime);
			foreach (MonoBehaviour mb in behaviours())
				if (mb.awoken && !mb.started && mb.isActiveAndEnabled)
				{
					mb.started = true;
					call(mb, "Start");
				}
			foreach (MonoBehaviour mb in behaviours())
				if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) call(mb, "Update");
			foreach (Invocation inv in invokes.ToList())
			{
				int runs = 0;
				while (invokes.Contains(inv) && inv.at <= Time.time && !inv.owner.destroyed && runs++ < 10)
				{
					if (inv.rate < 0) invokes.Remove(inv);
					else inv.at += Math.Max(inv.rate, 0.001f);
					call(inv.owner, inv.method);
				}
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done || !coroutines.Contains(c)) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				if (ready(c)) step(c);
			}
			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				loadScene(scene);
			}
			foreach (KeyValuePair<Object, float> d in doomed.ToList())
				if (d.Value <= Time.time)
				{
					doomed.Remove(d);
					destroyNow(d.Key);
				}
		}

		internal static void reset()
		{
			foreach (GameObject g in objects.Where(o => o.transform.parent == null).ToList()) destroyNow(g);
			objects.Clear();
			invokes.Clear();
			coroutines.Clear();
			doomed.Clear();
			scenes.Clear();
			nextFrame.Clear();
			errors.Clear();
			pendingScene = null;
			loading = null;
			Time.reset();
			Input.reset();
			Physics2D.reset();
			PlayerPrefs.reset();
			Application.reset();
		}
	}
}
