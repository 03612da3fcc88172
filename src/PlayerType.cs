/*
 * Three player kinds: manual local, automatic local, or network user.
 */
using UnityEngine;

public enum PlayerType {MANUAL_LOCAL, AUTOMATIC_LOCAL, NETWORK_USER};
