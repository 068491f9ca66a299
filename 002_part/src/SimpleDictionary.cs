/*
 * Empty component with no fields or behaviour.
 */
using System;
using UnityEngine;
[Serializable()]
public class SimpleDictionary : MonoBehaviour
{
	public SimpleDictionary ()
	{}

	public virtual void  Main ()
	{}
}
