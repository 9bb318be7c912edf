/*
 * Picks an AdMob banner size from the physical screen width, then on each ShowAdvertising call
 * either requests a full-screen PlayHaven placement or loads and shows the banner. While a
 * full-screen request is pending, menu input is disabled and OnGUI covers the screen with an
 * overlay. Dismissal, either PlayHaven error, a timeout or HideAdvertising all go through
 * ExitFullScreenAD, which cancels the request and clears that shared state.
 */
using UnityEngine;
using PlayHaven;
using System.Collections;
using DogeRunExtension;

public class AdvertisingController : Singleton<AdvertisingController> {

  public bool WaitingFullScreenAD = false;

  private int RequestID = 0;

  private bool IsArriving = false;

  public Texture2D overlayTexture;

	private PlayHavenManager manager;

  private AdMobPlugin admob;

  private float widthInches;


	void Awake () {
    admob = GetComponent<AdMobPlugin>();

    AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

    AndroidJavaObject displayMetrics = new AndroidJavaObject("android.util.DisplayMetrics");

    AndroidJavaObject activityContext = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

    AndroidJavaObject WM = activityContext.Call<AndroidJavaObject>("getWindowManager");

    AndroidJavaObject Display = WM.Call<AndroidJavaObject>("getDefaultDisplay");

    Display.Call("getMetrics", displayMetrics);

    float width = displayMetrics.Get<int>("widthPixels");

    float xdpi = displayMetrics.Get<float>("xdpi");

    // Physical width in inches is pixels over horizontal dpi; 1080 px at 216 xdpi gives exactly 5,
    // which is not above 5, so that screen gets the standard banner.
    widthInches = width / xdpi;

    if (widthInches > 5f) {
      admob.size = AdSize.IAB_BANNER;
    } else {
      admob.size = AdSize.BANNER;
    }

    manager = PlayHavenManager.Instance;

    manager.OnDismissContent += (int requestId, PlayHaven.DismissType dismissType) => {
      ExitFullScreenAD();
    };

    manager.OnErrorContentRequest += (int requestId, PlayHaven.Error error) => {
      ExitFullScreenAD();
    };

    manager.OnErrorOpenRequest += (int requestId, PlayHaven.Error error) => {
      ExitFullScreenAD();
    };

    // Marks that content is about to appear, so the timeout waits longer instead of cancelling it.
    manager.OnWillDisplayContent += (int requestId) => {
      IsArriving = true;
    };

	}


  /// <summary>
  /// A RequestID of 0 means no full-screen request is pending, which HideAdvertising checks before
  /// calling this.
  /// </summary>
  void ExitFullScreenAD() {
    manager.CancelRequest(RequestID);
    WaitingFullScreenAD = false;
    IsArriving = false;
    MainMenu.DisabledInput = false;
    RequestID = 0;
  }

  /// <summary>
  /// Counts down the calls left before another full-screen ad. After a full-screen request it is 4,
  /// and every other call takes one off, banner-only calls included, so four calls go 4, 3, 2, 1, 0
  /// and the fifth may go full-screen again.
  /// </summary>
  private int AdShowed = 0;


  public void ShowAdvertising(bool wantFullscreen) {
    bool internet = (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork) || (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork);
    // Full-screen needs a LAN or carrier connection, a request for full-screen and an expired
    // countdown; anything else falls through to the banner.
    if (internet && wantFullscreen && AdShowed <= 0) {
      RequestID = PlayHavenManager.Instance.ContentRequest("main_menu", true);
      WaitingFullScreenAD = true;
      MainMenu.DisabledInput = true;
      AdShowed = 4;
      StartCoroutine(TimeoutAdvertising());
    } else {
      AdShowed--;
      if (admob != null) {
        admob.Load();
        admob.Show();
      }
    }
  }

  /// <summary>
  /// Gives the request 5 seconds. If display has begun by then, it allows 10 more before forcing
  /// the exit.
  /// </summary>
  IEnumerator TimeoutAdvertising() {
    yield return new WaitForSeconds(5f);
    Debug.Log("Timeout advertising!");
    if (IsArriving) {
      yield return new WaitForSeconds(10f);
    }
    ExitFullScreenAD();
  }

  public void HideAdvertising() {
    if (admob != null) {
      admob.Hide();
    }
    if (RequestID != 0) {
      ExitFullScreenAD();
    }
  }

  void OnGUI() {
    GUI.depth = 1;
    // Drawn only while waiting, stretched to cover the whole screen.
    if (WaitingFullScreenAD) {
      GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlayTexture, ScaleMode.StretchToFill);
    }
  }

}
