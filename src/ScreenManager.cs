/*
 * Switches the game between main menu, play, pause, death screen and shop by toggling the assigned
 * UI objects and calling the HUD, shop, game controller and advertising singletons. Awake caches
 * the camera's world-space corners and center and, on the first launch, sends an install record to
 * Parse; Start then opens the main menu. In Update the Escape key steps back through the states:
 * from End or Pause to the main menu, from a running game into pause, and from any other state it
 * uploads session stats and quits. gamePlayed and startApp exist only to feed those stats.
 */
using UnityEngine;
using Parse;
using System;

public class ScreenManager : Singleton<ScreenManager> {

	[HideInInspector]
	public Vector2 topRight;
	[HideInInspector]
	public Vector2 bottomLeft;
	[HideInInspector]
	public Vector2 center;

	[HideInInspector]
	public bool isFirstLaunch;

    public enum ScreenState
    {
        Main = 0,
        Pause = 1,
        Game = 2,
        End = 3,
        Inventory = 4
    }

	public GameObject MainMenu;
	public GameObject HUD;
	public GameObject Pause;
	public GameObject DeathMenu;
	public GameObject Inventory;
	public GameObject Title;
	public GameObject Helper;
	public GameObject BackOnPaused;

	public ScreenState state;

	DateTime startApp;
	int gamePlayed;

	private void Awake()
	{
		
		Camera cam = Camera.main;
		// Viewport (1,1) is the top-right corner and (0,0) the bottom-left; the z value is dropped
		// when the result is stored in a Vector2.
		topRight = cam.ViewportToWorldPoint( new Vector3( 1f, 1f, cam.nearClipPlane ) );
		bottomLeft = cam.ViewportToWorldPoint( new Vector3( 0f, 0f, cam.nearClipPlane ) );
		center = cam.ViewportToWorldPoint (new Vector3 (0.5f, 0.5f, cam.nearClipPlane));

		// A missing key reads as 1, so a fresh install counts as first launch; the flag is set to
		// 0 before the upload, so later runs skip it.
		int first = PlayerPrefs.GetInt ("FirstLaunch", 1);
		if (first == 1) {
			isFirstLaunch = true;
			PlayerPrefs.SetInt("FirstLaunch", 0);
			FirstLaunch();
		} 

		state = ScreenState.Main;
		startApp = DateTime.Now;
	}

	void Start () {
		GoMainMenu ();
	}

	void FirstLaunch(){
		ParseObject data = new ParseObject("Install");
		data.Add("deviceModel",SystemInfo.deviceModel);
		data.Add("deviceName",SystemInfo.deviceName);
		data.Add("OS", SystemInfo.operatingSystem);
		data.Add("locale", Application.systemLanguage.ToString());
		
		// The save is started but not awaited, so Awake continues without waiting for the network.
		data.SaveAsync();
	}

	public void StartGame() {
		Singleton<HUDManager>.Instance.HideDeathMenu ();
		Singleton<ShopUIManager>.Instance.Hide ();
		Debug.Log ("Screen manager stargame");
		MainMenu.SetActive (false);
		Title.SetActive (false);
		HUD.SetActive (true);
		Singleton<HUDManager>.Instance.ToggleHUD (true);
		BackOnPaused.SetActive (false);
		DeathMenu.SetActive (false);
		state = ScreenState.Game;
        Singleton<AdvertisingController>.Instance.HideAdvertising();
	}
	
	public void EndGame() {
		// Counts finished games for the Stats record sent on quit.
		gamePlayed ++;
		Debug.Log ("Screen manager endgame");
		DeathMenu.SetActive (true);
		Singleton<HUDManager>.Instance.ToggleHUD (false);
		Singleton<HUDManager>.Instance.ShowDeathMenu (ScoreManager.IsNewHighScore (true));
		MainMenu.SetActive (false);
		Title.SetActive (false);
		HUD.SetActive (false);
		Pause.SetActive (false);
		BackOnPaused.SetActive (false);
		state = ScreenState.End;
        Singleton<AdvertisingController>.Instance.ShowAdvertising(true);
	}

	public void GoInventory() {
		MainMenu.SetActive (false);
		Singleton<ShopUIManager>.Instance.Show ();
	}

	public void GoMainMenu() {
		// TogglePause(false) sets state to Game and unpauses the controller; state is overwritten
		// with Main at the end of this method.
		TogglePause (false);
		Singleton<GameController>.Instance.ResetLevel (false);
		MainMenu.SetActive (true);
		Title.SetActive (true);
		HUD.SetActive (false);
		Singleton<HUDManager>.Instance.ToggleHUD (false);
		Pause.SetActive (false);
		DeathMenu.SetActive (false);
		BackOnPaused.SetActive (false);
		Singleton<HUDManager>.Instance.HideDeathMenu ();
		Singleton<ShopUIManager>.Instance.Hide ();
		state = ScreenState.Main;
        Singleton<AdvertisingController>.Instance.ShowAdvertising(false);
	}

	/// <summary>
	/// The false branch always sets Game, even when reached from GoMainMenu.
	/// </summary>
	public void TogglePause(bool activate) {
		if (activate) {
			state = ScreenState.Pause;			
			BackOnPaused.SetActive (true);
		} else {
			state = ScreenState.Game;			
			BackOnPaused.SetActive (false);
		}
		Singleton<HUDManager>.Instance.TogglePaused (activate);
		Singleton<GameController>.Instance.TogglePause (activate);
	}

	public void ShowHelper() {
		Helper.SetActive (true);

	}

	public void HideHelper() {
		Helper.SetActive (false);
		// Closing the helper returns to the pause panel.
		Pause.SetActive (true);
	}

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
	    {
			if(state == ScreenState.End || state == ScreenState.Pause) {
				GoMainMenu();
			}
			else if(state == ScreenState.Game) {
				// Escape is ignored during a game unless the controller is running.
				if (Singleton<GameController>.Instance.gameState == GameController.State.Running) {
					TogglePause(true);
				}
			}
			else {
				ParseObject data = new ParseObject("Stats");
				// TimeSpan text, e.g. 5 min 12 s gives "00:05:12" followed by a fraction of
				// seconds.
				data.Add("TimeInApp",DateTime.Now.Subtract(startApp).ToString());
				data.Add("GamePlayied",gamePlayed);
				data.Add("HiScore",ScoreManager.GetHiScore());

				data.SaveAsync();
				// Flushes preferences to disk before quitting.
				PlayerPrefs.Save ();
		       	Application.Quit();
			}
		}
	}
}
