/*
 * Builds a rotation from an angle in degrees and an axis: x, y and z become the axis times the
 * sine of half the angle, and w becomes its cosine.
 */
using UnityEngine;

public static class QuaternionExtension {
    public static Quaternion RotateAround(Quaternion old, float angle, Vector3 axis) {
        float radians = angle * Mathf.Deg2Rad;
        float sinHalf = Mathf.Sin(radians / 2);
        float cosHalf = Mathf.Cos(radians / 2);

        // Axis components equal to zero keep the old quaternion's values instead. The axis is used
        // as given, without normalizing.
        old.x = axis.x != 0 ? axis.x * sinHalf : old.x;
        old.y = axis.y != 0 ? axis.y * sinHalf : old.y;
        old.z = axis.z != 0 ? axis.z * sinHalf : old.z;
        old.w = cosHalf;

        return old;
    }
}
