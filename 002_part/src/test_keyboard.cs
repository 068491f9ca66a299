/*
 * MonoBehaviour with no behaviour of its own; Main is empty.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class test_keyboard : MonoBehaviour
{

	public virtual void Main()
	{
	}

}
