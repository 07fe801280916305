using UnityEngine;

/// <summary>
/// The player's input in this frame, worked out by Tools each frame: a release of the mouse or a
/// touch, the swipe it ends, and the shape of the screen.
/// </summary>
public class InputControl {

    // A drag over this many pixels is a swipe; a shorter one is a tap.
    private const float swipeLength = 10.0f;

    public bool up;
    public bool down;
    public bool left;
    public bool right;
    public bool mouseup;
    /// <summary>
    /// Where the last release was, in screen pixels.
    /// </summary>
    public Vector3 position;
    public TypeAspectRatio AspectRatio;

    private Vector3 pressPosition;

    public void Update()
    {
        Reset();

        float ratio = (float)Screen.width / Screen.height;
        if (ratio < (4.0f / 3.0f + 3.0f / 2.0f) / 2.0f) AspectRatio = TypeAspectRatio.Aspect4x3;
        else if (ratio < (3.0f / 2.0f + 16.0f / 9.0f) / 2.0f) AspectRatio = TypeAspectRatio.Aspect3x2;
        else AspectRatio = TypeAspectRatio.Aspect16x9;

        if (Input.GetMouseButtonDown(0)) pressPosition = Input.mousePosition;
        if (!Input.GetMouseButtonUp(0)) return;

        mouseup = true;
        position = Input.mousePosition;
        // Screen y grows upward, so a drag up is up.
        Vector3 drag = position - pressPosition;
        if (drag.magnitude <= swipeLength) return;
        if (Mathf.Abs(drag.x) > Mathf.Abs(drag.y))
        {
            if (drag.x > 0) right = true;
            else left = true;
        }
        else
        {
            if (drag.y > 0) up = true;
            else down = true;
        }
    }

    public void Reset()
    {
        up = false;
        down = false;
        left = false;
        right = false;
        mouseup = false;
    }
}
