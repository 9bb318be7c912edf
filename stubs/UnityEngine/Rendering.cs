// Stand-in for the game engine's sprites, camera, screen, animator, audio and GUI elements. Nothing
// is drawn: the host prints what would be on the screen.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Vector2 pivot;
		public float pixelsPerUnit;

		/// <summary>pivot is a fraction of the rectangle (0.5, 0.5 is the centre).</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture.name };
		}
	}

	public class Renderer : Behaviour
	{
		public string sortingLayerName = "Default";
		[NonSerialized] bool wasVisible;

		/// <summary>
		/// Unlike Unity, which sizes bounds to what the renderer draws, this base returns an empty
		/// box at the transform's position.
		/// </summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>OnBecameInvisible once a renderer that was seen no longer is.</summary>
		internal void CheckVisible(bool visible)
		{
			// Only OnBecameInvisible is sent here; Unity also sends OnBecameVisible when a
			// renderer comes into view.
			if (wasVisible && !visible) gameObject.SendMessage("OnBecameInvisible");
			wasVisible = visible;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;

		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return base.bounds;
				Vector3 s = transform.lossyScale;
				var size = new Vector3(sprite.rect.width / sprite.pixelsPerUnit * Math.Abs(s.x), sprite.rect.height / sprite.pixelsPerUnit * Math.Abs(s.y));
				return new Bounds(transform.position + new Vector3((0.5f - sprite.pivot.x) * size.x, (0.5f - sprite.pivot.y) * size.y), size);
			}
		}
	}

	public class ParticleSystem : Component { }

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable values in this stub; in Unity the screen size and dpi are read-only and
		/// come from the device.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
		public static float dpi = 400;
	}

	/// <summary>An orthographic camera.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5;
		public float nearClipPlane = 0.3f;

		public static Camera main
		{
			get
			{
				foreach (var go in PlayerLoop.Objects())
					if (go.tag == "MainCamera" && go.activeInHierarchy) return go.GetComponent<Camera>();
				return null;
			}
		}

		float halfWidth { get { return orthographicSize * Screen.width / Screen.height; } }

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// The z of p is returned as the world z, whereas Unity treats viewport z as a distance
			// in front of the camera.
			return new Vector3(c.x + (p.x - 0.5f) * 2 * halfWidth, c.y + (p.y - 0.5f) * 2 * orthographicSize, p.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }

		public bool Sees(Bounds b)
		{
			Vector3 c = transform.position;
			return b.max.x >= c.x - halfWidth && b.min.x <= c.x + halfWidth && b.max.y >= c.y - orthographicSize && b.min.y <= c.y + orthographicSize;
		}
	}

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
		public void AddEvent(AnimationEvent e) { events.Add(e); }
	}

	public struct AnimatorStateInfo
	{
		internal string state;
		public bool IsName(string name) { return state == name; }
	}

	/// <summary>Keeps parameters and the current state; a trigger enters its state, whose clip's events are sent at their times.</summary>
	public class Animator : Behaviour
	{
		readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		readonly Dictionary<string, string> transitions = new Dictionary<string, string>();
		readonly Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		string state = "";
		float stateTime;

		/// <summary>The scene's controller: SetTrigger(trigger) plays clip, whose name is the state's.</summary>
		public void AddTransition(string trigger, AnimationClip clip) { transitions[trigger] = clip.name; clips[clip.name] = clip; }

		public void SetFloat(string name, float value) { parameters[name] = value; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public float GetFloat(string name) { return parameters.TryGetValue(name, out var v) ? (float)v : 0; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out var v) && (bool)v; }
		public void SetTrigger(string name)
		{
			if (transitions.TryGetValue(name, out var target)) Play(target);
		}
		public void Play(string stateName) { state = stateName; stateTime = -1e-4f; }
		/// <summary>
		/// The layer argument is ignored; Unity reports the state of the given layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state }; }

		internal void Advance(float dt)
		{
			if (dt <= 0 || !clips.TryGetValue(state, out var clip)) return;
			string playing = state;
			float from = stateTime;
			stateTime += dt;
			foreach (var e in clip.events)
				if (e.time > from && e.time <= stateTime && state == playing) gameObject.SendMessage(e.functionName);
		}
	}

	public class AudioClip : Object { }

	/// <summary>Play prints the clip unless muted.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool mute;

		public void Play()
		{
			// volume is not used here; playing only prints the clip's name.
			if (!mute && clip != null) Debug.Log("[sound] " + clip.name);
		}
	}

	public class GUIElement : Behaviour
	{
		internal virtual Rect ScreenRect() { return new Rect(); }
	}

	/// <summary>Text placed at its viewport position (transform x, y in 0..1), centred there.</summary>
	public class GUIText : GUIElement
	{
		public string text = "";
		public int fontSize;

		internal override Rect ScreenRect()
		{
			Vector2 size = new GUIStyle { fontSize = fontSize }.CalcSize(new GUIContent(text));
			Vector3 p = transform.position;
			return new Rect(p.x * Screen.width - size.x / 2, p.y * Screen.height - size.y / 2, size.x, size.y);
		}
	}

	public class GUILayer : Behaviour
	{
		/// <summary>The GUI element under a screen point, if any.</summary>
		public GUIElement HitTest(Vector3 screenPosition)
		{
			GUIElement hit = null;
			foreach (var c in PlayerLoop.Components())
				if (c is GUIElement e && PlayerLoop.Live(e) && e.ScreenRect().Contains(screenPosition)) hit = e;
			return hit;
		}
	}
}
