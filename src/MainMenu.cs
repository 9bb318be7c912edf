/*
 * Drives one sprite button. Mouse events switch it among the normal, pressed and activated
 * sprites, and a completed click runs the action chosen by menuType. Sfx and Music buttons start
 * activated when that setting is off, so the activated sprite marks the muted state.
 */
using UnityEngine;



public class MainMenu : MonoBehaviour {

    public enum ButtonPosition {
        DontMove,
        TopLeft,
        TopRight
    };

    public enum MenuType {
        Play,
        Top,
        Music,
        Sfx,
        Pause,
        Restart,
        Back,
        Achivement,
        Inventory
        
    };

    public ButtonPosition buttonPosition;
    public MenuType menuType;
    bool isActivated;
    bool isPressed;
    public Sprite normal,pressed,activated;
    GameController.State prec;

    /// <summary>
    /// Static, so one assignment disables or enables input on every MainMenu button at once.
    /// </summary>
    public static bool DisabledInput = false;

    void Start()
    {
        // TopLeft and DontMove both leave the position unchanged.
        if (buttonPosition != ButtonPosition.DontMove)
        {
            if (buttonPosition == ButtonPosition.TopRight)
            {
                var topRight = Singleton<ScreenManager>.Instance.topRight;
                var size = this.renderer.bounds.size;
                // Insets the button by half its size plus 0.5 and 1 units from the corner: corner
                // (10, 5) and size (2, 1) give (8.5, 3.5). The two-argument Vector3 puts z at 0.
                this.transform.position = new Vector3(topRight.x - size.x/2 - 0.5f,topRight.y - size.y/2 - 1);
            }
        }

        if (menuType == MenuType.Sfx)
        {
            if (!Singleton<SharedSettings>.Instance.sfx)
            {
                isActivated = true;
            }
        }
        else if (menuType == MenuType.Music)
        {
            if (!Singleton<SharedSettings>.Instance.music)
            {
                isActivated = true;
            }
        }
        
        // Applies the starting sprite; without this call the renderer keeps whatever sprite it
        // already had.
        Toggle();
    }

	void Clicked () {
        
        switch (menuType)
        {
            case MenuType.Play:
                
                Debug.Log("Play");
                Singleton<GameController>.Instance.StartGame();
                Toggle();
                break;
            case MenuType.Restart:
                
                Debug.Log("Restart");
                Singleton<GameController>.Instance.ResetLevel(true);
                Toggle();
                break;
            case MenuType.Sfx:
                Singleton<SharedSettings>.Instance.ToggleSfx();
                Toggle();
                break;
            case MenuType.Music:
                Singleton<SharedSettings>.Instance.ToggleMusic();
                Toggle();
                break;
            case MenuType.Pause:
                
                Debug.Log("Pause");
                Toggle();
                TogglePause();
                break;
            case MenuType.Back:
                Toggle();
                Singleton<ScreenManager>.Instance.GoMainMenu();
                break;
            case MenuType.Top:
                Singleton<GameServices>.Instance.SignIn();
                break;
            case MenuType.Achivement:
                Singleton<GameServices>.Instance.ShowAchivement();
                break;
            case MenuType.Inventory:
                Singleton<ScreenManager>.Instance.GoInventory();
                break;

        }
        
	}
    #region event

    void Down()
    {
    }

    #endregion

    #region status_managment
    /// <summary>
    /// Pressed wins over activated, which wins over normal, so callers set the flags first and then
    /// call this.
    /// </summary>
    void Toggle()
    {
       
        if (isPressed)
        {
            this.GetComponent<SpriteRenderer>().sprite = pressed;
        }
        else
        {
            if (isActivated)
            {
                this.GetComponent<SpriteRenderer>().sprite = activated;
            }
            else
            {
                this.GetComponent<SpriteRenderer>().sprite = normal;
            }
        }
        
    }

    void TogglePause()
    {
        // Passes true while time runs (timeScale not 0) and false while it is stopped.
        Singleton<ScreenManager>.Instance.TogglePause(Time.timeScale != 0);
   
    }
    #endregion

    #region event_mouse
    void OnMouseDown()
    {
        if (!DisabledInput)
        {
            isPressed = true;
            Toggle();

            Down();
        }
    }
    
    /// <summary>
    /// Flips isActivated on every completed click, whatever the menu type, before Clicked runs; for
    /// Sfx and Music this follows the setting the click toggles.
    /// </summary>
    void OnMouseUpAsButton()
    {
        if (!DisabledInput)
        {
            isActivated = !isActivated;
            isPressed = false;
            Toggle();
            Clicked();
        }
    }
    
    
    /// <summary>
    /// Clears the pressed look even when the release lands off the button.
    /// </summary>
    void OnMouseUp()
    {
        if (!DisabledInput)
        {
            isPressed = false;
            Toggle();
        }

    }
    #endregion
    
}
