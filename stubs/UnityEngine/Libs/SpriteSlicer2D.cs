// Stand-in of the SpriteSlicer2D library (the sprite cutter that B00's swipe games call): SliceAllSprites cuts every
// active object of the given name whose enabled PolygonCollider2D the line from the start to the end point crosses
// right through (it enters and leaves the outline, in world x,y). Each cut object gets the message "OnSpriteSliced"
// with its SpriteSlicer2DSliceInfo and is listed in slicedObjectInfo; no sprite halves are made (no meshes here).
using System.Collections.Generic;
using UnityEngine;

public class SpriteSlicer2DSliceInfo
{
    public GameObject SlicedObject;
    public Vector2 SliceEnterWorldPosition;
    public Vector2 SliceExitWorldPosition;
}

public static class SpriteSlicer2D
{
    public static void SliceAllSprites(Vector3 worldStartPoint, Vector3 worldEndPoint, bool destroySlicedObjects,
        ref List<SpriteSlicer2DSliceInfo> slicedObjectInfo, string tag, bool special)
    {
        if (slicedObjectInfo == null) slicedObjectInfo = new List<SpriteSlicer2DSliceInfo>();
        slicedObjectInfo.Clear();
        foreach (GameObject go in EngineLoop.AllObjects)
        {
            if (!go.activeInHierarchy || go.name != tag) continue;
            PolygonCollider2D collider = go.GetComponent<PolygonCollider2D>();
            if (collider == null || !collider.enabled || collider.points.Length < 3) continue;
            float enter = float.MaxValue, exit = float.MinValue;
            Vector2[] p = collider.points;
            for (int i = 0; i < p.Length; i++)
            {
                float t = Cross(worldStartPoint, worldEndPoint, go.transform.TransformPoint(p[i]), go.transform.TransformPoint(p[(i + 1) % p.Length]));
                if (t < 0f) continue;
                enter = Mathf.Min(enter, t);
                exit = Mathf.Max(exit, t);
            }
            if (exit <= enter) continue;
            var info = new SpriteSlicer2DSliceInfo
            {
                SlicedObject = go,
                SliceEnterWorldPosition = Vector3.Lerp(worldStartPoint, worldEndPoint, enter),
                SliceExitWorldPosition = Vector3.Lerp(worldStartPoint, worldEndPoint, exit),
            };
            slicedObjectInfo.Add(info);
            go.SendMessage("OnSpriteSliced", info, SendMessageOptions.DontRequireReceiver);
            if (destroySlicedObjects) Object.Destroy(go);
        }
    }

    /// <summary>Where (0..1 along a-b) the segment a-b crosses the edge c-d, or -1.</summary>
    static float Cross(Vector3 a, Vector3 b, Vector3 c, Vector3 d)
    {
        float rx = b.x - a.x, ry = b.y - a.y, sx = d.x - c.x, sy = d.y - c.y;
        float den = rx * sy - ry * sx;
        if (Mathf.Abs(den) < 1e-6f) return -1f;
        float t = ((c.x - a.x) * sy - (c.y - a.y) * sx) / den, u = ((c.x - a.x) * ry - (c.y - a.y) * rx) / den;
        return t >= 0f && t <= 1f && u >= 0f && u <= 1f ? t : -1f;
    }
}
