/*
 * Draws a rope sprite stretched between this object and ropeEnd, which Start attaches to the
 * joint's connected body at its connected anchor. LateUpdate sets the local y scale to the gap
 * divided by the parent's world y scale, turns the sprite toward ropeEnd, and hides it when the
 * two ends are within 0.15 units. Update hides the whole rope once ropeEnd's parent goes inactive.
 */
using UnityEngine;

public class Rope : MonoBehaviour {
	
	public HingeJoint2D joint;
    public Transform ropeEnd;
    SpriteRenderer sr;

    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        transform.localPosition = Vector2.zero;
        ropeEnd.parent = joint.connectedBody.transform;
        ropeEnd.localPosition = joint.connectedAnchor;
    }
    void Update()
    {
        // Destroy if parent is inactive
        if (!ropeEnd.parent.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
    void LateUpdate()
    {
        if (Vector2.Distance(transform.position, ropeEnd.position) > 0.15f)
        {
            Vector3 currentScale = transform.localScale;
            Vector2 firstPoint =  ropeEnd.position;
            Vector2 secondPoint = transform.position;
            float distance = (firstPoint - secondPoint).magnitude;
            float normalizedDistance = distance / transform.parent.lossyScale.y;

            if (secondPoint.x < firstPoint.x)
            {
                // A negative y scale mirrors the sprite when this end lies left of ropeEnd.
                currentScale.y = -normalizedDistance;
            }
            else
            {
                currentScale.y = normalizedDistance;
            }

            transform.localScale = currentScale;

            transform.LookAt(ropeEnd.position, Vector3.zero);
            Vector3 currentRotation = transform.eulerAngles;
            currentRotation.x = 0;
            currentRotation.y = 180;
            currentRotation.z -= 90;
            transform.eulerAngles = currentRotation;

            transform.localEulerAngles = new Vector3(0, 0, -transform.localEulerAngles.z);

            if (!sr.enabled)
            {
                sr.enabled = true;
            }

        }
        else if (sr.enabled)
        {
            sr.enabled = false;
        }
    }
}
