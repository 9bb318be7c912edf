/*
 * Plays the game through a Session and checks what it prints, with one test for each job. A test
 * builds a Session and drives it with newline-separated typed commands such as tap, wait, touch,
 * release, key and show. It then checks the text those commands return, the session's Log,
 * Screen() or scene objects looked up by name. The game's state is read through Session.Game,
 * Session.Player and the managers' static members. Close followed by Start begins the game again
 * in the same session, which is how the tests check what PlayerPrefs keep across starts.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One test for each job in JOBS.md, through the example's scene and typed commands.</summary>
public class JobTests
{
	/// <summary>
	/// Reads the world x of the object found by that name; the tests use it to compare positions
	/// before and after a wait.
	/// </summary>
	static float X(string name) { return GameObject.Find(name).transform.position.x; }

	[Fact]
	public void StartShowsTheMenuAndSendsTheInstallRecordOnlyOnce()
	{
		var s = new Session();
		Assert.Contains("[backend] Install", s.Log);
		Assert.Contains("[ads] banner BANNER shown", s.Log);
		string screen = s.Do("wait 2\nshow");
		Assert.Contains("gui label Such HiScore 0", screen);
		Assert.Contains("text <color", screen);
		Assert.Contains("Play=play", screen);
		// After two seconds on the menu, the main camera's music volume must lie between 0.2 and
		// 0.4.
		Assert.InRange(Camera.main.audio.volume, 0.2f, 0.4f);
		s.Close();
		s.Start();
		// The second start must not log the install record again, so it is sent only once per
		// player.
		Assert.DoesNotContain("Install", s.Log);
	}

	[Fact]
	public void RunRollsUpWalksRunsAndScrollsNewPlatformsIn()
	{
		var s = new Session();
		s.Do("tap Play\nwait 0.5");
		Assert.Equal(GameController.State.RollingUp, Session.Game.gameState);
		Assert.Contains("text Touch bottom left", s.Screen());
		s.Do("wait 1");
		// Precision 1 rounds both values to one decimal, so any speed from 3.95 up to but not
		// including 4.05 passes after a second of rolling up.
		Assert.Equal(4, Session.Game.PlatformSpeed, 1);
		s.WaitUntil(() => Session.Game.gameState == GameController.State.Running);
		// The condition needs a positive score and a cloned short or long platform on screen, so
		// the run has moved past the start platforms.
		s.RunJumping(() => ScoreManager.GetScore() > 0 && (GameObject.Find("platformShort(Clone)") != null || GameObject.Find("platformLong(Clone)") != null));
		string screen = s.Screen();
		Assert.DoesNotContain("text Touch", screen);
		Assert.Matches("gui label Score: [1-9]", screen);
		Assert.Contains("gui label 0% Cooler", screen);
		Assert.True(Session.Game.PlatformSpeed > 12);
	}

	[Fact]
	public void JumpRisesAndLiftingTheFingerCutsItShort()
	{
		var s = new Session();
		s.Play();
		float ground = Session.Player.transform.position.y;
		s.Do("touch 0.2 0.2\nwait 0.1");
		Assert.True(Session.Player.transform.position.y > ground + 1);
		Assert.True(Session.Player.rigidbody2D.velocity.y > 8);
		s.Do("release 0.2 0.2\nwait 0.02");
		// Lifting the finger must bring the upward speed from above 8 down into 0..8 within 0.02
		// s.
		Assert.InRange(Session.Player.rigidbody2D.velocity.y, 0, 8);
	}

	[Fact]
	public void BarkDestroysTheObstacleAheadAndScores()
	{
		var s = new Session();
		s.Play();
		ObstacleController obstacle = null;
		s.RunJumping(() => (obstacle = Object.FindObjectsOfType<ObstacleController>()
			.FirstOrDefault(o => o.transform.position.x - Session.Player.transform.position.x < 8
				&& Mathf.Abs(o.transform.position.y - Session.Player.transform.position.y) < 1.5f)) != null, 60, false);
		int score = ScoreManager.GetScore();
		Assert.Contains("[sound] bark", s.Do("touch 0.8 0.2\nrelease 0.8 0.2\nwait 0.2"));
		var bark = GameObject.Find("bark(Clone)");
		Assert.True(bark.transform.localScale.y > 0.5f && bark.GetComponent<SpriteRenderer>().color.a < 0.7f);
		// A second bark 0.4 s after the first makes no sound.
		Assert.DoesNotContain("[sound] bark", s.Do("touch 0.8 0.2\nrelease 0.8 0.2\nwait 0.2"));
		Assert.Contains("Animation finished", s.Do("wait 0.6"));
		Assert.True(obstacle == null);
		// The obstacle found before must now compare equal to null, and the score must have grown
		// by at least 100.
		Assert.True(ScoreManager.GetScore() >= score + 100);
	}

	[Fact]
	public void CoinsFillTheWalletAndStreak()
	{
		var s = new Session();
		s.Play();
		s.RunJumping(() => DogeCoinManager.Instance.DogeCoinWallet >= 1);
		Assert.Contains("gui label Wow, such coin", s.Screen());
		int score = ScoreManager.GetScore();
		s.RunJumping(() => DogeCoinManager.Instance.DogeCoinWallet >= 2 && Object.FindObjectsOfType<BonusController>()
			.All(b => b.bonusType != BonusController.BonusType.DogeCoin || b.transform.position.x > ScreenManager.Instance.topRight.x + 1));
		// Between the first and the second coin the score rises by at least 20.
		Assert.True(ScoreManager.GetScore() - score >= 20);
		// The next run's first coin starts a new streak.
		s.Do("tap Pause\ntap Back");
		s.Play();
		s.RunJumping(() =>
		{
			if (DogeCoinManager.Instance.DogeCoinWallet >= 3) return true;
			score = ScoreManager.GetScore();
			return false;
		});
		// The condition records the score on every check until the wallet holds 3, so the
		// difference is only what the check that saw the third coin added, which must be 10 or 11.
		Assert.InRange(ScoreManager.GetScore() - score, 10, 11);
	}

	[Fact]
	public void FallingIntoTheGapEndsTheRunWithARecord()
	{
		var s = new Session();
		s.Do("tap Play\nwait 8");
		string screen = s.Screen();
		Assert.Contains("gui label Such impressive", screen);
		Assert.Matches("gui label [1-9][0-9]* Points", screen);
		Assert.Contains("gui label New high score!", screen);
		Assert.Contains("gui texture overlay", screen);
		Assert.Contains("[backend] HighScore Score=", s.Log);
		Assert.Contains("[ads] full-screen request", s.Log);
		// Precision 0 compares the stored high score with the run's score rounded to whole
		// numbers.
		Assert.Equal(ScoreManager.GetScore(), EncryptedPlayerPrefs.GetFloat("HiScore", 0), 0);
		Assert.Contains("Restart", s.Do("tap Restart"));
		Assert.Equal(GameController.State.Ended, Session.Game.gameState);
		// After Restart the state stays Ended until the advert times out within five seconds.
		Assert.Contains("Timeout advertising!", s.Do("wait 5"));
		Assert.DoesNotContain("gui texture overlay", s.Screen());
	}

	[Fact]
	public void IntensifierShakesAndAddsHalfTheMultiplierWhileInside()
	{
		var s = new Session();
		s.Play();
		s.RunJumping(() => CameraFollow.IsShaking, 120);
		Assert.Contains("gui label 50% Cooler", s.Screen());
		Assert.Contains("gui label WOW, Much intense", s.Screen());
		s.RunJumping(() => !CameraFollow.IsShaking);
		Assert.Contains("gui label 0% Cooler", s.Screen());
		// The other zone works once: leaving undoes its 50%, a second visit adds nothing.
		var zone = new GameObject("zone").AddComponent<DogeIntesifes>();
		foreach (string message in new[] { "OnTriggerEnter2D", "OnTriggerExit2D", "OnTriggerEnter2D", "OnTriggerExit2D" })
			zone.SendMessage(message, Session.Player.collider2D);
		// Two enter and exit pairs through DogeIntesifes must leave the multiplier at 0 and the
		// camera still.
		Assert.Equal(0, ScoreManager.GetCooler());
		Assert.False(CameraFollow.IsShaking);
	}

	[Fact]
	public void PauseStopsTimeAndBackReturnsToTheMenu()
	{
		var s = new Session();
		s.Play();
		s.Do("tap Pause");
		float x = X("startPlatform1(Clone)");
		Assert.Contains("gui label Paused", s.Do("wait 1\nshow"));
		// While paused, the start platform's x must not change over a second of waiting.
		Assert.Equal(x, X("startPlatform1(Clone)"));
		s.Do("tap Pause\nwait 0.2");
		Assert.True(X("startPlatform1(Clone)") < x);
		s.Do("key Escape");
		// Escape during play pauses the game by setting timeScale to 0; Back must then restore it
		// to 1.
		Assert.Equal(0, Time.timeScale);
		s.Do("tap Back");
		Assert.Equal(ScreenManager.ScreenState.Main, ScreenManager.Instance.state);
		Assert.Equal(1, Time.timeScale);
		string menu = s.Screen();
		Assert.Contains("Play=", menu);
		Assert.Contains("gui label Such HiScore", menu);
		Assert.DoesNotContain("gui label Score:", menu);
	}

	[Fact]
	public void RestartStartsANewRunASecondLater()
	{
		var s = new Session();
		s.Do("tap Play\nwait 14\ntap Restart\nwait 0.9");
		Assert.Equal(GameController.State.Waiting, Session.Game.gameState);
		// After 0.9 s the new run is still Waiting with the start platform back at x 0; 0.2 s
		// later it is RollingUp with the score reset, so the new run begins a second after
		// Restart.
		Assert.Equal(0, X("startPlatform1(Clone)"));
		s.Do("wait 0.2");
		Assert.Equal(GameController.State.RollingUp, Session.Game.gameState);
		Assert.Equal(0, ScoreManager.GetScore());
	}

	[Fact]
	public void EscapeLeavesTheDeathMenuThenSendsStatsAndQuits()
	{
		var s = new Session();
		s.Do("tap Play\nwait 14\nkey Escape");
		Assert.Equal(ScreenManager.ScreenState.Main, ScreenManager.Instance.state);
		int best = ScoreManager.GetHiScore();
		string output = s.Do("key Escape");
		Assert.Contains("[backend] Stats TimeInApp=", output);
		// The expected text is spelt as the game prints it, with one game played and the best
		// score read just before.
		Assert.Contains("GamePlayied=1, HiScore=" + best, output);
		Assert.True(Application.quitting);
		Assert.True(File.Exists(Path.Combine(s.Folder, "PlayerPrefs.txt")));
	}

	[Fact]
	public void SoundTogglesAreKeptAcrossStarts()
	{
		var s = new Session();
		s.Do("tap Sfx\ntap Music");
		Assert.Contains("Sfx=sfx_off", s.Screen());
		Assert.Contains("music muted", s.Screen());
		s.Close();
		s.Start();
		Assert.Contains("Music=music_off", s.Screen());
		s.Play();
		Assert.DoesNotContain("[sound]", s.Do("touch 0.8 0.2\nwait 0.1"));
		s.Do("tap Pause\ntap Back\ntap Music\nwait 2");
		Assert.InRange(Camera.main.audio.volume, 0.2f, 0.4f);
	}

	[Fact]
	public void ShopBuysEquipsAndKeepsItems()
	{
		var s = new Session();
		EncryptedPlayerPrefs.SetInt("DogeCoinWallet", 10);
		s.Close();
		s.Start();
		Assert.DoesNotContain("Immunity to enemies", s.Screen());
		string screen = s.Do("tap Inventory\nshow");
		string[] rows = screen.Split('\n').Where(l => l.StartsWith("ui ")).ToArray();
		// The first five shop rows must match in this order, Golden Doge with an empty price.
		Assert.Equal(new[] { "ui Doge Helmet | 3 | Buy", "ui Party Hat | 12 | Buy", "ui Doge Armour | 8 | Buy", "ui Golden Doge |  | Buy", "ui Bark Booster | 50 | Buy" }, rows.Take(5));
		screen = s.Do("tap (Armour)Doge Armour\nshow");
		Assert.Contains("ui Doge Armour\n", screen);
		Assert.Contains("ui Double jump intensity 60%\nGravity -25% less", screen);
		Assert.Contains("Immunity to enemies 0 times", screen);
		s.Do("tap CloseButton");
		// Party Hat costs 12 and the wallet holds 10, so its buy button is disabled.
		Assert.Contains("ui BuyButton disabled", s.Do("tap (Helmet)Party Hat\nshow"));
		s.Do("tap CloseButton");
		Assert.Null(GameObject.Find("InfoBox"));
		s.Do("tap (Helmet)Doge Helmet\ntap BuyButton");
		// Buying the helmet takes its price of 3 from the 10 coins, leaving 7.
		Assert.Equal(7, DogeCoinManager.Instance.DogeCoinWallet);
		Assert.Contains("ui Doge Helmet | 3 | Equip", s.Screen());
		s.Do("tap (Helmet)Doge Helmet");
		Assert.Contains("addon2=helmet_2", s.Screen());
		Assert.Contains("Immunity to enemies 1 times", s.Screen());
		s.Close();
		s.Start();
		Assert.Equal(7, DogeCoinManager.Instance.DogeCoinWallet);
		Assert.Contains("addon2=helmet_2", s.Screen());
		s.Do("tap Inventory\ntap PlayButton");
		// The equipped helmet gives one immunity at the start of the run.
		Assert.Equal(1, Session.Player.Immunity);
		s.WaitUntil(() => Session.Game.gameState == GameController.State.Running);
		s.Do("tap Pause\ntap Back\ntap Inventory\ntap (Helmet)Doge Helmet");
		Assert.DoesNotContain("addon2=", s.Screen());
		Assert.Contains("ui Doge Helmet | 3 | Equip", s.Screen());
		Assert.Contains("Immunity to enemies 0 times", s.Screen());
	}

	[Fact]
	public void GamesServiceSignsInReportsAndCountsRuns()
	{
		var s = new Session();
		string output = s.Do("tap Top");
		Assert.Contains("[games] signed in", output);
		Assert.Contains("[games] score 0 reported to YOUR_LEADERBOARD_ID", output);
		Assert.Contains("[games] leaderboard YOUR_LEADERBOARD_ID: 0", output);
		s.Do("tap Play\nwait 14");
		Assert.Matches(@"\[games\] score [1-9]\d* reported", s.Log);
		s.Do("key Escape");
		Assert.Contains("YOUR_ACHIEVEMENT_ID_GAMES_PLAYED_1 1 steps", s.Do("tap Achivement"));
	}

	[Fact]
	public void AmbienceFaceRisesInEachTimeItIsShownAndLeavesTenSecondsLater()
	{
		var s = new Session();
		Assert.DoesNotContain("ShowFace", s.Do("wait 4.9"));
		// Three showings of two faces: one face is shown a second time.
		for (int shown = 1; shown <= 3; shown++)
		{
			// Splitting the log on ShowFace gives one more piece than there are matches: with one
			// match there are 2 pieces, and 2 > 1, so this waits until the face has been shown
			// this many times.
			s.WaitUntil(() => s.Log.Split("ShowFace").Length > shown, 41);
			Assert.Matches(@"sprite face\w+ \(", s.Do("wait 2.5\nshow"));
			Assert.Contains("RemoveFace", s.Do("wait 7.5"));
			Assert.DoesNotContain("sprite face", s.Screen());
		}
	}

	[Fact]
	public void BackgroundLayersScrollAtTheirOwnFactorAndWrap()
	{
		var s = new Session();
		s.Play();
		float mountains = X("Mountains"), hills = X("Hills"), platform = X("startPlatform1(Clone)");
		s.Do("wait 0.5");
		float moved = X("startPlatform1(Clone)") - platform;
		// Precision 2: the mountains move 0.2 and the hills 0.5 of the start platform's
		// displacement.
		Assert.Equal(moved * 0.2f, X("Mountains") - mountains, 2);
		Assert.Equal(moved * 0.5f, X("Hills") - hills, 2);
		s.RunJumping(() => X("Hills") > hills && Camera.main.transform.position.y > -11);
		// The hills must end no more than 40 units to the left of Background.
		Assert.InRange(X("Hills") - X("Background"), -40, 0);
		// rise is the camera's height above y = -17.
		float rise = Camera.main.transform.position.y + 17;
		s.Do("wait 0.02");
		Assert.Equal(rise * 0.1f, GameObject.Find("Mountains").transform.localPosition.y, 2);
		// For example, a camera at y = -12 gives a rise of 5, so the mountains sit at 0.5 and the
		// hills at min(1.5, 2) = 1.5.
		Assert.Equal(Mathf.Min(rise * 0.3f, 2), GameObject.Find("Hills").transform.localPosition.y, 2);
	}

	[Fact]
	public void ColoursCycleMessagesPopAndGo()
	{
		var s = new Session();
		string title = GameObject.Find("Title").GetComponent<GUIText>().text;
		s.Do("wait 1");
		Assert.NotEqual(title, GameObject.Find("Title").GetComponent<GUIText>().text);
		// The title's colour changes within a second while its font size stays 60.
		Assert.Equal(60, GameObject.Find("Title").GetComponent<GUIText>().fontSize);
		s.Do("tap Play\nwait 3.2\ntouch 0.2 0.2\nwait 0.7\nrelease 0.2 0.2");
		Assert.Contains("gui label Much platform", s.Screen());
		// The Much platform message must be gone 1.1 s after it appears.
		Assert.DoesNotContain("Much platform", s.Do("wait 1.1\nshow"));
	}
}
