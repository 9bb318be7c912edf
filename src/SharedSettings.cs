/*
 * Keeps the sfx and music flags in PlayerPrefs, where both default to on. The music flag mutes the
 * main camera's audio or fades it in.
 */
using UnityEngine;
using DogeRunExtension;

public class SharedSettings : Singleton<SharedSettings> {

  void Awake() {
    sfx = PlayerPrefs.GetInt("sfx", 1) == 1;
    music = PlayerPrefs.GetInt("music", 1) == 1;

    // Volume starts at 0 so the music fades in rather than starting loud.
    Camera.main.gameObject.audio.volume = 0;
    Camera.main.gameObject.audio.mute = !music;

    if (music) {
      // Fades to volume 0.6 at pitch 1 over 4 seconds.
      iTween.AudioTo(Camera.main.gameObject, 0.6f, 1, 4);
    }
  }

  public bool sfx = true;
  public bool music = true;

  /// <summary>
  /// Only flips and stores the flag; nothing here plays or mutes sounds.
  /// </summary>
  public void ToggleSfx(){
    sfx = !sfx;
    PlayerPrefs.SetInt("sfx", sfx ? 1 : 0);
  }

  public void ToggleMusic(){
    music = !music;

    Debug.Log(music.ToString());

    PlayerPrefs.SetInt("music", music ? 1 : 0);
    Camera.main.gameObject.audio.mute = !music;
    // Resetting the volume makes turning music back on fade in from silence again.
    Camera.main.gameObject.audio.volume = 0;

    if (music) {
      iTween.AudioTo(Camera.main.gameObject, 0.6f, 1, 4);
    }
  }

}
