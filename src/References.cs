/*
 * Holds game tuning values as mutable static fields, so any code can read or change them without
 * an instance.
 */
using UnityEngine;

public static class References
{
    public static float gyorsulas = 60f;
    public static float fogyasztas = 0.1f;
    public static float fuelmenniseg = 10f;

    public static float hull = 5f;
    public static float shield = 5f;

    public static float asteroidSpeed = 0.3f;

    public static float asteroidDistance = 100f;

    public static float sunDistance = 20f;
    public static float sunStrength = 0.002f;

    public static float blackHoleDistance = 10f;

    public static float PilotRotateSpeed = 100f;

    /// <summary>
    /// Three entries, as in the hull array below; an index outside 0 to 2 throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static float[] shipFuelModifiers = new float[]{
        1f,1.3f,1.5f
    };
    public static float[] shipHullModifiers = new float[]{
        1f,1.2f,1.5f
    };
}
