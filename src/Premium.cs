/*
 * Two values, Free as 0 and Premium as 1.
 */
using UnityEngine;

public enum Premium { Free, Premium }
