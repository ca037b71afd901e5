/*
 * Builds GUIStyle objects for immediate-mode GUI through three overloads. Each reads margins from
 * a four-element array in top, right, bottom, left order, and a shorter array throws
 * IndexOutOfRangeException. The overloads that copy from GUI.skin take the active skin, so they
 * belong inside OnGUI.
 */
using UnityEngine;

namespace GameplayMechanicsPack
{
    public class CustomStyle
    {
        public static GUIStyle Style(int fontSize, FontStyle fontStyle, int[] margins,
            TextAnchor textAnchor, Color color)
        {
            // Starts from an empty GUIStyle rather than a skin copy, so it has no background, and
            // word wrap is always on.
            return new GUIStyle
            {
                fontSize = fontSize,
                fontStyle = fontStyle,
                margin =
                {
                    top = margins[0],
                    right = margins[1],
                    bottom = margins[2],
                    left = margins[3]
                },
                alignment = textAnchor,
                normal =
                {
                    textColor = color
                },
                wordWrap = true
            };
        }
        
        public static GUIStyle Style(int fontSize, FontStyle fontStyle, int[] margins, Color color, RectOffset padding,
            TextAnchor textAnchor, bool wordWrap, float fixedHeight, float fixedWidth)
        {
            // Copies the current skin's button style so its backgrounds and states are kept. A
            // fixedHeight or fixedWidth of 0 leaves that size unfixed.
            return new GUIStyle(GUI.skin.button)
            {
                fontSize = fontSize,
                fontStyle = fontStyle,
                margin =
                {
                    top = margins[0],
                    right = margins[1],
                    bottom = margins[2],
                    left = margins[3]
                },
                normal =
                {
                    textColor = color
                },
                padding = padding,
                alignment = textAnchor,
                wordWrap = wordWrap,
                fixedHeight = fixedHeight,
                fixedWidth = fixedWidth
            };
        }
        
        public static GUIStyle Style(int[] margins, string type)
        {
            var newStyle = new GUIStyle();
            // Any other type, including null, keeps the empty style created above.
            switch (type)
            {
                case "textField":
                    newStyle = new GUIStyle(GUI.skin.textField);
                    break;
                case "toggle":
                    newStyle = new GUIStyle(GUI.skin.toggle);
                    break;
            }
            // Applied after the switch so these margins replace the ones copied from the skin.
            newStyle.margin.top = margins[0];
            newStyle.margin.right = margins[1];
            newStyle.margin.bottom = margins[2];
            newStyle.margin.left = margins[3];

            return newStyle;
        }
    }
}
