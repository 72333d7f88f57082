/*
 * Signs into Google Play Games through Unity's Social API, keeps the outcome in a static flag and
 * reports leaderboard scores; SignOut casts Social.Active, so SignIn's Activate must have run
 * first.
 */
using GooglePlayGames;
using UnityEngine;

/// <summary>
/// Google Play Gamesの管理
/// </summary>
public class GooglePlayGamesManager : Cross.SingletonDontDestroy<GooglePlayGamesManager> {
	/// <summary>
	/// True only after a successful sign-in; SignOut resets it to false.
	/// </summary>
	public static bool googlePlaySignIn;

//----------------------------------------------------------------------------------------------------------------

	/// <summary>初期化</summary>
	public static void Initialize (System.Action action) {
		SignIn(action);
	}

	/// <summary>Google Play Gamesにログイン</summary>
	public static void SignIn (System.Action action) {
		PlayGamesPlatform.Activate();
        
		// The callback invokes action whether or not sign-in succeeded, so callers continue either
		// way.
		Social.localUser.Authenticate((bool success) => {
			UnityEngine.Debug.Log("login: " + success);
            
			if (success){
				googlePlaySignIn = true;

				action.Invoke();
			}else{
				action.Invoke();
			}
		});
	}

	/// <summary>Google Play Gamesにログアウト</summary>
	public static void SignOut () {
		((PlayGamesPlatform) Social.Active).SignOut();
		googlePlaySignIn = false;
	}

	/// <summary>Google Play Games にスコア登録</summary>
	public static void GooglePlayScoreSet (int score, string id) {
		Social.ReportScore(score, id, (bool success) => {
			UnityEngine.Debug.Log("login: " + success);
		});
	}
}
