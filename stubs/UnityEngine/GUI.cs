// A stand-in for the Unity engine: the immediate-mode GUI. A click that the host queued reaches the
// first control drawn under it in the frame's input pass; the repaint pass records what is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum EventType { MouseDown, Repaint }

    public class Event
    {
        public static Event current = new Event();
        public EventType type = EventType.Repaint;
    }

    public class GUIStyleState
    {
        public Color textColor = Color.white;
    }

    public class GUIStyle
    {
        public string name = string.Empty;
        public GUIStyleState normal = new GUIStyleState();
        public int fontSize;
    }

    public class GUIContent
    {
        public string text, tooltip;
        public GUIContent(string text) : this(text, string.Empty) { }
        public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
    }

    public static class GUI
    {
        public static Matrix4x4 matrix;
        internal static Vector2? click;
        internal static List<string> drawn;

        /// <summary>
        /// Only scale and offset are applied to rects and clicks here; Unity's GUI.matrix can also
        /// rotate them.
        /// </summary>
        static Rect OnScreen(Rect r)
        {
            Vector3 s = matrix.Scale, o = matrix.Offset;
            return new Rect(r.x * s.x + o.x, r.y * s.y + o.y, r.width * s.x, r.height * s.y);
        }

        static void Record(string kind, string text, Rect r, GUIStyle style)
        {
            if (drawn == null) return;
            string s = style == null || style.name == string.Empty ? string.Empty : " [" + style.name + "]";
            drawn.Add(kind + " \"" + (text ?? string.Empty).Replace("\n", "\\n") + "\"" + s + " " + OnScreen(r));
        }

        /// <summary>The click, in the rect's own coordinates, when it falls inside the rect; it is used up.</summary>
        static Vector2? Take(Rect r)
        {
            if (click == null || Event.current.type != EventType.MouseDown) return null;
            Vector2 p = click.Value;
            if (!OnScreen(r).Contains(p)) return null;
            click = null;
            Vector3 s = matrix.Scale, o = matrix.Offset;
            return new Vector2((p.x - o.x) / s.x, (p.y - o.y) / s.y);
        }

        public static void Label(Rect position, string text) { Label(position, text, null); }
        public static void Label(Rect position, string text, GUIStyle style) { Record("label", text, position, style); }

        public static void DrawTexture(Rect position, Texture image)
        {
            if (drawn != null) drawn.Add("texture " + (image ? image.name : "none") + " " + OnScreen(position));
        }

        public static bool Button(Rect position, string text) { return Button(position, new GUIContent(text), null); }
        public static bool Button(Rect position, string text, GUIStyle style) { return Button(position, new GUIContent(text), style); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style)
        {
            Record("button", content.text, position, style);
            return Take(position) != null;
        }

        public static bool Toggle(Rect position, bool value, string text, GUIStyle style)
        {
            Record("toggle " + (value ? "on" : "off"), text, position, style);
            return Take(position) != null ? !value : value;
        }

        public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            Record("slider " + value.ToString("0.00"), string.Empty, position, slider);
            Vector2? p = Take(position);
            if (p == null) return value;
            // Here a click jumps the value to the clicked fraction of the width, so a click 30%
            // along a 0 to 10 slider gives 3; Unity also tracks dragging of the thumb.
            return leftValue + Mathf.Clamp01((p.Value.x - position.x) / position.width) * (rightValue - leftValue);
        }

        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount, GUIStyle style)
        {
            int rows = (texts.Length + xCount - 1) / xCount;
            float w = position.width / xCount, h = position.height / rows;
            for (int i = 0; i < texts.Length; i++)
            {
                var cell = new Rect(position.x + (i % xCount) * w, position.y + (i / xCount) * h, w, h);
                Record(i == selected ? "cell*" : "cell", texts[i], cell, style);
                if (Take(cell) != null) selected = i;
            }
            return selected;
        }
    }
}
