/*
 * Three values in order, VIVID, DESAT and FINAL, numbered 0 to 2.
 */
using UnityEngine;

public enum ColorBright { VIVID, DESAT, FINAL }
