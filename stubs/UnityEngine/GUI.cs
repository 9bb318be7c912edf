// Stand-in for the game engine's immediate-mode GUI: nothing is drawn; each label and texture of
// the frame is recorded for the host to print.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill }
	public enum TextAnchor { UpperLeft, MiddleCenter }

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
	}

	public static class GUI
	{
		public static int depth;
		public static Color color = Color.white;
		/// <summary>What OnGUI drew in the last frame.</summary>
		public static readonly List<GUIDrawing> drawn = new List<GUIDrawing>();
		internal static void Reset() { drawn.Clear(); color = Color.white; }

		public static void Label(Rect position, string text, GUIStyle style) { drawn.Add(new GUIDrawing { text = text }); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { drawn.Add(new GUIDrawing { texture = image }); }
		public static void BeginGroup(Rect position) { }
		public static void EndGroup() { }
	}

	public static class GUILayout
	{
		public static void Label(string text, GUIStyle style) { GUI.drawn.Add(new GUIDrawing { text = text }); }
	}
}
