/*
 * Serializable enum of six values; DOM_INITIALL_VALUE is 5, outside the 0 to 4 range of the
 * others.
 */
using System;

[Serializable]
public enum DOMINATION_TYPES
{
    DOM_INITIALL_VALUE = 5,
    DOM_EAT = 0,
    DOM_GO_TO_POINT = 1,
    DOM_CONTROL_POINT = 2,
    DOM_REACH_CONTROL_POINT = 3,
    DOM_ERROR = 4
}
