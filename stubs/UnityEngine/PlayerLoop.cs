// Stand-in for the game engine's player loop: wakes a built scene and runs its frames. Each frame:
// Start for new scripts, FixedUpdate and a physics step (not while timeScale is 0), Update,
// coroutines, animator events, visibility, OnGUI, then the destroys of the frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static bool loaded;

		internal static IEnumerable<GameObject> Objects() { return objects.ToArray(); }
		internal static IEnumerable<Component> Components() { return components.ToArray(); }

		/// <summary>Forgets the scene and the engine's state, as a new start of the program.</summary>
		public static void Reset()
		{
			foreach (var go in objects) go.destroyed = true;
			foreach (var c in components) c.destroyed = true;
			objects.Clear(); components.Clear(); pendingDestroy.Clear(); coroutines.Clear();
			loaded = false;
			Time.Reset(); Input.Reset(); GUI.Reset(); Physics2D.Reset(); Resources.Reset(); Application.Reset(); PlayerPrefs.Reset();
		}

		internal static void Register(GameObject go)
		{
			if (go.inScene) return;
			go.inScene = true;
			objects.Add(go);
			foreach (var c in go.components) components.Add(c);
			foreach (var child in go.transform.children) Register(child.gameObject);
			if (loaded && go.activeInHierarchy && (go.transform.parent == null || go.transform.parent.gameObject.awoken)) Wake(go);
		}

		/// <summary>A prefab leaves the scene: it is only copied from.</summary>
		internal static void Unregister(GameObject go)
		{
			go.inScene = false;
			objects.Remove(go);
			foreach (var c in go.components) components.Remove(c);
			foreach (Transform child in go.transform) Unregister(child.gameObject);
		}

		internal static void Added(Component c)
		{
			components.Add(c);
			if (loaded && c.gameObject.awoken) WakeComponent(c);
		}

		/// <summary>The scene is built: Awake and OnEnable for every active object, in the order they were made.</summary>
		public static void Load()
		{
			loaded = true;
			foreach (var go in Objects()) if (go.activeInHierarchy && !go.awoken) Wake(go);
		}

		static void Wake(GameObject go)
		{
			go.awoken = true;
			foreach (var c in go.components.ToArray()) WakeComponent(c);
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf && !child.gameObject.awoken) Wake(child.gameObject);
		}

		static void WakeComponent(Component c)
		{
			if (!(c is MonoBehaviour mb) || mb.awoken) return;
			mb.awoken = true;
			Messages.Send(mb, "Awake", null);
			if (mb.enabled) Messages.Send(mb, "OnEnable", null);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			if (!loaded) return;
			if (nowActive && !go.awoken) { Wake(go); return; }
			foreach (var c in Hierarchy(go))
				if (c is MonoBehaviour mb && mb.awoken && mb.enabled) Messages.Send(mb, nowActive ? "OnEnable" : "OnDisable", null);
			if (!nowActive) coroutines.RemoveAll(co => !co.owner.gameObject.activeInHierarchy);
		}

		static IEnumerable<Component> Hierarchy(GameObject go)
		{
			foreach (var c in go.components.ToArray()) yield return c;
			foreach (Transform child in go.transform)
				foreach (var c in Hierarchy(child.gameObject)) yield return c;
		}

		internal static bool Live(Component c)
		{
			return !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);
		}

		static void Broadcast(string message)
		{
			foreach (var c in Components())
				if (c is MonoBehaviour mb && mb.awoken && mb.started && Live(mb)) Messages.Send(mb, message, null);
		}

		static void StartNew()
		{
			foreach (var c in Components())
				if (c is MonoBehaviour mb && mb.awoken && !mb.started && Live(mb))
				{
					mb.started = true;
					Messages.Send(mb, "Start", null);
				}
		}

		/// <summary>One frame of fixedDeltaTime.</summary>
		public static void Step()
		{
			// Every frame lasts exactly fixedDeltaTime and runs FixedUpdate at most once, whereas
			// Unity varies deltaTime and may run FixedUpdate several times or not at all in a
			// frame.
			Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
			StartNew();
			if (Time.timeScale > 0)
			{
				Broadcast("FixedUpdate");
				Physics2D.Step();
			}
			StartNew();
			// No LateUpdate is broadcast, unlike Unity.
			Broadcast("Update");
			Time.time += Time.deltaTime;
			foreach (var co in coroutines.ToArray())
			{
				if (!coroutines.Contains(co)) continue;
				if (co.owner.destroyed) { coroutines.Remove(co); continue; }
				// Time has already advanced, so a coroutine started during Update that yielded
				// null runs again in this same frame, where Unity would wait for the next one.
				if (Time.time + 1e-4f < co.resumeAt) continue;
				co.Advance();
				if (co.Done) coroutines.Remove(co);
			}
			foreach (var c in Components()) if (c is Animator an && Live(an)) an.Advance(Time.deltaTime);
			Camera view = Camera.main;
			foreach (var c in Components()) if (c is Renderer r) r.CheckVisible(Live(r) && view != null && view.Sees(r.bounds));
			GUI.Reset();
			// Sent once per frame, whereas Unity calls OnGUI once for each GUI event, at least a
			// layout and a repaint.
			Broadcast("OnGUI");
			DestroyPending();
			Input.EndFrame();
		}

		internal static void Destroy(Object obj)
		{
			if (obj != null && !pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		static void DestroyPending()
		{
			foreach (var obj in pendingDestroy.ToArray())
			{
				if (obj.destroyed) continue;
				if (obj is GameObject go)
				{
					var all = Hierarchy(go).ToList();
					foreach (var c in all) if (c is Renderer r) r.CheckVisible(false);
					if (go.transform.parent != null) go.transform.parent = null;
					foreach (var c in all) { c.destroyed = true; c.gameObject.destroyed = true; components.Remove(c); objects.Remove(c.gameObject); }
				}
				else if (obj is Component c)
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
					components.Remove(c);
				}
			}
			pendingDestroy.Clear();
		}
	}

	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
		public static float deltaTime = 0.02f;
		public static float timeScale = 1;
		public static float time;
		internal static void Reset() { timeScale = 1; time = 0; deltaTime = fixedDeltaTime = 0.02f; }
	}
}
