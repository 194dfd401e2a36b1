/*
 * Joins two arrays, x's elements first and y's after; a null for either throws.
 */
using System;

public static class ArrayExtension
{
    public static T[] Concat<T>(this T[] x, T[] y)
    {
        if (x == null)
        {
            throw new ArgumentNullException(nameof(x));
        }

        if (y == null)
        {
            throw new ArgumentNullException(nameof(y));
        }

        int x_length = x.Length;
        // Resize acts on the local reference only, so the caller's x keeps its length and the
        // joined array comes back as the return value.
        Array.Resize(ref x, x.Length + y.Length);
        Array.Copy(y, 0, x, x_length, y.Length);
        return x;
    }
}
