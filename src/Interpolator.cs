using UnityEngine;

public static class Interpolator
{
    // The first value at 0, the second at 1, eased at both ends.
    public static float Cosine_Interpolate(float from, float to, float t)
    {
        return Mathf.Lerp(from, to, (1.0f - Mathf.Cos(t * Mathf.PI)) * 0.5f);
    }

    public static Vector3 Cosine_Interpolate(Vector3 from, Vector3 to, float t)
    {
        return Vector3.Lerp(from, to, (1.0f - Mathf.Cos(t * Mathf.PI)) * 0.5f);
    }
}
