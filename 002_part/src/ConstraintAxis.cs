/*
 * Serializable enum naming the X, Y and Z axes, implicitly valued 0 to 2.
 */
using System;

[Serializable]
public enum ConstraintAxis
{
    X,
    Y,
    Z
}
