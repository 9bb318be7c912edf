/*
 * Cycles the hue of a GUIText by wrapping its message in a rich-text color tag, starting from red.
 */
using UnityEngine;
using DogeRun;
using DogeRunExtension;

public class GUITextColorChanger : MonoBehaviour {

  DogeRun.HSBColor hsbColor;
  float elapsedTime;
  string hexColor;
  string Message;

  public float ChangeColorTime = 0.3f;

	void Start () {
    hsbColor = new DogeRun.HSBColor(Color.red);
    hexColor = Utility.ColorToHex(hsbColor.ToColor());
    Message = guiText.text;
	}
	
	void Update () {
    elapsedTime += Time.deltaTime;
    if (elapsedTime >= ChangeColorTime) {
      hsbColor.h = hsbColor.h + 0.01f;
      // One 0.01 hue step per 0.3 s wraps the full wheel in about 100 steps, roughly 30 seconds.
      hsbColor.h = hsbColor.h >= 1 ? 0 : hsbColor.h;
      elapsedTime = 0;
      hexColor = Utility.ColorToHex(hsbColor.ToColor());

      WriteText();
    }
	}

  void WriteText() {
    guiText.text = "<color=#" + hexColor + ">" + Message + "</color> ";
  }

  /// <summary>
  /// Swaps the message but keeps the current color.
  /// </summary>
  public void ChangeText(string text) {
    Message = text;
    WriteText();
  }

}
