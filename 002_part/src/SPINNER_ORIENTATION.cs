/*
 * Same members and values as SLIDER_ORIENTATION but a separate type, so converting needs a cast.
 */
using System;

[Serializable]
public enum SPINNER_ORIENTATION
{
    VERTICAL,
    HORISONTAL
}
