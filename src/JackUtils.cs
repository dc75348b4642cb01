using UnityEngine;

public static class JackUtils
{
    private const float CrossHalfSize = 0.25f;

    /// <summary>
    /// SetActive only when the state differs, so OnEnable/OnDisable are not sent for nothing.
    /// </summary>
    public static void ControllActive(this GameObject go, bool value)
    {
        if (go == null)
            return;
        if (go.activeSelf != value)
            go.SetActive(value);
    }

    public static void ControllEnabled(this Behaviour b, bool value)
    {
        if (b == null)
            return;
        if (b.enabled != value)
            b.enabled = value;
    }

    public static bool PointInsideBox(Vector3 point, BoxCollider box)
    {
        Vector3 local = box.transform.InverseTransformPoint(point) - box.center;
        Vector3 half = box.size * 0.5f;
        return Mathf.Abs(local.x) <= Mathf.Abs(half.x)
            && Mathf.Abs(local.y) <= Mathf.Abs(half.y)
            && Mathf.Abs(local.z) <= Mathf.Abs(half.z);
    }

    /// <summary>
    /// Each component of cross (-1..1) picks a position between the two faces on that axis: -1 one
    /// face, 0 the centre, 1 the other face.
    /// </summary>
    public static Vector3 GetBoxEdge_inWorld(BoxCollider box, Vector3 cross)
    {
        return box.transform.TransformPoint(box.center + Scale(box.size * 0.5f, cross));
    }

    public static Vector3 GetBoxSize_inWorld(BoxCollider box)
    {
        return Scale(box.size, box.transform.lossyScale);
    }

    public static void DebugDrawCross(Vector3 pos, Color color, float duration)
    {
        Debug.DrawLine(pos - Vector3.right * CrossHalfSize, pos + Vector3.right * CrossHalfSize, color, duration);
        Debug.DrawLine(pos - Vector3.up * CrossHalfSize, pos + Vector3.up * CrossHalfSize, color, duration);
        Debug.DrawLine(pos - Vector3.forward * CrossHalfSize, pos + Vector3.forward * CrossHalfSize, color, duration);
    }

    private static Vector3 Scale(Vector3 a, Vector3 b)
    {
        return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
    }
}
