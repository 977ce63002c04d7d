/*
 * Keeps an object facing the selected player camera and shows a child object only while that
 * camera's GameObject is active. The camera is chosen once in Start. Update then switches between
 * following and disabled as the camera becomes active or inactive.
 */
using UnityEngine;

public class Look_At_Camera : MonoBehaviour
{
    private enum State
    {
        FOLLOW,
        DISABLED
    }

    /// <summary>
    /// Starts as FOLLOW, the enum's first value.
    /// </summary>
    private State state;

    public Camera_Ref.PlayerCameras camera;
    private GameObject targetCamera;

    [SerializeField] private GameObject lookObject;
    // Start is called before the first frame update
    void Start()
    {
        switch (camera)
        {
            case Camera_Ref.PlayerCameras.FOLLOW:
                targetCamera = Camera_Ref.Follow_Camera;
                break;
            case Camera_Ref.PlayerCameras.AIMING:
                targetCamera = Camera_Ref.Aiming_Camera;
                break;
        }
    }
    public void Update()
    {
        switch (state)
        {
            case State.FOLLOW:
                transform.LookAt(targetCamera.transform);
                // activeSelf reads only the camera object's own flag, so a camera hidden through
                // an inactive parent still counts as active.
                if (!targetCamera.activeSelf)
                {
                    state = State.DISABLED;
                    lookObject.SetActive(false);
                }
                break;
            case State.DISABLED:
                if (targetCamera.activeSelf)
                {

                    state = State.FOLLOW;
                    lookObject.SetActive(true);
                }
                break;
        }
    }
}
