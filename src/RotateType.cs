/*
 * Lists which rotation axes apply: all three together, or one alone.
 */
using UnityEngine;

public enum RotateType
{
    ALL_XYZ = 0,
    X_ONLY,
    Y_ONLY,
    Z_ONLY,
}
