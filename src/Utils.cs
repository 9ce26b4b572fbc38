using UnityEngine;

/// <summary>
/// State shared across scenes and small helpers.
/// </summary>
public static class Utils
{
    /// <summary>
    /// Set by FreeflightSetter: free flight has no hoops and no voice-overs.
    /// </summary>
    public static bool FREE_FLIGHT;

    public static Vector3 cloneVector(Vector3 vector)
    {
        return new Vector3(vector.x, vector.y, vector.z);
    }
}
