/*
 * Rotates a point about a pivot by an angle in degrees: it shifts the pivot to the origin, applies
 * the standard 2D rotation, then shifts back.
 */
using UnityEngine;

public class Calc
{
    public static Vector2 RotatePoint(Vector2 pivot, Vector2 point, float angle)
    {
        angle *= Mathf.Deg2Rad;
        float sin = Mathf.Sin(angle);
        float cos = Mathf.Cos(angle);
        point.x -= pivot.x;
        point.y -= pivot.y;
        float rotatedX = point.x * cos - point.y * sin;
        float rotatedY = point.x * sin + point.y * cos;
        rotatedX += pivot.x;
        rotatedY += pivot.y;
        
        return new Vector2(rotatedX, rotatedY);
    }
}
