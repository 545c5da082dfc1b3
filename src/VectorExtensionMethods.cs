using UnityEngine;

public static class VectorExtensionMethods
{
    /// <summary>
    /// Returns v with x clamped into [boundsX.x, boundsX.y] and y clamped into [boundsY.x, boundsY.y]; z is kept.
    /// </summary>
    public static Vector3 Clamp(this Vector3 v, Vector2 boundsX, Vector2 boundsY)
    {
        v.x = Mathf.Clamp(v.x, boundsX.x, boundsX.y);
        v.y = Mathf.Clamp(v.y, boundsY.x, boundsY.y);
        return v;
    }

    public static Vector3 ToVector3(this Vector2 v)
    {
        return new Vector3(v.x, v.y, 0f);
    }
}
