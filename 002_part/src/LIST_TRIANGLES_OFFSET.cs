/*
 * Triangle index offsets: each back section spans 54 entries, each frame section 6, ending at
 * TOTAL 180.
 */
using System;

[Serializable]
public enum LIST_TRIANGLES_OFFSET
{
    BACK_UP = 0,
    BACK_MIDDLE = 54,
    BACK_DOWN = 108,
    FRAME_UP = 162,
    FRAME_MIDDLE = 168,
    FRAME_DOWN = 174,
    TOTAL = 180
}
