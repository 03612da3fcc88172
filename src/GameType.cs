/*
 * Six game modes, with versus play split into offline and online.
 */
using UnityEngine;

public enum GameType { QUICK_GAME, STANDARD_GAME, SURVIVAL_MODE, RANKING_GAME, VERSUS_MODE_OFFLINE, VERSUS_MODE_ONLINE }
