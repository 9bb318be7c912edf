/*
 * Converts the inspector font size from dp to pixels for the attached GUIText at start.
 */
using UnityEngine;

public class SetFontSize : MonoBehaviour {

	public int fontSize;

	void Start() {
		this.guiText.fontSize = DisplayMetricsUtil.DpToPixel( fontSize);
	}

}
