// Stand-in for the Google Play Games sign-in service (not on this machine): it signs nobody in
// (Authenticate answers false) and records each reported score and board, answering false.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		// with no platform activated, Unity's default local platform answers false
		public static void ReportScore(long score, string board, Action<bool> callback) { if (Active != null) Active.ReportScore(score, board, callback); else if (callback != null) callback(false); }
	}
}

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		public readonly List<KeyValuePair<string, long>> ReportedScores = new List<KeyValuePair<string, long>>();
		public bool SignedOut { get; private set; }

		/// Makes the platform the active social platform.
		public static PlayGamesPlatform Activate()
		{
			PlayGamesPlatform platform = UnityEngine.Social.Active as PlayGamesPlatform ?? new PlayGamesPlatform();
			UnityEngine.Social.Active = platform;
			return platform;
		}

		public ILocalUser localUser { get { return this; } }
		public void Authenticate(Action<bool> callback) { callback(false); }
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			ReportedScores.Add(new KeyValuePair<string, long>(board, score));
			if (callback != null) callback(false);
		}
		public void SignOut() { SignedOut = true; }
	}
}
