/*
 * Rounds each vector component to the given number of decimal places, working in double and
 * casting back.
 */
using System;
using UnityEngine;

public static class Vector3Extensions
{
    public static Vector3 Round(this Vector3 thisVector, int decemicalPlaces = 0)
    {
        var vector = thisVector;
        // Math.Round rounds halves to even, so 2.5 becomes 2.
        vector.x = (float) Math.Round(vector.x, decemicalPlaces);
        vector.y = (float) Math.Round(vector.y, decemicalPlaces);
        vector.z = (float) Math.Round(vector.z, decemicalPlaces);
        return vector;
    }
}
