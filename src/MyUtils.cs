/*
 * Adds an in-place Fisher–Yates shuffle for any IList, drawing the swap positions from one shared
 * Random.
 */
using System;
using System.Collections.Generic;

public static class MyUtils
{
    private static System.Random rng = new System.Random();

    public static void Shuffle2<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            int k = rng.Next(n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }
}
