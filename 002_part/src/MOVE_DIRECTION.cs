/*
 * Serializable enum with HORISONTAL 1 and VERTICAL 2; no member has the default value 0.
 */
using System;

[Serializable]
public enum MOVE_DIRECTION
{
    HORISONTAL = 1,
    VERTICAL = 2
}
