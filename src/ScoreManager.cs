/*
 * Holds the run's score in static fields shared by every caller. Distance, coins and destroyed
 * obstacles add points through AddPoint, which announces the first time a run passes the stored
 * high score and checks achievements on every call. Multiplier scales distance and obstacle
 * points, while MultiplierCoin grows with each coin taken and resets on a miss. SaveHiScore stores
 * a higher score in encrypted prefs, uploads it to Parse and reports it to game services.
 */
using UnityEngine;
using Parse;

public class ScoreManager : MonoBehaviour 
{
	private static float Score = 0;
	public static float MultiplierAddon = 0;
	private static float Multiplier = 1;
	private static float MultiplierCoin = 1;
	private static float LastHiScore = EncryptedPlayerPrefs.GetFloat ("HiScore", 0);
	private static bool TriggerNewHighScore = false;

	public static string[] ObstacleDestroyedMessages = new string[] {
					"Lol pwned",
					"B00m! H34dsh0t!"	
			};

	public static void Reset ()
	{
		TriggerNewHighScore = false;
		Score = 0;
		MultiplierCoin = 1;
		// Reset folds MultiplierAddon into the starting multiplier.
		Multiplier = 1 + MultiplierAddon;
		LastHiScore = EncryptedPlayerPrefs.GetFloat ("HiScore", 0);
	}
	
	public static void AddPoint (float point)
	{
		Score += point;
		if (!TriggerNewHighScore && Score > LastHiScore) {
			TriggerNewHighScore = true;
			Singleton<HUDManager>.Instance.ShowText("Wow such hi-score");
		}
		Singleton<GameServices>.Instance.CheckAchivement(Score);		
	}
	
	public static void AddPoint (float distance, float velocity)
	{
		// Distance 0.2 at velocity 10 with Multiplier 1.5 gives 0.2*10/50*1.5 = 0.06 points. Abs
		// makes leftward shifts count as positive.
		AddPoint (Mathf.Abs((distance * velocity) / 50f * Multiplier));
	}

	public static void CoinTaken() {
		Singleton<DogeCoinManager>.Instance.AddDogeCoin(1);
		Singleton<HUDManager>.Instance.ShowText("Wow, such coin");
		// The third coin in a row, with no miss between, gives 30 points.
		AddPoint(10*MultiplierCoin);
		MultiplierCoin++;
	}

	public static void CoinMissed() {
		MultiplierCoin = 1;		
	}
	
	public static void ObstacleDestroyed ()
	{
			Singleton<HUDManager>.Instance.ShowText(ObstacleDestroyedMessages[Random.Range(0, ObstacleDestroyedMessages.Length)]);
			AddPoint (100 * Multiplier);
	}
	
	public static bool IsNewHighScore (bool save)
	{
		bool isNewHiScore = Score > LastHiScore;
		if (save) {
			SaveHiScore ();
		}
		Debug.Log("HiScore "+isNewHiScore);
		return isNewHiScore;
	}

	private static void SaveHiScore(){
		if (Score > LastHiScore) {
			LastHiScore = Score;
			EncryptedPlayerPrefs.SetFloat("HiScore", LastHiScore);
			ParseObject uploadScore = ParseObject.Create("HighScore");
			uploadScore.Add("Score", LastHiScore);
			uploadScore.Add("time", System.DateTime.Now);
			uploadScore.SaveAsync();
			Singleton<GameServices>.Instance.ReportNewScore((int)LastHiScore);
		}
	}
	
	
	public static void AddMultiplier (float mult)
	{
		Multiplier += mult;
	}
	
	public static void RemoveMultiplier(float mult)
	{
		Multiplier -= mult;
	}
	
	public static int GetScore ()
	{
		return (int)Score;
	}
	
	public static int GetCooler ()
	{
		// A Multiplier of 1.25 reports 25.
		return (int)((Multiplier - 1) * 100);
	}

	public static int GetHiScore(){
		return (int)LastHiScore;
	}
	
	public static void OnStateLoaded (int highScore)
	{
		LastHiScore = highScore;
	}
}
