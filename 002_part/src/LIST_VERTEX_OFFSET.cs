/*
 * Vertex offsets: each back section spans 16 vertices, each frame section 4, ending at TOTAL 60.
 */
using System;

[Serializable]
public enum LIST_VERTEX_OFFSET
{
    BACK_UP = 0,
    BACK_MIDDLE = 16,
    BACK_DOWN = 32,
    FRAME_UP = 48,
    FRAME_MIDDLE = 52,
    FRAME_DOWN = 56,
    TOTAL = 60
}
