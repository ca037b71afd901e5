// A plain stand-in for Unity, not Unity: renderers, animator, particles and IMGUI styles keep their
// values; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Vector2 mainTextureScale { get; set; }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite { get; set; }
        public string sortingLayerName { get; set; }
        public int sortingOrder { get; set; }
    }

    public class LineRenderer : Component
    {
        /// <summary>
        /// Holds exactly two points, with no positionCount, so an index above 1 throws. In Unity
        /// the count can be raised.
        /// </summary>
        private readonly Vector3[] positions = new Vector3[2];

        public bool enabled { get; set; } = true;
        public int numCornerVertices { get; set; }
        public float widthMultiplier { get; set; }
        public Material material { get; set; }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only sets a flag that nothing clears, so isPlaying stays true. In Unity it turns false
        /// once a non-looping system has finished.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    /// <summary>Keeps each parameter by hash; a trigger reads back as a bool.</summary>
    public class Animator : Behaviour
    {
        private readonly Dictionary<int, object> parameters = new Dictionary<int, object>();

        /// <summary>A fixed FNV-1a hash of the name.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        public void SetBool(int id, bool value) => parameters[id] = value;
        public void SetInteger(int id, int value) => parameters[id] = value;
        public void SetFloat(int id, float value) => parameters[id] = value;
        public void SetTrigger(int id) => parameters[id] = true;

        /// <summary>
        /// A parameter that was never set reads as false or 0 without notice, while Unity logs a
        /// warning for a name its controller does not define.
        /// </summary>
        public bool GetBool(int id) => parameters.TryGetValue(id, out object v) && (bool)v;
        public int GetInteger(int id) => parameters.TryGetValue(id, out object v) ? (int)v : 0;
        public float GetFloat(int id) => parameters.TryGetValue(id, out object v) ? (float)v : 0;
    }

    public enum FontStyle
    {
        Normal,
        Bold,
        Italic,
        BoldAndItalic
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public class RectOffset
    {
        public RectOffset()
        {
        }

        public RectOffset(int left, int right, int top, int bottom)
        {
            this.left = left;
            this.right = right;
            this.top = top;
            this.bottom = bottom;
        }

        public int left { get; set; }
        public int right { get; set; }
        public int top { get; set; }
        public int bottom { get; set; }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public GUIStyle()
        {
        }

        /// <summary>A copy of other, its margin, padding and normal state included.</summary>
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            fontStyle = other.fontStyle;
            margin = new RectOffset(other.margin.left, other.margin.right, other.margin.top, other.margin.bottom);
            padding = new RectOffset(other.padding.left, other.padding.right, other.padding.top, other.padding.bottom);
            alignment = other.alignment;
            normal = new GUIStyleState { textColor = other.normal.textColor };
            wordWrap = other.wordWrap;
            fixedHeight = other.fixedHeight;
            fixedWidth = other.fixedWidth;
        }

        public int fontSize { get; set; }
        public FontStyle fontStyle { get; set; }
        public RectOffset margin { get; set; } = new RectOffset();
        public RectOffset padding { get; set; } = new RectOffset();
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
        public bool wordWrap { get; set; }
        public float fixedHeight { get; set; }
        public float fixedWidth { get; set; }
    }

    public class GUISkin
    {
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle toggle { get; set; } = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
    }
}
