// Stand-in for TMPro.TMP_Text and TMPro.TextMeshPro (TextMeshPro package): a text component that
// holds its text, colour (from Graphic), font size and auto-size flag. Nothing is laid out or drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; }

        public float fontSize { get; set; } = 36f;

        public bool enableAutoSizing { get; set; }

        // No mesh: the font size stays as set.
        public virtual void ForceMeshUpdate()
        {
        }

        // A rough size: half the font size per character, one font size per line.
        public Vector2 GetPreferredValues(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return Vector2.zero;
            }
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = System.Math.Max(longest, line.Length);
            }
            return new Vector2(longest * fontSize * 0.5f, lines.Length * fontSize);
        }
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
