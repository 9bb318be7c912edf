/*
 * Draws the immediate-mode HUD: during play, the score, a hue-cycling "% Cooler" line and floating
 * messages; otherwise a death screen, a corner high-score label and a pause overlay. The public
 * methods only set flags that OnGUI reads on each GUI pass. FixedUpdate prunes expired messages
 * and steps one hue on a timer, while Update steps another hue every frame.
 */
using UnityEngine;
using System.Collections.Generic;

using DogeRun;

public class HUDManager : Singleton<HUDManager> {
    
    /// <summary>
    /// Hue shared by the "% Cooler" and high-score labels, stepped in FixedUpdate.
    /// </summary>
    private HSBColor hsbColor;

    private float elapsedTime = 0;

    private HSBColor hsbColorSpeed;

    /// <summary>
    /// Its hue is re-randomized for each new message, so messages get differing colours.
    /// </summary>
    private HSBColor hsbMemeMessages;

    private bool showHiScore = true;

    private bool inGameHUD = false;
    public GUIStyle customStyle;

    private bool showDeathMenu = false;
    public Texture2D DeathMenuBackground;
    private bool isNewHighScore = false;

    private bool isPaused = false;

    private List<MemeMessage> messages;

    void Start () {
        messages = new List<MemeMessage>();
        hsbColor = new HSBColor(Color.red);
        hsbColorSpeed = new HSBColor(Color.red);
        hsbMemeMessages = new HSBColor(Color.red);
        customStyle.fontSize = DisplayMetricsUtil.DpToPixel(20f);
    }


    void OnGUI() {
        // Unity draws lower GUI.depth values on top, so this HUD sits beneath any GUI script with
        // a smaller depth.
        GUI.depth = 2;
        if (inGameHUD) {
            GUI.color = customStyle.normal.textColor;
            GUILayout.Label("Score: " + ScoreManager.GetScore(), customStyle);

            GUI.color = hsbColor.ToColor();
            GUILayout.Label(ScoreManager.GetCooler().ToString()+"% Cooler", customStyle);
            for (int i = 0; i < messages.Count; i++) {
                messages[i].Draw();
            }
        }
        if (showDeathMenu) {
            GUI.color = customStyle.normal.textColor;

            string headerMessage = "Such impressive";
            string message = ScoreManager.GetScore() + " Points";
            string statMessage = "New high score!";

            Vector2 size = customStyle.CalcSize(new GUIContent(statMessage));

            GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), DeathMenuBackground, ScaleMode.StretchToFill);
            // The group is as wide as the "New high score!" text and three lines tall, and it
            // starts four line heights above the centre. On an 800 by 480 screen with 150 by 30
            // text, it sits at x 325, y 120 and measures 150 by 90.
            GUI.BeginGroup(new Rect(Screen.width*0.5f - size.x * 0.5f, Screen.height * 0.5f - size.y*4, size.x, size.y * 3));
            GUILayout.Label(headerMessage, customStyle);

            // customStyle is shared by every label, so the centred alignment is reset before the
            // next label uses it.
            customStyle.alignment = TextAnchor.MiddleCenter;
            GUILayout.Label(message, customStyle);
            customStyle.alignment = TextAnchor.UpperLeft;

            if (isNewHighScore) {
                GUI.color = hsbColorSpeed.ToColor();
                GUILayout.Label(statMessage, customStyle);
            }

            GUI.EndGroup();

        }
        if (showHiScore) {
            GUI.color = hsbColor.ToColor();
            string msg = "Such HiScore " + ScoreManager.GetHiScore();
            // Measuring the text right-aligns the label with a 2 pixel margin from the screen
            // edge.
            float width = customStyle.CalcSize(new GUIContent(msg)).x;
            GUI.Label(new Rect(Screen.width - width - 2, 0, 100, 50), msg, customStyle);
        }

        if (isPaused) {
            GUI.color = customStyle.normal.textColor;

            GUI.DrawTexture(new Rect(0, Screen.height*0.25f, Screen.width, Screen.height), DeathMenuBackground, ScaleMode.StretchToFill);
            string headerMessage = "Paused";

            Vector2 size = customStyle.CalcSize(new GUIContent(headerMessage));

            GUI.Label(new Rect(Screen.width * 0.5f - size.x * 0.5f, Screen.height * 0.5f + size.y*0.5f, size.x, size.y * 3), headerMessage, customStyle);
        }
    }

    public void TogglePaused(bool newState) {
        isPaused = newState;
    }

    public void ToggleHUD(bool newState) {
        Debug.Log("Toggle HUD");
        inGameHUD = newState;
        // Showing the in-game HUD hides the corner high-score label, and hiding the HUD shows it
        // again.
        ToggleHiScore(!newState);
    }

    public void ToggleHiScore(bool newState) {
        showHiScore = newState;
    }

    public void ShowDeathMenu(bool newHigh) {
        showDeathMenu = true;
        isNewHighScore = newHigh;
    }

    public void HideDeathMenu() {
        showDeathMenu = false;
        ScreenManager.Instance.DeathMenu.SetActive(false);
    }

    public void ShowText (string text) {
        hsbMemeMessages.h = Random.value;
        messages.Add(new MemeMessage(text, hsbMemeMessages.ToColor(), customStyle));
    }

    void FixedUpdate () {
        if (inGameHUD) {
            // Expired messages are collected first and removed afterwards, because removing from
            // the list while foreach enumerates it would throw.
            List<MemeMessage> temp = new List<MemeMessage>();
            foreach (MemeMessage message in messages) {
                if (message.NeedToRemove()) {
                    temp.Add(message);
                }
            }

            foreach (MemeMessage message in temp) {
                messages.Remove(message);
            }
        }

        elapsedTime += Time.fixedDeltaTime;
        // A step of 0.01 every 0.3 seconds, wrapping to 0 at 1, gives one full colour cycle about
        // every 30 seconds.
        if (elapsedTime >= 0.3f) {
            hsbColor.h += 0.01f;
            hsbColor.h = hsbColor.h >= 1 ? 0 : hsbColor.h;
            elapsedTime = 0;
        }
    }

    void Update() {
        // The step is per frame, not per second: at 60 frames per second the hue wraps roughly
        // every 2.4 seconds.
        hsbColorSpeed.h += 0.007f;
        hsbColorSpeed.h = hsbColorSpeed.h >= 1 ? 0 : hsbColorSpeed.h;
    }
}
