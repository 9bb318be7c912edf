// Stand-in for the game engine's immediate-mode GUI: nothing is drawn; each label and texture of
// the frame is recorded, with its place on the screen, for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Color textColor = Color.white;
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public GUIStyleState normal = new GUIStyleState();

		/// <summary>Each character is half the font size wide; a line is 1.2 times its size high.</summary>
		public Vector2 CalcSize(GUIContent content)
		{
			int size = fontSize > 0 ? fontSize : 16;
			return new Vector2((content.text ?? "").Length * size * 0.5f, size * 1.2f);
		}
	}

	public struct GUIDrawing
	{
		public string text;
		public Texture texture;
		public Rect rect;
		public Color color;
	}

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;
		/// <summary>What OnGUI drew in the last frame.</summary>
		public static readonly List<GUIDrawing> drawn = new List<GUIDrawing>();
		static Vector2 group;
		internal static float layoutY;

		internal static void Reset() { drawn.Clear(); group = new Vector2(); layoutY = 0; color = Color.white; }

		internal static void Record(string text, Texture texture, Rect r)
		{
			drawn.Add(new GUIDrawing { text = text, texture = texture, rect = new Rect(r.x + group.x, r.y + group.y, r.width, r.height), color = color });
		}

		public static void Label(Rect position, string text, GUIStyle style) { Record(text, null, position); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { Record(null, image, position); }
		public static void BeginGroup(Rect position) { group = new Vector2(position.x, position.y); layoutY = 0; }
		public static void EndGroup() { group = new Vector2(); layoutY = 0; }
	}

	/// <summary>Labels laid out one under another.</summary>
	public static class GUILayout
	{
		public static void Label(string text, GUIStyle style)
		{
			Vector2 size = style.CalcSize(new GUIContent(text));
			GUI.Record(text, null, new Rect(0, GUI.layoutY, size.x, size.y));
			GUI.layoutY += size.y;
		}
	}
}
