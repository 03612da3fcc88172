/*
 * Names the two player sides, PlayerA and PlayerB, valued 0 and 1.
 */
using UnityEngine;

public enum PlayerSide { PlayerA, PlayerB }
