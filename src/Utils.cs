/*
 * Converts the mouse position to world space through the main camera, with z zero.
 */
using UnityEngine;

public static class Utils {
    public static Vector3 getWorldTouchPosition()
    {
        Vector2 mouseWorldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        return mouseWorldPos;
    }
}
