/*
 * Checks the game's rules through Session, which boots the program in a fresh temporary folder and
 * drives it with typed commands such as "tap", "touch", "release", "wait" and "show". Each test
 * makes its own Session, then mixes direct calls on the game's singletons with input commands. It
 * checks both object state and the text that Do returns from the log. Tests that need gameplay
 * call Play first and advance time in small waits so collisions and timers get to run.
 */
using System;
using System.IO;
using System.Linq;
using DogeRun;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths the jobs rest on.</summary>
public class RuleTests
{
	/// <summary>
	/// Looks up the item by exact name in the current inventory; First throws if no item matches,
	/// so a renamed item fails at lookup. It needs a Session created beforehand.
	/// </summary>
	static Item ItemNamed(string name) { return VMInventory.Instance.Items.First(i => i.Name == name); }

	[Fact]
	public void HsbColorConvertsBothWaysAndHueWrapsRoundTheWheel()
	{
		// Pure green sits a third of the way round the hue wheel, with full saturation and
		// brightness.
		var green = new HSBColor(new Color(0, 1, 0));
		Assert.Equal(1 / 3f, green.h, 4);
		Assert.Equal(1, green.s);
		Assert.Equal(1, green.b);
		// Round trip with alpha 0.5; values are rounded to four places so float error is ignored.
		Color c = HSBColor.FromColor(new Color(0.2f, 0.4f, 0.6f, 0.5f)).ToColor();
		Assert.Equal(new[] { 0.2f, 0.4f, 0.6f, 0.5f }, new[] { c.r, c.g, c.b, c.a }.Select(v => (float)Math.Round(v, 4)));
		// Hue 1.25 must give the same colour as 0.25, so the hue wraps past 1.
		Color wrapped = new HSBColor(1.25f, 1, 1, 1).ToColor(), quarter = new HSBColor(0.25f, 1, 1, 1).ToColor();
		Assert.Equal(quarter.r, wrapped.r, 4);
		Assert.Equal(quarter.g, wrapped.g, 4);
		Assert.Equal(Color.red.r, new HSBColor(1, 1, 1, 1).ToColor().r);
	}

	[Fact]
	public void EncryptedPrefsHideKeysAndReadATamperedValueAsTheDefault()
	{
		var s = new Session();
		EncryptedPlayerPrefs.SetInt("DogeCoinWallet", 42);
		EncryptedPlayerPrefs.SetFloat("HiScore", 12.5f);
		Assert.Equal(42, EncryptedPlayerPrefs.GetInt("DogeCoinWallet", 0));
		Assert.Equal(12.5f, EncryptedPlayerPrefs.GetFloat("HiScore", 0));
		// Ending the input closes the game, which writes the prefs to PlayerPrefs.txt in the
		// session folder.
		s.Close();
		string file = Path.Combine(s.Folder, "PlayerPrefs.txt");
		string text = File.ReadAllText(file);
		Assert.DoesNotContain("DogeCoinWallet", text);
		Assert.DoesNotContain("42", text);
		// Each line longer than 60 characters gets its last 7 characters replaced, ending in the
		// URL-encoded "=". This spoils the stored value while the file stays readable.
		string[] lines = File.ReadAllLines(file).Select(l => l.Length > 60 ? l.Substring(0, l.Length - 7) + "AAAA%3D" : l).ToArray();
		File.WriteAllLines(file, lines);
		// Rebooting in the same folder reloads the altered file, so the getters must fall back to
		// the defaults 7 and -1.
		s.Start();
		Assert.Equal(7, EncryptedPlayerPrefs.GetInt("DogeCoinWallet", 7));
		Assert.Equal(-1, EncryptedPlayerPrefs.GetFloat("HiScore", -1));
	}

	[Fact]
	public void ItemDescriptionsScaleFractionsAndGiveSeconds()
	{
		new Session();
		// The fraction 0.25 prints as +25%, while the duration prints in seconds; every line, the
		// last included, ends with a newline.
		Assert.Equal("Bark duration +0.25 sec\nBark intensity +25%\n", ItemNamed("Bark Booster").Description);
		Assert.Equal("Double jump intensity 60%\nGravity -25% less\n", ItemNamed("Doge Armour").Description);
		Assert.Equal("Immunity to enemies 1 times\n", ItemNamed("Doge Helmet").Description);
	}

