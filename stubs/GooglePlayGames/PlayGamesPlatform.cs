// Stand-in for the Google Play Games sign-in service: signing in always succeeds; leaderboard
// scores, achievements and cloud save slots are kept in memory for the program's run, and the
// Show...UI calls print them. Signed out, reports and saves fail.
using System;
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static bool DebugLogEnabled;
		public static PlayGamesPlatform Instance { get; private set; }

		readonly LocalUser user = new LocalUser();
		readonly Dictionary<string, long> scores = new Dictionary<string, long>();
		readonly Dictionary<string, double> progress = new Dictionary<string, double>();
		readonly Dictionary<string, int> steps = new Dictionary<string, int>();
		readonly Dictionary<int, byte[]> slots = new Dictionary<int, byte[]>();

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Debug.Log("[games] signed in");
				callback(true);
			}
		}

		/// <summary>Makes a new, signed-out platform the active one.</summary>
		public static PlayGamesPlatform Activate()
		{
			Instance = new PlayGamesPlatform();
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }
		public bool IsAuthenticated() { return user.authenticated; }
		public void SignOut() { user.authenticated = false; }

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (IsAuthenticated())
			{
				scores[board] = Math.Max(score, scores.TryGetValue(board, out var s) ? s : long.MinValue);
				Debug.Log("[games] score " + score + " reported to " + board);
			}
			callback(IsAuthenticated());
		}

		public void ReportProgress(string achievementID, double value, Action<bool> callback)
		{
			if (IsAuthenticated()) progress[achievementID] = Math.Max(value, progress.TryGetValue(achievementID, out var p) ? p : 0);
			callback(IsAuthenticated());
		}

		public void IncrementAchievement(string achievementID, int stepsToAdd, Action<bool> callback)
		{
			if (IsAuthenticated()) steps[achievementID] = stepsToAdd + (steps.TryGetValue(achievementID, out var s) ? s : 0);
			callback(IsAuthenticated());
		}

		public void ShowLeaderboardUI(string board)
		{
			Debug.Log("[games] leaderboard " + board + ": " + (scores.TryGetValue(board, out var s) ? s.ToString() : "no score"));
		}

		public void ShowAchievementsUI()
		{
			Debug.Log("[games] achievements: " + string.Join(", ",
				progress.Select(p => p.Key + " " + p.Value + "%").Concat(steps.Select(p => p.Key + " " + p.Value + " steps"))));
		}

		public void LoadState(int slot, OnStateLoadedListener listener)
		{
			listener.OnStateLoaded(IsAuthenticated(), slot, IsAuthenticated() && slots.TryGetValue(slot, out var data) ? data : new byte[0]);
		}

		/// <summary>A write over different data in the slot keeps what the listener's OnStateConflict returns.</summary>
		public void UpdateState(int slot, byte[] data, OnStateLoadedListener listener)
		{
			if (IsAuthenticated())
			{
				if (slots.TryGetValue(slot, out var old) && !old.SequenceEqual(data)) data = listener.OnStateConflict(slot, old, data);
				slots[slot] = data;
			}
			listener.OnStateSaved(IsAuthenticated(), slot);
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public interface OnStateLoadedListener
	{
		void OnStateLoaded(bool success, int slot, byte[] data);
		byte[] OnStateConflict(int slot, byte[] localData, byte[] serverData);
		void OnStateSaved(bool success, int slot);
	}
}

// The scripts only use this namespace; nothing in it is called.
namespace GooglePlayGames.BasicApi.SavedGame
{
	internal static class Namespace { }
}
