/*
 * Empty component with no fields or behaviour.
 */
using System;
using UnityEngine;
[Serializable()]
public class DataBaseInterface : MonoBehaviour
{
    public DataBaseInterface ()
    {
    }

    public virtual void  Main ()
    {}
    }
