/*
 * Connects the game to Google Play Games for sign-in, the leaderboard, achievements and a cloud
 * copy of the high score. The high score is kept in state slot 0 as the four bytes of an int. This
 * object listens for loads, saves and conflicts, and passes loaded values to ScoreManager. Sign-in
 * runs asynchronously, and while it waits, IsSigningIn makes OnGUI cover the screen.
 */
using System;
using System.Text;

using UnityEngine;

using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GameServices : Singleton<GameServices>, OnStateLoadedListener {

    /// <summary>
    /// Set just before an authentication request and cleared in its callback; OnGUI reads it.
    /// </summary>
    private bool IsSigningIn = false;

    public Texture2D overlayTexture;
    public GUIStyle customStyle;

	void Start () {
        PlayGamesPlatform.DebugLogEnabled = true;
        // Activation makes Play Games the Social.Active platform, which the casts to
        // PlayGamesPlatform below depend on.
        PlayGamesPlatform.Activate();
        // A player who is already signed in gets the cloud high score at startup without the
        // overlay.
        if (PlayGamesPlatform.Instance.IsAuthenticated()) {
            PlayGamesPlatform.Instance.LoadState(0, this);
        }
	}

    public void SignIn() {
        if(!PlayGamesPlatform.Instance.IsAuthenticated()) {
            IsSigningIn = true;
            Social.localUser.Authenticate((bool loggedIn) => {
                print("Logged in");
                IsSigningIn = false;
                if(!loggedIn) {
                    return;
                }

                // On success the local high score is reported before the cloud state is loaded.
                CheckAchivement(ScoreManager.GetHiScore());
                ReportNewScore(ScoreManager.GetHiScore());
                PlayGamesPlatform.Instance.LoadState(0, this);
                ShowLeaderBoard();
            });
        }
        else {
            PlayGamesPlatform.Instance.LoadState(0, this);
            ShowLeaderBoard();
        }
    }

    public void ShowAchivement() {
        if(!PlayGamesPlatform.Instance.IsAuthenticated()) {
            IsSigningIn = true;
            Social.localUser.Authenticate((bool loggedIn) => {
                print("Logged in");
                IsSigningIn = false;
                if(!loggedIn) {
                    return;
                }
                PlayGamesPlatform.Instance.LoadState(0, this);
                (Social.Active as PlayGamesPlatform).ShowAchievementsUI();
            });
        }
        else {
            PlayGamesPlatform.Instance.LoadState(0, this);
            (Social.Active as PlayGamesPlatform).ShowAchievementsUI();
        }
    }

    public void SignOut () {
        (Social.Active as PlayGamesPlatform).SignOut();
    }

    public void ShowLeaderBoard () {
        (Social.Active as PlayGamesPlatform).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }

    public void ReportNewScore (int newScore) {
        // BitConverter uses the machine's byte order, and OnStateLoaded and OnStateConflict read
        // the bytes back the same way.
        PlayGamesPlatform.Instance.UpdateState(0, System.BitConverter.GetBytes(newScore), this);
        Social.ReportScore(newScore, "YOUR_LEADERBOARD_ID", (bool s) => {});
    }

    public void OnStateLoaded (bool loadedState, int slot, byte[] data) {
        print("State loaded " + data.Length + " " + loadedState);
        // Failed loads, other slots and empty data leave ScoreManager untouched; only the first
        // four bytes are read.
        if(slot == 0 && loadedState && data.Length > 0) {
            ScoreManager.OnStateLoaded(System.BitConverter.ToInt32(data, 0));
        }
    }

    /// <summary>
    /// Picks the saved copy that survives when two versions of a slot disagree. For slot 0, when
    /// both values have at least four bytes, the larger int wins and a tie keeps s2: s1 holding
    /// 1200 against s2 holding 900 returns s1.
    /// </summary>
    public byte[] OnStateConflict (int slot, byte[] s1, byte[] s2) {
        if(slot != 0) {
            return s1;
        }

        if(s1 != null && s2 != null && s1.Length >= 4 && s2.Length >= 4) {
            return System.BitConverter.ToInt32(s1, 0) > System.BitConverter.ToInt32(s2, 0) ? s1 : s2;
        }

        // Shorter data falls back to comparing only the first byte, keeping s2 unless s1's byte is
        // strictly larger.
        if(s1[0] > s2[0]) {
            return s1;
        }

        return s2;
    }

    public void OnStateSaved (bool success, int slot) {
        print("State saved " + success + " " + ScoreManager.GetHiScore());
    }

    /// <summary>
    /// Each threshold is checked on its own, so a score of 2500 reports the 500, 1000 and 2000
    /// achievements at 100 percent. Calling again reports them again.
    /// </summary>
    public void CheckAchivement(float score) {
        if (!PlayGamesPlatform.Instance.IsAuthenticated()) {
            return;
        }

        if (score>=500) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_500" , 100f, (bool s) => { });
        }
        if (score >= 1000) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_1000", 100f, (bool s) => { });
        }
        if (score >= 2000) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_2000", 100f, (bool s) => { });
        }
        if (score >= 3000) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_3000", 100f, (bool s) => { });
        }
        if (score >= 4000) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_4000", 100f, (bool s) => { });
        }
        if (score >= 5000) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_5000", 100f, (bool s) => { });
        }
        if (score >= 6000) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_6000", 100f, (bool s) => { });
        }
        if (score >= 7000) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_7000", 100f, (bool s) => { });
        }
        if (score >= 8000) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_8000", 100f, (bool s) => { });
        }
        if (score >= 10000) {
            Social.ReportProgress("YOUR_ACHIEVEMENT_ID_SCORE_10000", 100f, (bool s) => { });
        }
     }

    /// <summary>
    /// Adds one step to an incremental achievement; calls made while signed out are dropped.
    /// </summary>
    public void AddIntensifierScore() {
        if (!PlayGamesPlatform.Instance.IsAuthenticated()) {
            return;
        }
        (Social.Active as PlayGamesPlatform).IncrementAchievement("YOUR_ACHIEVEMENT_ID_INTENSIFIER", 1, (bool b) => { });
    }

    /// <summary>
    /// Each call adds one step to two separate incremental achievements.
    /// </summary>
    public void GamePlayed() {
        if (!PlayGamesPlatform.Instance.IsAuthenticated()) {
            return;
        }
        (Social.Active as PlayGamesPlatform).IncrementAchievement("YOUR_ACHIEVEMENT_ID_GAMES_PLAYED_1", 1, (bool b) => { });
        (Social.Active as PlayGamesPlatform).IncrementAchievement("YOUR_ACHIEVEMENT_ID_GAMES_PLAYED_2", 1, (bool b) => { });
    }

    void OnGUI() {
        // Shown while a sign-in started by SignIn or ShowAchivement waits for its callback.
        if(IsSigningIn) {
            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), overlayTexture, ScaleMode.StretchToFill);
            // The label's top-left corner sits at the screen centre, in a 100 by 100 box.
            GUI.Label(new Rect(Screen.width * 0.5f, Screen.height * 0.5f, 100, 100), "Signing in and loading your progress...", customStyle);
        }
    }
}
