/*
 * Turns each new touch into an OnMouseDown message for the GUIElement that the main camera's
 * GUILayer finds under it.
 */
using UnityEngine;
using DogeRun;

public class GuiTouch : MonoBehaviour {

  void Update () {
    GUILayer guiLayer = Camera.main.GetComponent<GUILayer>();
    for (int i = 0; i < Input.touchCount; i++) {
      if (Input.GetTouch(i).phase.Equals(TouchPhase.Began)) {
        GUIElement element = guiLayer.HitTest(Input.GetTouch(i).position);
        if (element) {
          element.SendMessage("OnMouseDown");
        }
      }
    }
  }
}
