/*
 * Samples the pointer once per frame into static fields (screen and world position, plus press,
 * hold and release of the primary button), so other scripts read one shared snapshot. Debug builds
 * add right-click to destroy a limb and the U key to unlock content.
 */
using UnityEngine;

public class ManagerInput : MonoBehaviour
{
    public static ManagerInput instance;

    public static Vector2 screenPoint;
    public static Vector2 worldPoint;

    public static bool hasTap;
    public static bool hasHold;
    public static bool hasRelease;

    public GameObject joystick;
    public float joystickForce;
    public GameObject joystickDrag;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        screenPoint = Input.mousePosition;
        worldPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        hasTap = Input.GetMouseButtonDown(0);
        hasHold = Input.GetMouseButton(0);
        hasRelease = Input.GetMouseButtonUp(0);

        if (Debug.isDebugBuild)
        {
            if (Input.GetMouseButtonDown(1))
            {
                // The ray starts at z = -10 and points along +z, hitting only colliders on the
                // Limb layer.
                Vector3 origin = new Vector3(worldPoint.x, worldPoint.y, -10f);
                int layermask = 1 << LayerMask.NameToLayer("Limb");
                RaycastHit2D hit = Physics2D.Raycast(origin, Vector3.forward, Mathf.Infinity, layermask);
                if (hit.collider)
                {
                    Limb limb = hit.collider.GetComponent<Limb>();
                    // Deals damage equal to the limb's full health.
                    limb.Damage(hit.point, limb.health);
                }
            }

            if (Input.GetKeyDown(KeyCode.U))
            {
                ManagerContent.instance.Unlock();
            }
        }
    }

    public void EnableJoystick()
    {
        joystick.SetActive(true);
    }

    public void DisableJoystick()
    {
        joystick.SetActive(false);
    }
}
