/*
 * Serializable enum of six phases for touch, move and zoom, implicitly valued 0 to 5.
 */
using System;

[Serializable]
public enum MODE
{
    WAIT_FOR_FIRST_TOUCH,
    WAIT_FOR_SECOND_TOUCH,
    MOVE,
    END_MOVE,
    ZOOM,
    END_ZOOM
}
