/*
 * Polls Unity's legacy input once per frame and turns it into events and readable fields for other
 * components. Key and mouse button events are raised first, and then WASD and mouse movement are
 * refreshed. Handlers running during those events therefore still see the previous frame's WASD
 * and mouse values. Start locks and hides the cursor, and SetIAbilityKey binds abilities to the 1
 * key.
 */
using UnityEngine;
using System;
public class Player_Input : MonoBehaviour
{
    /// <summary>
    /// Each axis is -1, 0 or 1, and opposite keys held together cancel to 0.
    /// </summary>
    [HideInInspector] public Vector2Int WASD;
    [HideInInspector] public bool mouseLeftButtonDown;
    [HideInInspector] public bool mouseRightButtonDown;
    [HideInInspector] public bool shiftButtonDown;

    /// <summary>
    /// Mouse axis values for the current frame, read by the controller for camera turning.
    /// </summary>
    [HideInInspector] public float mouseDeltaX { get; private set; }
    [HideInInspector] public float mouseDeltaY { get; private set; }

    public event EventHandler OnLeftClickDown;
    public event EventHandler OnRightClickDown;
    public event EventHandler OnRightClickUp;
    public event EventHandler OnSpacebarDown;
    public event EventHandler OnShiftKeyDown;
    public event EventHandler OnShiftKeyUp;
    public event EventHandler OnXKeyDown;
    public event EventHandler OnAlpha1Down;
    private void Start()
    {
        //Lock And Hide Cursor
        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;
    }

    private void Update()
    {
        // Order matters: events fire before WASD and mouse values are updated.
        CheckKeyboardButtons();
        CheckAlphaButtons();
        CheckMouseButtons();
        UpdateWASDInput();
        UpdateMouseInput();
    }




    private void CheckAlphaButtons()
    {
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            OnAlpha1Down?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Only the 1 key is handled; for any other key the ability is not bound.
    /// </summary>
    public void SetIAbilityKey(KeyCode key, IAbility ability)
    {
        if (key == KeyCode.Alpha1)
        {
            OnAlpha1Down += ability.OnKeyPressed;
        }
    }

    private void CheckKeyboardButtons()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            OnSpacebarDown?.Invoke(this, EventArgs.Empty);
        }

        if (Input.GetKeyDown(KeyCode.LeftShift))
        {
            OnShiftKeyDown?.Invoke(this, EventArgs.Empty);
        }

        if (Input.GetKeyUp(KeyCode.LeftShift))
        {
            OnShiftKeyUp?.Invoke(this, EventArgs.Empty);
        }

        // Held state, unlike the down and up events above, which fire on a single frame.
        if (Input.GetKey(KeyCode.LeftShift))
        {
            shiftButtonDown = true;
        }
        else
        {
            shiftButtonDown = false;
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            OnXKeyDown?.Invoke(this, EventArgs.Empty);
        }
    }

    private void CheckMouseButtons()
    {
        if (Input.GetMouseButtonDown(1))
        {
            OnRightClickDown?.Invoke(this, EventArgs.Empty);
            // Set after the event, so a handler of that event still reads the old value.
            mouseRightButtonDown = true;
        }

        if (Input.GetMouseButtonUp(1))
        {
            OnRightClickUp?.Invoke(this, EventArgs.Empty);
            mouseRightButtonDown = false;
        }


        if (Input.GetMouseButtonDown(0))
        {
            OnLeftClickDown?.Invoke(this, EventArgs.Empty);
        }

        if (Input.GetMouseButton(0))
        {
            mouseLeftButtonDown = true;
        }
        else
        {
            mouseLeftButtonDown = false;
        }
    }

    private void UpdateWASDInput()
    {
        // Reset every frame, so released keys clear.
        WASD = Vector2Int.zero;

        if (Input.GetKey(KeyCode.W))
        {
            WASD.y += 1;
        }
        if (Input.GetKey(KeyCode.S))
        {
            WASD.y -= 1;
        }

        if (Input.GetKey(KeyCode.D))
        {
            WASD.x += 1;
        }

        if (Input.GetKey(KeyCode.A))
        {
            WASD.x -= 1;
        }


    }

    private void UpdateMouseInput()
    {
        // Input.GetAxis on the Mouse axes gives the movement since the last frame, scaled by the
        // input settings.
        mouseDeltaX = Input.GetAxis("Mouse X");
        mouseDeltaY = Input.GetAxis("Mouse Y");
    }
}
