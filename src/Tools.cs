using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A general tools class meant to simply large repetitive tasks.
/// </summary>
/// 
public class Tools : MonoBehaviour
{
    // Given a transform, it uses it to search through all of its children to find objects which match the
    // given name exactly, including or excluding inactive objects according to the includeInactive boolean,
    // and returns the first instance
    public static Transform FindByExactName(Transform transform, string name, bool includeInactive = false)
    {
        // Returns null when nothing matches. GetComponentsInChildren includes the root itself, so
        // the root can match too.
        Transform returnTransform = null;
        Transform[] transforms = transform.GetComponentsInChildren<Transform>(includeInactive);

        foreach (Transform t in transforms)
        {
            // Order is depth-first from the root, so the first match found is the shallowest one
            // along that walk.
            if (t.name == name)
            {
                returnTransform = t;
                break;
            }
        }

        return returnTransform;
    }

    // Given a transform, it uses it to search through all of its children to find objects which contain the
    // given name exactly, including or excluding inactive objects according to the includeInactive boolean,
    // and returns the first instance
    public static Transform FindByRoughName(Transform transform, string name, bool includeInactive = false)
    {
        Transform returnTransform = null;
        Transform[] transforms = transform.GetComponentsInChildren<Transform>(includeInactive);

        foreach (Transform t in transforms)
        {
            // Contains is case-sensitive. An empty name matches everything, so the root is
            // returned.
            if (t.name.Contains(name))
            {
                returnTransform = t;
                break;
            }
        }

        return returnTransform;
    }

    // Given a transform, it uses it to search through all of its children to find objects which contain the
    // given name exactly, including or excluding inactive objects according to the includeInactive boolean,
    // and returns a list of all matches
    public static List<Transform> FindAllByRoughName(Transform transform,
        string name, bool includeInactive = false)
    {
        // Never returns null; when nothing matches, the list is empty.
        List<Transform> returnTransforms = new List<Transform>();
        Transform[] transforms = transform.GetComponentsInChildren<Transform>(includeInactive);

        foreach (Transform t in transforms)
        {
            if (t.name.Contains(name))
            {
                returnTransforms.Add(t);
            }
        }

        return returnTransforms;
    }

    // Calculates and returns the intersection between two vectors
    public static Vector2 GetIntersectionPoint(Vector2 A1, Vector2 A2, Vector2 B1, Vector2 B2)
    {
        // Cross product of the two direction vectors. It is 0 when the lines are parallel, which
        // makes mu Infinity or NaN.
        float crossProduct = (B2.x - B1.x) * (A2.y - A1.y) - (B2.y - B1.y) * (A2.x - A1.x);
        // mu is the position along line B, where 0 is B1 and 1 is B2. Values outside 0 to 1 still
        // return a point, because the lines are treated as infinite, not as segments.
        float mu = ((A1.x - B1.x) * (A2.y - A1.y) - (A1.y - B1.y) * (A2.x - A1.x)) / crossProduct;
        return new Vector2(B1.x + (B2.x - B1.x) * mu, B1.y + (B2.y - B1.y) * mu);
    }
}
