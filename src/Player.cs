/*
 * Keeps the player on the board sideways. Drag deltas move a target x, which PlayerController
 * applies each physics step.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    public const float START_SPEED = 3.5f;

    [SerializeField]
    private PlayerController _controller;

    private Vector2 mBound;

    public PlayerController controller
    {
        get { return _controller; }
    }

    void Start ()
	{
	    // Each bound is half the board width less half the player's width. With a width of 5.8604
	    // and scale x 1, the bounds are -2.4302 and 2.4302.
	    mBound = new Vector2(-Constants.GAME_BOARD_WIDTH / 2f + transform.localScale.x / 2f, Constants.GAME_BOARD_WIDTH / 2f - transform.localScale.x / 2f);
	}

    void OnEnable()
    {
        InputController.OnTouchDrag += OnTouchDrag;
    }

    void OnDisable()
    {
        InputController.OnTouchDrag -= OnTouchDrag;
    }

    void OnTouchDrag(Vector2 delta)
    {
        var x = Mathf.Clamp(transform.position.x + delta.x, mBound.x, mBound.y);
        _controller.xPos = x;
    }
    void Update ()
    {
    }
}
