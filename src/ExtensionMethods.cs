/*
 * Shuffles any IList in place, swapping each position from the end with a random index at or below
 * it, drawn from one shared Random.
 */
using System;
using System.Collections.Generic;

public static class ExtensionMethods
{
    private static Random rng = new Random();

    public static void Shuffle<T>(this IList<T> list)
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
