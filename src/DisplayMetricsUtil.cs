using UnityEngine;

public static class DisplayMetricsUtil {

	/// <summary>
	/// Density-independent units to pixels: one dp is one pixel at 160 dpi.
	/// </summary>
	public static int DpToPixel(float dp) {
		return (int)(dp * Screen.dpi / 160f);
	}
}
