/*
 * AVATAR is set to 1, so the four values run 1 to 4.
 */
using UnityEngine;

public enum PersonalizationProperty {AVATAR = 1, AVATAR_BG, CARD_REVERSE, BACKGROUND}
