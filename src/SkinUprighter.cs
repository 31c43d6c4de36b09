/*
 * Holds a skin at the local position and rotation it had at Start, restoring them after each
 * frame's updates while it has a parent. Once unparented, as DestroyLimb does with skins, it moves
 * freely.
 */
using UnityEngine;

public class SkinUprighter : MonoBehaviour
{
    Vector3 originalPosition;
    Quaternion originalRotation;

    void Start()
    {
        originalPosition = transform.localPosition;
        originalRotation = transform.localRotation;
    }

    void LateUpdate()
    {
        if (transform.parent)
        {
            if (transform.localPosition != originalPosition)
            {
                transform.localPosition = originalPosition;
            }

            if (transform.localRotation != originalRotation)
            {
                transform.localRotation = originalRotation;
            }
        }
    }
}
