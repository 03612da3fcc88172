/*
 * Seven colours; loadBotList maps VIOLET to Purple and unknown words to White.
 */
using UnityEngine;

public enum ColorType { Blue, Green, Orange, Yellow, Red, Purple, White}
