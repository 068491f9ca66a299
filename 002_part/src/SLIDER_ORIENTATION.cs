/*
 * Serializable enum with VERTICAL 0 and HORISONTAL 1, unlike MOVE_DIRECTION's 2 and 1.
 */
using System;

[Serializable]
public enum SLIDER_ORIENTATION
{
    VERTICAL,
    HORISONTAL
}
