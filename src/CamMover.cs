/*
 * Makes the camera rig follow the player ball after each frame's movement: the rig slides along z
 * only, and a child mover rises with a share of the ball's height. At higher jump levels the field
 * of view also widens with height.
 */
using UnityEngine;

public class CamMover : MonoBehaviour
{
    public GameObject playerBall;
    public GameObject camVerticalMover;
    public Camera cam;

    float zMov, yMov, xMov;

    public static bool mustRotCamAxisUp;
    public static bool mustResetCamAxis;
    float heightFactor;

    public Transform lookAtTarget;
    float camFov;

    // Use this for initialization
    void Start()
    {
        yMov = 0;
        zMov = 0;
        camFov = cam.fieldOfView;
        mustRotCamAxisUp = false;
        mustResetCamAxis = false;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        if(Player.ballJumpLevel > 1)
        {
            // Jump level 3 gives 0.6, and any level above 4 is held at 0.8. The view widens by 0.6
            // degrees per unit of ball height.
            heightFactor = Mathf.Clamp(Player.ballJumpLevel, 2f, 4f) * 0.2f;
            cam.fieldOfView = camFov + playerBall.transform.position.y * 0.6f;
        }
        else
        {
            heightFactor = 0;
            cam.fieldOfView = camFov;
        }
        
        yMov = playerBall.transform.position.y * heightFactor;

        zMov = playerBall.transform.position.z;

        transform.position = new Vector3(0f, 0f, zMov);
        camVerticalMover.transform.localPosition = new Vector3(0f, yMov, 0f);
        //point the device cam to lookatpoint
        cam.transform.LookAt(lookAtTarget);
    }
}
