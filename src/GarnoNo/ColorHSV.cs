using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// A colour as hue, saturation, value and alpha; the hue wraps into 0..1 when turned back into a Color.
    /// </summary>
    public struct ColorHSV
    {
        public float h;
        public float s;
        public float v;
        public float a;

        public ColorHSV(float h, float s, float v, float a)
        {
            this.h = h;
            this.s = s;
            this.v = v;
            this.a = a;
        }

        public ColorHSV(Color color)
        {
            Color.RGBToHSV(color, out h, out s, out v);
            a = color.a;
        }

        public static ColorHSV Lerp(ColorHSV from, ColorHSV to, float t)
        {
            return new ColorHSV(Mathf.Lerp(from.h, to.h, t), Mathf.Lerp(from.s, to.s, t), Mathf.Lerp(from.v, to.v, t), Mathf.Lerp(from.a, to.a, t));
        }

        public static explicit operator Color(ColorHSV hsv)
        {
            Color color = Color.HSVToRGB(Mathf.Repeat(hsv.h, 1f), hsv.s, hsv.v);
            color.a = hsv.a;
            return color;
        }
    }
}
