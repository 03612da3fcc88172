using UnityEngine;

/// <summary>
/// Counts the games played in PlayerPrefs; the summary sets IsRaterNeedToBeShown once the player
/// reaches level 2.
/// </summary>
public class AppRaterController {

	private const string GAMES_PLAYED_KEY = "games_played";

	public static bool IsRaterNeedToBeShown;

	public static void onGamePlayed () {
		PlayerPrefs.SetInt (GAMES_PLAYED_KEY, PlayerPrefs.GetInt (GAMES_PLAYED_KEY, 0) + 1);
		PlayerPrefs.Save ();
	}
}
