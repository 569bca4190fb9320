// Stand-in for the Unity engine's immediate-mode GUI (UnityEngine namespace): no renderer; OnGUI calls are recorded
// so the host can read what was shown, and a button the host clicked returns true once. Not the real engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
        public int fontSize;
        public bool wordWrap;
        public GUIStyle() { }
        public GUIStyle(string styleName) { name = styleName; }
        public GUIStyle(GUIStyle other)
        {
            name = other.name; fontSize = other.fontSize; wordWrap = other.wordWrap;
            normal = new GUIStyleState { textColor = other.normal.textColor, background = other.normal.background };
        }
        public static GUIStyle none { get { return new GUIStyle(); } }
    }

    public class GUISkin : Object
    {
        public GUIStyle box = new GUIStyle("box"), button = new GUIStyle("button"), label = new GUIStyle("label"), window = new GUIStyle("window");
    }

    public class GUIContent
    {
        public string text = "";
        public Texture image;
        public string tooltip = "";
        public GUIContent() { }
        public GUIContent(string text) { this.text = text ?? ""; }
        public GUIContent(Texture image) { this.image = image; }
        public GUIContent(string text, Texture image) { this.text = text ?? ""; this.image = image; }
        public static GUIContent none { get { return new GUIContent(); } }
    }

    public class GUI
    {
        public delegate void WindowFunction(int id);

        /// <summary>One thing drawn in an OnGUI pass: kind is "Label", "Box", "Button", "Window" or "Texture".</summary>
        public sealed class Drawn
        {
            public string kind, text;
            public Rect position;
            public Texture image;
            public override string ToString() { return kind + " \"" + text + "\" " + position; }
        }

        internal static List<Drawn> drawing = new List<Drawn>();
        internal static List<Drawn> lastFrame = new List<Drawn>();
        internal static string pendingClick;
        static GUISkin defaultSkin, currentSkin;

        static GUI() { Host.Resetting += () => { drawing = new List<Drawn>(); lastFrame = new List<Drawn>(); pendingClick = null; currentSkin = null; ResetState(); }; }
        static void ResetState() { color = backgroundColor = contentColor = Color.white; enabled = true; depth = 0; }

        public static GUISkin skin
        {
            get { return currentSkin ?? (defaultSkin ?? (defaultSkin = new GUISkin { name = "GameSkin" })); }
            set { currentSkin = value; }
        }
        public static Color color = Color.white, backgroundColor = Color.white, contentColor = Color.white;
        public static bool enabled = true;
        public static int depth;
        public static string tooltip = "";

        static Drawn Record(string kind, Rect position, string text, Texture image)
        {
            var d = new Drawn { kind = kind, position = position, text = text ?? "", image = image };
            drawing.Add(d);
            return d;
        }

        public static void Label(Rect position, string text) { Record("Label", position, text, null); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null); }
        public static void Label(Rect position, Texture image) { Record("Label", position, "", image); }
        public static void Label(Rect position, GUIContent content) { Record("Label", position, content.text, content.image); }
        public static void Label(Rect position, GUIContent content, GUIStyle style) { Label(position, content); }

        public static void Box(Rect position, string text) { Record("Box", position, text, null); }
        public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, null); }
        public static void Box(Rect position, Texture image) { Record("Box", position, "", image); }
        public static void Box(Rect position, GUIContent content) { Record("Box", position, content.text, content.image); }
        public static void Box(Rect position, GUIContent content, GUIStyle style) { Box(position, content); }

        /// <summary>True once in the frame the host clicked a button with this text (Host.ClickGUIButton).</summary>
        public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text)); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text)); }
        public static bool Button(Rect position, Texture image) { return Button(position, new GUIContent(image)); }
        public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, new GUIContent(image)); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return Button(position, content); }
        public static bool Button(Rect position, GUIContent content)
        {
            Record("Button", position, content.text, content.image);
            if (!enabled || pendingClick == null) return false;
            bool hit = pendingClick == content.text || (content.image != null && pendingClick == content.image.name);
            if (hit) pendingClick = null;
            return hit;
        }

        public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, image ? image.name : "", image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }

        /// <summary>Records the window and calls its function at once (there is no separate window pass).</summary>
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
        {
            Record("Window", clientRect, text, null);
            if (func != null) func(id);
            return clientRect;
        }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, text); }
        public static Rect Window(int id, Rect clientRect, WindowFunction func, GUIContent content) { return Window(id, clientRect, func, content.text); }
        public static void DragWindow() { }
        public static void DragWindow(Rect position) { }

        /// <summary>Called by the core after each frame's OnGUI pass.</summary>
        internal static void FrameDone()
        {
            lastFrame = drawing;
            drawing = new List<Drawn>();
            pendingClick = null;
        }
    }

    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public static partial class Host
    {
        /// <summary>The next OnGUI pass's GUI.Button with this text (or image name) returns true, once.</summary>
        public static void ClickGUIButton(string text) { GUI.pendingClick = text; }
        /// <summary>What the last completed OnGUI pass drew (labels, boxes, buttons, windows, textures), in order.</summary>
        /// <summary>The texts the last completed OnGUI pass drew, in order.</summary>
        public static List<string> GuiTexts { get { return GUI.lastFrame.ConvertAll(d => d.text); } }
    }
}
