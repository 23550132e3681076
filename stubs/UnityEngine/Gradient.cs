// Stand-in for UnityEngine.Gradient (Unity engine): colour keys along 0..1 and Evaluate, which blends between them.
using System;

namespace UnityEngine
{
    [Serializable]
    public class Gradient
    {
        // The colour keys: times[i] (0..1, ascending) is where colors[i] sits. Serialized as two plain arrays.
        public float[] times = new float[0];
        public Color[] colors = new Color[0];

        // The colour at time: the nearest key's colour outside the keys, a straight blend (alpha too) between the two keys around it; white with no keys.
        public Color Evaluate(float time)
        {
            int count = (times == null || colors == null) ? 0 : Math.Min(times.Length, colors.Length);
            if (count == 0)
            {
                return Color.white;
            }
            if (time <= times[0])
            {
                return colors[0];
            }
            for (int i = 1; i < count; i++)
            {
                if (time <= times[i])
                {
                    float span = times[i] - times[i - 1];
                    float t = span > 0f ? (time - times[i - 1]) / span : 1f;
                    Color from = colors[i - 1];
                    Color to = colors[i];
                    return new Color(
                        from.r + (to.r - from.r) * t,
                        from.g + (to.g - from.g) * t,
                        from.b + (to.b - from.b) * t,
                        from.a + (to.a - from.a) * t);
                }
            }
            return colors[count - 1];
        }
    }
}
