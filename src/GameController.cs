/*
 * Runs the game's state machine. A game goes from Waiting through RollingUp and Running to Dead
 * and Ended, with Paused reachable from Running. StartGame applies inventory bonuses to gravity,
 * the player and the score. FixedUpdate keeps raising platform speed at a rate that drops as the
 * run lasts longer. On death the speed is tweened to zero, then the game ends.
 */
using UnityEngine;
using System.Collections;
using DogeRunExtension;
using DogeRun;
using DogeRun.Inventory;
using PlayHaven;
using System.Linq;

public class GameController : Singleton<GameController> {

  public enum State {
    Waiting, RollingUp, Paused, Running, Dead, Ended
  }

  public State gameState;

  public float RunVelocity;
  public float WalkVelocity;
  public float PlatformSpeed;
  public float DeltaTimeStartGame;
  public float IncrementalVelocity = 0.02f;

  [HideInInspector]
  public float velocityForPoint;

  [HideInInspector]
  public float distanceFromBeginning;

  private PlayerController playerController;

  private PlatformManager platformManager;

  private HUDManager hudManager;

  private ScreenManager screenManager;

  public static Bonus bonus;

  public VMInventory vmInventory;

  /// <summary>
  /// Platforms move only while rolling up or running.
  /// </summary>
  public bool PlatformCanMove {
    get {
      return gameState == State.RollingUp || gameState == State.Running;
    }
  }

  public bool UserInputActivated {
    get {
      return gameState == State.Running;
    }
  }

  void Start(){
    playerController = Singleton<PlayerController>.Instance;
    platformManager = Singleton<PlatformManager>.Instance;
    hudManager = Singleton<HUDManager>.Instance;
    screenManager = Singleton<ScreenManager>.Instance;

    ResetLevel(false);
  }

  /// <summary>
  /// Acceleration factor by seconds of running. At 15 s it returns 2, and with IncrementalVelocity
  /// 0.02 the speed rises 0.04 per second.
  /// </summary>
  float IncrementalFunction() {
    if (DeltaTimeStartGame <= 10) {
      return 2.5f;
    } else if (DeltaTimeStartGame <= 20) {
      return 2f;
    } else if (DeltaTimeStartGame <= 30) {
      return 1.5f;
    } else {
      return 1f;
    }
  }

  void FixedUpdate(){
    if (gameState == State.Running) {
      // The run clock advances only in Running, so during RollingUp the factor stays at 2.5.
      DeltaTimeStartGame += Time.fixedDeltaTime;
    }
    PlatformSpeed += IncrementalFunction() * IncrementalVelocity * Time.fixedDeltaTime;
   velocityForPoint = PlatformSpeed;
  }

  public void StartGame() {
    Debug.Log("StartGame");

    Debug.Log("ShowHelper");

    bonus = vmInventory.GetAllBonus();

    // Works out to G times (1 minus the bonus); -60 with a 0.25 bonus gives -45.
    Physics2D.gravity = new Vector2(0f, ConstantValue.Gravity - ConstantValue.Gravity * bonus.Gravity);
    playerController.DoubleJump = bonus.DoubleJump;
    playerController.Immunity = bonus.Immunity;
    ScoreManager.MultiplierAddon = bonus.Multiplier;

    screenManager.StartGame();

    screenManager.ShowHelper();

    // Only a fresh or ended game resets score, speed and clock and starts rolling up. Other states
    // just reapply bonuses and screens.
    if (gameState == State.Ended || gameState == State.Waiting) {
      Singleton<GameServices>.Instance.GamePlayed();

      ScoreManager.Reset();
      gameState = State.RollingUp;
      playerController.RollingUp();
      PlatformSpeed = 0;
      DeltaTimeStartGame = 0;
    }


  }

  /// <summary>
  /// Returns to Waiting with the player reset and platforms rebuilt. If asked, it starts a game one
  /// second later.
  /// </summary>
  public void ResetLevel(bool startImmediately) {

    hudManager.HideDeathMenu();
    gameState = State.Waiting;
    playerController.ResetPlayer();
    platformManager.DestroyAll();
    platformManager.BuildStartup();

    if (startImmediately) {
      StartCoroutine("WaitOneSecond");
    }
  }

  IEnumerator WaitOneSecond() {
    yield return new WaitForSeconds(1f);
    StartGame();
  }

  /// <summary>
  /// Called by name from the death tween on every step.
  /// </summary>
  void velocityUpdate(float v){
    PlatformSpeed = v;
  }

  public void StartWalking() {
    PlatformSpeed = WalkVelocity;
  }

  public void StartRunning() {
    if (gameState != State.Running) {
      screenManager.HideHelper();
      Debug.Log("Running");
      PlatformSpeed = RunVelocity;
      gameState = State.Running;
    }
  }

  /// <summary>
  /// Stops all running tweens, then eases speed from its current value to 0 over one second. The
  /// tween then calls GameEnded by name.
  /// </summary>
  public void PlayerDead() {
    if (gameState != State.Dead) {
      iTween.Stop();
      gameState = State.Dead;
      velocityForPoint = 0;
      Hashtable ht = new Hashtable();
      ht.Add("onupdate", "velocityUpdate");
      ht.Add("oncomplete", "GameEnded");
      ht.Add("easetype", iTween.EaseType.easeOutCubic);
      ht.Add("time", 1);
      ht.Add("from", PlatformSpeed);
      ht.Add("to", 0);
      iTween.ValueTo(gameObject, ht);
    }
  }

  void GameEnded() {
    if (gameState != State.Ended) {
      gameState = State.Ended;
      screenManager.EndGame();
    }
  }

  bool dogeIntensifierActivated = false;

  static string messageDogeIntensifier = "WOW, Much intense d-_-b";

  /// <summary>
  /// The flag makes each activation add the multiplier once and each deactivation remove it once.
  /// </summary>
  public void DogeIntensifier(bool activate) {
    if (activate) {
      if (!dogeIntensifierActivated) {
        CameraFollow.IsShaking = true;
        ScoreManager.AddMultiplier(0.5f);
        hudManager.ShowText(messageDogeIntensifier);
        Singleton<GameServices>.Instance.AddIntensifierScore();
        dogeIntensifierActivated = true;
      }
    } else if (dogeIntensifierActivated) {
      CameraFollow.IsShaking = false;
      ScoreManager.RemoveMultiplier(0.5f);
      dogeIntensifierActivated = false;
    }
  }

  /// <summary>
  /// Only acts while Running or Paused. A timeScale of 0 also halts FixedUpdate and scaled waits.
  /// </summary>
  public void TogglePause(bool isActivated) {
    if (gameState == GameController.State.Running || gameState == GameController.State.Paused) {
      if (isActivated) {
        gameState = GameController.State.Paused;
      } else {
        gameState = GameController.State.Running;
      }

      Time.timeScale = isActivated ? 0 : 1;

    }
  }

}