	[Fact]
	public void InventoryChecksTheWalletKeepsOneItemASlotAndTotalsBonuses()
	{
		new Session();
		VMInventory inventory = VMInventory.Instance;
		inventory.SelectedItem = ItemNamed("Party Hat");
		// A fresh wallet can't afford the hat, so BuyItem below must leave it unbought.
		Assert.False(inventory.CanBuySelectedItem);
		inventory.BuyItem();
		Assert.False(ItemNamed("Party Hat").Bought);
		DogeCoinManager.Instance.DogeCoinWallet = 12;
		Assert.True(inventory.CanBuySelectedItem);
		inventory.SelectedItem = Item.EmptyItem();
		Assert.False(inventory.CanBuySelectedItem);

		// Marks every item as bought by writing its name key directly, bypassing BuyItem.
		foreach (var item in inventory.Items) EncryptedPlayerPrefs.SetInt(item.Name, 1);
		inventory.SelectedItem = ItemNamed("Party Hat");
		inventory.ToggleSelectedItem();
		inventory.SelectedItem = ItemNamed("Doge Helmet");
		inventory.ToggleSelectedItem();
		// The helmet takes slot 0 from the hat; EquippedItem holds item indices per slot, with -1
		// for an empty slot.
		Assert.Equal(Array.IndexOf(inventory.Items, ItemNamed("Doge Helmet")), inventory.EquippedItem[0]);
		Assert.False(ItemNamed("Party Hat").Equipped);
		inventory.ToggleSelectedItem();
		Assert.Equal(-1, inventory.EquippedItem[0]);
		inventory.SelectedItem = ItemNamed("Bark Booster");
		inventory.ToggleSelectedItem();
		Assert.Equal(new[] { -1, -1, -1 }, inventory.EquippedItem);

		foreach (string name in new[] { "Doge Armour", "Golden Doge" })
		{
			inventory.SelectedItem = ItemNamed(name);
			inventory.ToggleSelectedItem();
		}
		// The total comes from the two items equipped just above: 0.6 double jump and 0.25 gravity
		// from the armour, 0.2 multiplier from the golden item.
		Bonus total = inventory.GetAllBonus();
		Assert.Equal(0.6f, total.DoubleJump);
		Assert.Equal(0.25f, total.Gravity);
		Assert.Equal(0.2f, total.Multiplier);
		Assert.Contains("Start multiplier 20%", inventory.bonusDescription);
	}

	[Fact]
	public void CloudConflictKeepsTheLargerScoreInSlotZeroOnly()
	{
		new Session();
		// Each array holds the 4 bytes of an int score; Assert.Same checks that the very array
		// passed in is returned.
		byte[] high = BitConverter.GetBytes(1200), low = BitConverter.GetBytes(900), other = BitConverter.GetBytes(5);
		Assert.Same(high, GameServices.Instance.OnStateConflict(0, high, low));
		Assert.Same(high, GameServices.Instance.OnStateConflict(0, low, high));
		Assert.Same(other, GameServices.Instance.OnStateConflict(1, other, high));
		// A one-byte array can't hold a score, so the valid 900 wins.
		Assert.Same(low, GameServices.Instance.OnStateConflict(0, new byte[] { 1 }, low));
	}

	[Fact]
	public void ScoreAchievementsUnlockAtTheirThresholdsOnlyWhenSignedIn()
	{
		var s = new Session();
		// Before "tap Top" signs in, this call must unlock nothing.
		GameServices.Instance.CheckAchivement(2500);
		s.Do("tap Top");
		GameServices.Instance.CheckAchivement(2500);
		// A score of 2500 passes the 500 and 2000 thresholds but not 3000.
		string shown = s.Do("tap Achivement");
		Assert.Contains("SCORE_500 100%", shown);
		Assert.Contains("SCORE_2000 100%", shown);
		Assert.DoesNotContain("SCORE_3000", shown);
		Assert.Contains("[games] leaderboard YOUR_LEADERBOARD_ID: 0", s.Log);
	}

