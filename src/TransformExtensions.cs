/*
 * Extension methods that rotate a transform about z so that its chosen local axis points at a
 * target in the xy plane.
 */
using UnityEngine;

public static class TransformExtensions
{
    public static void LookAt2D(this Transform self, Transform target, Vector2 forward) {
        LookAt2D(self, target.position, forward);
    }

    public static void LookAt2D(this Transform self, Vector3 target, Vector2 forward) {
        var diffPoint = GetForwardDiffPoint(forward);
        var dir = target - self.position;
        var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
        // With forward up and the target straight to the right, atan2 gives 0 and the result is
        // -90 degrees, which turns local up to face right.
        self.rotation = Quaternion.AngleAxis(angle - diffPoint, Vector3.forward);
    }

    static float GetForwardDiffPoint(Vector2 forward) {
        if (Vector2.up.Equals(forward)) {
            return 90;
        }
        else if (Vector2.right.Equals(forward)) {
            return 0;
        }
        else if (Vector2.down.Equals(forward)) {
            return -90;
        }
        else if (Vector2.left.Equals(forward)) {
            return 180;
        }

        // Any vector other than the four unit directions is treated like right, with no offset.
        return 0;
    }
}
