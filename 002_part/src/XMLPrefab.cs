/*
 * Holds one level XML TextAsset for XMLManager's prefab list.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class XMLPrefab : MonoBehaviour
{
	public TextAsset @file;

	public virtual void Main()
	{
	}

}
