/*
 * Turns left mouse button input into static touch events: press, per-frame drag deltas in world
 * units, release, and double-tap. A press over a UI element is ignored, so no drag starts from it.
 * A release counts as a click only when it is near the press in both space and time. Two such
 * clicks in a row within the allowed gap raise the double-touch event. Setting active to false
 * disables the component, which stops Update and so every event.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class InputController : MonoBehaviour
{
    /// <summary>
    /// This is compared against the squared world-space distance, which still amounts to a radius
    /// of one world unit.
    /// </summary>
    public const float MAX_DISTANCE_CAN_MOVE_AT_CLICK = 1f;
    public const float MAX_TIME_THAT_CAN_DETECT_AS_CLICK = 0.4f;
    public const float MAX_TIME_BETWEEN_CLICK = 0.4f;

    public static event Action OnTouchDown;
    public static event Action<Vector2> OnTouchDrag;
    public static event Action OnTouchUp;
    public static event Action OnDoubleTouch;

    public bool active
    {
        get
        {
            return enabled;
        }
        set
        {
            if (enabled != value)
            {
                enabled = value;
            }
        }
    }

    private bool isDragging = false;
    private Vector2 lastPostion = new Vector2();
    private Vector2 clickedPos = new Vector2();
    private int clickCount = 0;
    private float clickedUpTime;
    private float clickDownTime;
    private bool isDoubleClicked = false;

    void Update()
    {
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject())
        {
            isDragging = true;
            Vector2 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            lastPostion = mousePos;
            clickedPos = mousePos;
            // A stale count is cleared when the previous release was more than 0.4 s earlier. For
            // example, a release at 5.0 followed by a press at 5.5 starts counting afresh.
            if (clickCount > 0 && Time.time - clickedUpTime > MAX_TIME_BETWEEN_CLICK)
            {
                clickCount = 0;
            }
            
            clickDownTime = Time.time;
            if (OnTouchDown != null)
            {
                OnTouchDown();
            }
        }
        if (isDragging)
        {
            
            // This also runs on the press frame, where it yields a zero delta because lastPostion
            // was just set. On the release frame, the final delta is sent before the touch-up
            // event.
            Vector2 currMousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if (OnTouchDrag != null)
            {
                OnTouchDrag(currMousePos - lastPostion);
            }
            lastPostion = currMousePos;
        }
        if (isDragging && Input.GetMouseButtonUp(0))
        {
            clickedUpTime = Time.time;
            if (OnTouchUp != null)
            {
                OnTouchUp();
            }
            isDragging = false;
            Vector2 mouseUpPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            if ((clickedPos - mouseUpPos).sqrMagnitude < MAX_DISTANCE_CAN_MOVE_AT_CLICK &&
                (Time.time - clickDownTime) < MAX_TIME_THAT_CAN_DETECT_AS_CLICK)
            {
                clickCount++;
                // The count is reset after a double so that a third click begins a new pair.
                if (clickCount == 2)
                {
                    clickCount = 0;
                    if (OnDoubleTouch != null)
                    {
                        OnDoubleTouch();
                    }
                } 
            }
        }
    }
}
