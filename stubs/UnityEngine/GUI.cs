// Stand-in for Unity's immediate-mode GUI (GUI, GUIUtility, GUIStyle, GUIStyleState): each control is
// recorded with its text, texture name and screen rect (after BeginGroup offsets and GUI.matrix), and the
// frame's tap, press or typed text reaches the first enabled control it hits.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Every control hands its screen rect to Engine.Draw, but only buttons and toggles ask
	/// Engine.Hit, and GUI.Begin resets enabled, color, matrix, depth and the group offsets before
	/// each OnGUI.
	/// </summary>
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	[Serializable]
	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }
	}

	[Serializable]
	public class GUIStyle
	{
		GUIStyleState m_normal = new GUIStyleState(), m_active = new GUIStyleState();
		public GUIStyle() {}
		public GUIStyleState normal { get { return m_normal; } }
		public GUIStyleState active { get { return m_active; } }
		public Font font { get; set; }
		public bool wordWrap { get; set; }
		public TextAnchor alignment { get; set; }
	}

	public static class GUI
	{
		static Stack<Vector2> s_groups = new Stack<Vector2>();
		static Vector2 s_offset;

		public static bool enabled { get; set; } = true;
		public static Color color { get; set; } = Color.white;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		// The state each OnGUI starts with.
		internal static void Begin(int depth)
		{
			enabled = true;
			color = Color.white;
			matrix = Matrix4x4.identity;
			GUI.depth = depth;
			s_groups.Clear();
			s_offset = Vector2.zero;
		}

		internal static Vector2 Unclip(Vector2 p) { return p + s_offset; }

		/// <summary>
		/// Hits test the axis-aligned box around the four transformed corners, so a 10 by 10 button
		/// turned 45 degrees covers about 14.1 by 14.1, where Unity tests the turned rect itself.
		/// </summary>
		static Rect ToScreen(Rect r)
		{
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			for(int i = 0; i < 4; ++i)
			{
				Vector3 p = matrix.MultiplyPoint(new Vector3(s_offset.x + r.x + (i % 2) * r.width, s_offset.y + r.y + (i / 2) * r.height, 0));
				x0 = Math.Min(x0, p.x); y0 = Math.Min(y0, p.y); x1 = Math.Max(x1, p.x); y1 = Math.Max(y1, p.y);
			}
			return new Rect(x0, y0, x1 - x0, y1 - y0);
		}

		static bool Control(string kind, Rect position, string text, Texture texture, bool hittable)
		{
			Rect screen = ToScreen(position);
			Engine.Draw(kind, screen, text, texture);
			return hittable && enabled && Engine.Hit(screen, text, texture == null ? null : texture.name);
		}

		static Texture Background(GUIStyle style) { return style == null ? null : style.normal.background; }

		/// <summary>
		/// Only shifts later controls by the group's corner and never clips them to it, unlike
		/// Unity.
		/// </summary>
		public static void BeginGroup(Rect position)
		{
			s_groups.Push(s_offset);
			s_offset += new Vector2(position.x, position.y);
		}

		public static void EndGroup() { s_offset = s_groups.Pop(); }

		public static void DrawTexture(Rect position, Texture image) { Control("DrawTexture", position, null, image, false); }
		public static void Label(Rect position, string text) { Label(position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Control("Label", position, text, Background(style), false); }
		public static void Box(Rect position, string text) { Control("Box", position, text, null, false); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Control("Button", position, text, Background(style), true); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Control("Button", position, null, image ?? Background(style), true); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return Control("Toggle", position, text, Background(style), true) ? !value : value; }

		public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
		{
			if(enabled && Engine.s_typed != null)
			{
				text = maxLength >= 0 && Engine.s_typed.Length > maxLength ? Engine.s_typed.Substring(0, maxLength) : Engine.s_typed;
				Engine.s_typed = null;
			}
			Control("TextField", position, text, Background(style), false);
			return text;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 u = GUI.Unclip(pivotPoint);
			Vector3 p = new Vector3(u.x, u.y, 0);
			GUI.matrix = Matrix4x4.TRS(p, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-p, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