	[Fact]
	public void CoinStreakGrowsAndAMissedCoinEndsIt()
	{
		var s = new Session();
		s.Play();
		int score = ScoreManager.GetScore();
		ScoreManager.CoinTaken();
		ScoreManager.CoinTaken();
		// Two coins in a row give 30 in all, so the second is worth more than the first.
		Assert.Equal(score + 30, ScoreManager.GetScore());
		var coin = PrefabManager.Instance.GetDogeCoin(Camera.main.transform.position);
		s.Do("wait 0.02");
		// Moving the spawned coin far behind the player makes it a missed coin, which ends the
		// streak.
		coin.transform.position = new Vector3(-100, 0);
		s.Do("wait 0.02");
		ScoreManager.CoinTaken();
		// After the reset, the next coin adds 10 or 11 to the earlier 30.
		Assert.InRange(ScoreManager.GetScore() - score, 40, 41);
		PrefabManager.Instance.GetVideoCard(Session.Player.transform.position);
		Assert.Contains("gui label Very multiplier", s.Do("wait 0.04\nshow"));
		Assert.Equal(20, ScoreManager.GetCooler());
	}

	[Fact]
	public void ImmunitySpendsAChargeAndTheObstacleBlinksThenAHitKills()
	{
		var s = new Session();
		s.Play();
		Session.Player.Immunity = 1;
		var first = PrefabManager.Instance.getRandomObstacle(Session.Player.transform.position);
		// The first obstacle spends the single charge and is switched off rather than killing the
		// player.
		s.Do("wait 0.3");
		Assert.Equal(0, Session.Player.Immunity);
		Assert.False(first.GetComponent<Collider2D>().enabled);
		Assert.False(first.GetComponent<SpriteRenderer>().enabled);
		Assert.Equal(GameController.State.Running, Session.Game.gameState);
		PrefabManager.Instance.getRandomObstacle(Session.Player.transform.position);
		s.Do("wait 0.1");
		Assert.Equal(GameController.State.Dead, Session.Game.gameState);
		// The player stays Dead for about 0.85 seconds before the state becomes Ended.
		s.Do("wait 0.85");
		Assert.Equal(GameController.State.Dead, Session.Game.gameState);
		s.Do("wait 0.1");
		Assert.Equal(GameController.State.Ended, Session.Game.gameState);
		Assert.Equal(0, Session.Game.PlatformSpeed, 1);
	}

	[Fact]
	public void DoubleJumpNeedsTheBonusAndWorksOncePerFlight()
	{
		var s = new Session();
		s.Play();
		// The second touch is made in the air with no double-jump bonus, so the player keeps
		// falling.
		s.Do("touch 0.2 0.2\nrelease 0.2 0.2\nwait 0.1\ntouch 0.2 0.2");
		float v = Session.Player.rigidbody2D.velocity.y;
		s.Do("wait 0.02");
		Assert.True(Session.Player.rigidbody2D.velocity.y < v);
		s.WaitUntil(() => Session.Player.rigidbody2D.velocity.y == 0 && Session.Player.transform.position.y < -15);
		Session.Player.DoubleJump = 0.5f;
		// With a bonus of 0.5, the second press in the air lifts the player above 10 upward.
		s.Do("release 0.2 0.2\ntouch 0.2 0.2\nrelease 0.2 0.2\nwait 0.1\ntouch 0.2 0.2\nrelease 0.2 0.2");
		Assert.True(Session.Player.rigidbody2D.velocity.y > 10);
		// A third press in the same flight must add no further lift.
		s.Do("touch 0.2 0.2\nrelease 0.2 0.2");
		Assert.True(Session.Player.rigidbody2D.velocity.y < 11);
	}

	[Fact]
	public void TouchesOnAGuiElementReachItAndPauseWorksOnlyInARun()
	{
		var s = new Session();
		var receiver = GameObject.Find("Title").AddComponent<MouseReceiver>();
		// Only the first touch lands on Title; the touch at 0.1 misses it.
		s.Do("touch 0.5 0.8\nrelease 0.5 0.8\ntouch 0.5 0.1");
		Assert.Equal(1, receiver.downs);
		// Pausing while Waiting changes neither the time scale nor the state.
		Session.Game.TogglePause(true);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(GameController.State.Waiting, Session.Game.gameState);
	}

	/// <summary>
	/// Counts the OnMouseDown calls that Unity sends to the object it is attached to.
	/// </summary>
	class MouseReceiver : MonoBehaviour
	{
		public int downs;
		void OnMouseDown() { downs++; }
	}
}
