/*
 * Finds the GUI-space rectangle that an object covers on screen, either from its Renderer world
 * bounds or from its MeshFilter mesh bounds. Each path builds one compound box, projects the box's
 * eight corners through the camera, and flips y into GUI coordinates. It then grows a rect until
 * it covers every projected corner. OnGUI blends the two rects edge by edge using
 * RendererOrMeshBounds and draws the result as a box. GetScreenSpaceHeight uses only the mesh
 * path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScreenSpaceSize : MonoBehaviour
{
    public GameObject target;
    public Camera cam;
    /// <summary>
    /// At 0 the drawn box uses the renderer rect and at 1 the mesh rect. Values in between
    /// interpolate each edge linearly.
    /// </summary>
    [Range(0.0f, 1.0f)] public float RendererOrMeshBounds;

    public Rect GetScreenSpaceRectFromRendererBounds(GameObject go, Camera cam)
    {
        if (go == null || cam == null)
            return Rect.zero;

        Renderer[] rs = go.GetComponentsInChildren<Renderer>();
        // Seeds the box with the first renderer's world-space bounds, then grows it with
        // Encapsulate to include every other renderer found in the children.
        Bounds compoundBounds = rs[0].bounds;
        for (var i = 1; i < rs.Length; i++)
        {
            compoundBounds.Encapsulate(rs[i].bounds);
        }

        var extents = compoundBounds.extents;
        List<Vector2> outersCorners = new List<Vector2>();
        // x, y and z each take -1 and then 1. That gives the eight corners at center ± extents.
        for (var x = -1; x < 2; x += 2)
        {
            for (var y = -1; y < 2; y += 2)
            {
                for (var z = -1; z < 2; z += 2)
                {
                    var v3 = compoundBounds.center + new Vector3(extents.x * x, extents.y * y, extents.z * z);
                    var screenBoundVec3 = cam.WorldToScreenPoint(v3);
                    // Screen points have a bottom-left origin, while GUI rects use a top-left
                    // origin. For example, at a screen height of 1080 a projected y of 100 becomes
                    // 980.
                    screenBoundVec3.y = Screen.height - screenBoundVec3.y;
                    outersCorners.Add(screenBoundVec3);
                }
            }
        }

        // The rect starts at the first corner with size 1. Setting xMin, xMax, yMin or yMax moves
        // only that edge, so CheckExtent widens the rect, and it never gets smaller than 1 by 1.
        Rect screenSpaceRect = new Rect(outersCorners[0].x, outersCorners[0].y, 1, 1);
        Action<Vector2> CheckExtent = (vec) =>
        {
            if (vec.x < screenSpaceRect.xMin)
                screenSpaceRect.xMin = vec.x;
            if (vec.x > screenSpaceRect.xMax)
                screenSpaceRect.xMax = vec.x;
            if (vec.y < screenSpaceRect.yMin)
                screenSpaceRect.yMin = vec.y;
            if (vec.y > screenSpaceRect.yMax)
                screenSpaceRect.yMax = vec.y;
        };

        outersCorners.ForEach(CheckExtent);
        return screenSpaceRect;
    }

    public Rect GetScreenSpaceRectFromMeshBounds(GameObject go, Camera cam)
    {
        if (go == null || cam == null)
            return Rect.zero;

        var meshFilters =  new List<MeshFilter>(go.GetComponentsInChildren<MeshFilter>());
        // Filters without a mesh are removed so that sharedMesh.bounds can be read on every
        // remaining entry.
        meshFilters.RemoveAll(delegate(MeshFilter filter) { return filter.sharedMesh == null ; });

        Bounds compoundBounds = meshFilters[0].sharedMesh.bounds;
        // Mesh bounds are in local space. Only the center is moved to world space, and it goes
        // through the root go.transform rather than each child's own transform.
        compoundBounds.center = go.transform.TransformPoint(compoundBounds.center);
        for (var i = 1; i < meshFilters.Count; i++)
        {
            Bounds nextBounds = meshFilters[i].sharedMesh.bounds;
            nextBounds.center = go.transform.TransformPoint(nextBounds.center);
            compoundBounds.Encapsulate(nextBounds);
        }
        var extents = compoundBounds.extents;
        // After merging, the extents are scaled by the root's localScale; rotation is not applied
        // to them. Extents of (1,2,1) with a scale of (2,2,2) become (2,4,2).
        extents.Scale(go.transform.localScale);
        List<Vector2> outersCorners = new List<Vector2>();
        for (var x = -1; x < 2; x += 2)
        {
            for (var y = -1; y < 2; y += 2)
            {
                for (var z = -1; z < 2; z += 2)
                {
                    var v3 = compoundBounds.center + new Vector3(extents.x * x, extents.y * y, extents.z * z);
                    var screenBoundVec3 = cam.WorldToScreenPoint(v3);
                    screenBoundVec3.y = Screen.height - screenBoundVec3.y;
                    outersCorners.Add(screenBoundVec3);
                }
            }
        }

        Rect screenSpaceRect = new Rect(outersCorners[0].x, outersCorners[0].y, 1, 1);
        Action<Vector2> CheckExtent = (vec) =>
        {
            if (vec.x < screenSpaceRect.xMin)
                screenSpaceRect.xMin = vec.x;
            if (vec.x > screenSpaceRect.xMax)
                screenSpaceRect.xMax = vec.x;
            if (vec.y < screenSpaceRect.yMin)
                screenSpaceRect.yMin = vec.y;
            if (vec.y > screenSpaceRect.yMax)
                screenSpaceRect.yMax = vec.y;
        };

        outersCorners.ForEach(CheckExtent);
        return screenSpaceRect;
    }

    public float GetScreenSpaceHeight(GameObject g, Camera cam)
    {
        var screenRect = GetScreenSpaceRectFromMeshBounds(g, cam);
        // Abs gives a positive pixel height whatever the order of the edges.
        return Mathf.Abs(screenRect.yMin - screenRect.yMax);
    }

    void OnDrawGizmos()
    {
    }

    void OnGUI()
    {
        var rectRenderer = GetScreenSpaceRectFromRendererBounds(target, cam);
        var rectMesh = GetScreenSpaceRectFromMeshBounds(target, cam);

        // For example, a renderer xMin of 100 and a mesh xMin of 140 at t = 0.25 give 110.
        rectRenderer.xMin = Mathf.Lerp(rectRenderer.xMin, rectMesh.xMin, RendererOrMeshBounds);
        rectRenderer.xMax = Mathf.Lerp(rectRenderer.xMax, rectMesh.xMax, RendererOrMeshBounds);

        rectRenderer.yMin = Mathf.Lerp(rectRenderer.yMin, rectMesh.yMin, RendererOrMeshBounds);
        rectRenderer.yMax = Mathf.Lerp(rectRenderer.yMax, rectMesh.yMax, RendererOrMeshBounds);

        GUI.Box(rectRenderer, string.Empty);
    }
}
