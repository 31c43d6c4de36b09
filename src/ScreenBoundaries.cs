#pragma warning disable 0649

using UnityEngine;

/// <summary>
/// Controls the collider borders around the screen.
/// </summary>
public class ScreenBoundaries : MonoBehaviour
{
    // Top boundary
    [SerializeField]
    private Transform topBoundary;
    // Left boundary
    [SerializeField]
    private Transform leftBoundary;
    // Right boundary
    [SerializeField]
    private Transform rightBoundary;

    // If set, all the boundaries will be offset by the set amounts
    public bool enableOffset = false;

    // Dictates how much space is at the top of the screen that
    // the top boundary needs to be lowered by
    public float topOffset = 0;

    // Dictates how much space is at the side of the screen that
    // the side walls need to be pulled in by
    public float sidesOffset = 0;

    // Stores instance for retrieval during gameplay
    public static ScreenBoundaries instance;

    // Stores boundary colliders
    public static Collider2D topCollider;
    public static Collider2D leftCollider;
    public static Collider2D rightCollider;

    private void Awake()
    {
        // Later scripts read these statics, so this Awake must run before theirs; a second
        // ScreenBoundaries in the scene replaces the stored instance.
        instance = this;

        // The top boundary is optional; left and right are not, and GetComponent on them throws if
        // either is unassigned.
        if (topBoundary)
        {
            topCollider = topBoundary.GetComponent<Collider2D>();
        }

        leftCollider = leftBoundary.GetComponent<Collider2D>();

        rightCollider = rightBoundary.GetComponent<Collider2D>();
    }

    // Always keep the borders at the edge of the screen,
    // incase the window is ever resized in the editor
    private void LateUpdate()
    {
        if (topBoundary)
        {
            if (enableOffset)
            {
                // Offsets are in screen pixels, not world units. With topOffset 100 on a 1920-tall
                // screen, the wall sits at pixel row 1820.
                topBoundary.position = ConvertToWorld(Screen.width / 2, Screen.height - topOffset);
            }

            else
            {
                // Screen.width / 2 is integer division, so an odd width such as 1081 gives 540.
                topBoundary.position = ConvertToWorld(Screen.width / 2, Screen.height);
            }
        }

        if (enableOffset)
        {
            leftBoundary.position = ConvertToWorld(sidesOffset, Screen.height / 2);
        }

        else
        {
            leftBoundary.position = ConvertToWorld(0, Screen.height / 2);
        }

        if (enableOffset)
        {
            // The same sidesOffset pulls in both walls, so the play area stays centred.
            rightBoundary.position = ConvertToWorld(Screen.width - sidesOffset, Screen.height / 2);
        }

        else
        {
            rightBoundary.position = ConvertToWorld(Screen.width, Screen.height / 2);
        }
    }


    // Converts the given x and y position to world screen positions
    Vector2 ConvertToWorld(float x, float y)
    {
        // For an orthographic camera z has no effect on x and y. The returned Vector2 sets world z
        // to 0 when it is assigned to position.
        return Camera.main.ScreenToWorldPoint(new Vector2(x, y));
    }
}
