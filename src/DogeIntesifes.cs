/*
 * A one-shot trigger zone. When the player enters, it shakes the camera, adds 0.5 to the
 * multiplier, shows a message and records an intensifier score. The player's first exit undoes the
 * shake and multiplier and disables the zone for good.
 */
using UnityEngine;
using DogeRunExtension;

public class DogeIntesifes : MonoBehaviour {

	static string message = "WOW, Much intense (´▽｀)";

  bool triggered;

  /// <summary>
  /// Set on the first player exit. Every later entry and exit is ignored.
  /// </summary>
  bool stopped = false;

  void OnTriggerEnter2D(Collider2D coll) {
    if (coll.tag == "Player" && !triggered && !stopped) {

      CameraFollow.IsShaking = true;
      ScoreManager.AddMultiplier(0.5f);
      Singleton<HUDManager>.Instance.ShowText(message);
      triggered = true;
      Singleton<GameServices>.Instance.AddIntensifierScore();
    }
  }

  void OnTriggerExit2D(Collider2D coll) {
    Debug.Log(coll.tag);
    if (coll.tag == "Player" && !stopped) {
      CameraFollow.IsShaking = false;
      // The multiplier is removed only if this zone added it, which keeps it balanced.
      if (triggered) {
        ScoreManager.RemoveMultiplier(0.5f);
      }
      triggered = false;
      stopped = true;
    }
  }
}
