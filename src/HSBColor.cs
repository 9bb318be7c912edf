/*
 * Converts between RGB colours and hue, saturation and brightness. FromColor finds the largest and
 * smallest channel and places the hue in one of six 60-degree sectors. ToColor rebuilds the three
 * channels from the sector and the position within it.
 */
using UnityEngine;

namespace DogeRun {

	/// <summary>
	/// Hue, saturation and brightness, each 0..1, with alpha. Hue wraps round the colour wheel.
	/// </summary>
	public struct HSBColor {

		public float h;
		public float s;
		public float b;
		public float a;

		public HSBColor(float h, float s, float b, float a) {
			this.h = h;
			this.s = s;
			this.b = b;
			this.a = a;
		}

		public HSBColor(Color color) {
			this = FromColor(color);
		}

		public static HSBColor FromColor(Color color) {
			float max = Mathf.Max(color.r, Mathf.Max(color.g, color.b));
			float min = Mathf.Min(color.r, Mathf.Min(color.g, color.b));
			float delta = max - min;
			float hue = 0;
			if (delta > 0) {
				// Ties go to the first match in the order red, green, blue, so for magenta (1, 0,
				// 1) hue = (0 - 1) / 1 = -1.
				if (max == color.r) {
					hue = (color.g - color.b) / delta;
				} else if (max == color.g) {
					hue = 2 + (color.b - color.r) / delta;
				} else {
					hue = 4 + (color.r - color.g) / delta;
				}
			}
			// Mathf.Repeat wraps negative sector values into 0..1, so the -1 for magenta becomes
			// 5/6. A grey has delta 0, so it gets hue 0 and saturation 0. Black (max 0) also gets
			// saturation 0.
			return new HSBColor(Mathf.Repeat(hue / 6f, 1), max > 0 ? delta / max : 0, max, color.a);
		}

		public Color ToColor() {
			float sector = Mathf.Repeat(h, 1) * 6;
			// The % 6 keeps i within 0..5. For example, h = 5/6 gives sector 5, i = 5 and f = 0.
			// With s = b = 1 this gives p = 0 and q = 1, so the default case returns (1, 0, 1),
			// which is magenta again.
			int i = (int)sector % 6;
			float f = sector - (int)sector;
			float p = b * (1 - s);
			float q = b * (1 - s * f);
			float t = b * (1 - s * (1 - f));
			switch (i) {
				case 0: return new Color(b, t, p, a);
				case 1: return new Color(q, b, p, a);
				case 2: return new Color(p, b, t, a);
				case 3: return new Color(p, q, b, a);
				case 4: return new Color(t, p, b, a);
				default: return new Color(b, p, q, a);
			}
		}
	}
}
