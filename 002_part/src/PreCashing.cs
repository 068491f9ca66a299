/*
 * On start, instantiates one copy of each listed object at the fixed position (200, 100, 0).
 */
using System;
using UnityEngine;
[Serializable()]
public class PreCashing : MonoBehaviour
{
	public GameObject[] cashObjects;

	public PreCashing ()
	{
	}

	public virtual void  Start ()
	{
		foreach (GameObject g in cashObjects)
		{
			Instantiate(g, new Vector3(200.0f, 100.0f, 0.0f), g.transform.rotation);
		}
	}

	public virtual void  Main ()
	{}
}
