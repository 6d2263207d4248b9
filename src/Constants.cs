/*
 * Holds the game board width that Player uses to limit sideways movement.
 */
using UnityEngine;

public static class Constants
{
    public static float GAME_BOARD_WIDTH = 5.8604f;
}
