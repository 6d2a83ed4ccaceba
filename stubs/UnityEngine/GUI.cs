// Stand-in for Unity's immediate-mode GUI (not Unity itself): each control an OnGUI pass draws is
// recorded in draw order, and the player's input reaches the control it names in the input pass.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUI
	{
		public delegate void WindowFunction(int id);

		internal class PlayerInput
		{
			public int index;
			public string command;    // click, type or set
			public string value;
		}

		internal static PlayerInput input;
		internal static bool inputPass;
		internal static int counter;
		internal static List<string> drawn = new List<string>();    // the last pass that shows the result
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin current;

		public static GUISkin skin
		{
			get { return current ?? defaultSkin; }
			set { current = value; }
		}

		internal static void BeginPass(bool withInput)
		{
			inputPass = withInput;
			counter = 0;
			if (!withInput) drawn = new List<string>();
		}

		// Numbers the control and, in the pass that shows the result, records it.
		static int Record(string line)
		{
			int n = counter++;
			if (!inputPass) drawn.Add(n + " " + line.Replace("\r", "\\r").Replace("\n", "\\n"));
			return n;
		}

		static bool Takes(int n, string command)
		{
			return inputPass && input != null && input.index == n && input.command == command;
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Record("label " + text);
		}

		public static void Box(Rect position, string text)
		{
			Record("box " + text);
		}

		public static void Box(Rect position, string text, GUIStyle style)
		{
			Record("box " + text);
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			Record("texture");
		}

		public static bool Button(Rect position, string text)
		{
			return Takes(Record("button " + text), "click");
		}

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			return Button(position, text);
		}

		public static bool Button(Rect position, Texture image)
		{
			return Button(position, "[image]");
		}

		public static bool Button(Rect position, Texture image, GUIStyle style)
		{
			return Button(position, "[image]");
		}

		public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
		{
			int n = counter;
			if (Takes(n, "click")) value = !value;
			Record("toggle [" + (value ? "x" : " ") + "] " + text);
			return value;
		}

		public static string TextField(Rect position, string text, GUIStyle style)
		{
			int n = counter;
			if (Takes(n, "type")) text = input.value;
			Record("field " + text);
			return text;
		}

		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style)
		{
			int n = counter;
			// maxLength and the style are ignored: typed text is kept whole, where Unity cuts it
			// to maxLength.
			if (Takes(n, "type")) password = input.value;
			Record("password " + new string(maskChar, password.Length));
			return password;
		}

		// The value stays between leftValue and rightValue minus size, as Unity's scrollbars keep it.
		public static float HorizontalScrollbar(Rect position, float value, float size, float leftValue, float rightValue)
		{
			int n = counter;
			if (Takes(n, "set")) value = float.Parse(input.value, CultureInfo.InvariantCulture);
			value = System.Math.Clamp(value, System.Math.Min(leftValue, rightValue - size), System.Math.Max(leftValue, rightValue - size));
			Record("scrollbar " + value.ToString(CultureInfo.InvariantCulture) + " (" + leftValue.ToString(CultureInfo.InvariantCulture)
				+ ".." + rightValue.ToString(CultureInfo.InvariantCulture) + ")");
			return value;
		}

		// The window's function is called in place.
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("window " + text);
			func(id);
			// The rect comes back unchanged, so a window never moves when dragged.
			return clientRect;
		}
	}

	public class GUIUtility
	{
		/// <summary>
		/// Does nothing here; Unity scales GUI.matrix around the pivot, so controls keep their
		/// unscaled rects.
		/// </summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
		}
	}

	public class GUIStyleState
	{
		public Color textColor;
	}

	public class GUIStyle
	{
		public int fontSize;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public GUIStyle button = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
		public GUIStyle toggle = new GUIStyle();
		public GUIStyle[] customStyles = new GUIStyle[] { new GUIStyle() };
	}

	public class Texture : Object
	{
		public int width
		{
			// Every texture reports 48 by 48 here, whatever its image.
			get { return 48; }
		}

		public int height
		{
			get { return 48; }
		}
	}

	public enum EventType
	{
		KeyDown = 4,
		Repaint = 7,
		keyDown = KeyDown
	}

	public enum KeyCode
	{
		None = 0,
		Return = 13,
		F10 = 291
	}

	// The player's key in the pass that delivers it, else KeyCode.None.
	public class Event
	{
		internal static KeyCode pendingKey;

		public EventType type;
		public KeyCode keyCode;

		public static Event current
		{
			get
			{
				bool key = GUI.inputPass && pendingKey != KeyCode.None;
				// A new Event is made on each read, so a change a script makes to it is lost,
				// unlike Unity's single current event.
				return new Event { type = key ? EventType.KeyDown : EventType.Repaint, keyCode = key ? pendingKey : KeyCode.None };
			}
		}
	}

	public enum TextAnchor
	{
		UpperLeft = 0, UpperCenter = 1, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			a = 1f;
		}

		public static Color black
		{
			get { return new Color(0f, 0f, 0f); }
		}

		public static Color red
		{
			get { return new Color(1f, 0f, 0f); }
		}

		public static Color blue
		{
			get { return new Color(0f, 0f, 1f); }
		}
	}
}
