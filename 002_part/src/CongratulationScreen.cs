/*
 * Empty component: declares only an empty Main.
 */
using UnityEngine;
using System;

[Serializable]
public class CongratulationScreen : MonoBehaviour
{
	public virtual void Main() {}
}
