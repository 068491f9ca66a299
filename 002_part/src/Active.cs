/*
 * Switches the GameObject.active flag on one object, on an object and all its descendants, or on
 * all descendants but not the object itself. The Set overloads take a GameObject, Transform or
 * Component and all reach the owning GameObject's flag. The recursive overloads walk the Transform
 * hierarchy, whose enumerator yields direct children, calling themselves on each child with force
 * set.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Active
{
	public static void Set(GameObject gameObject, bool value)
	{
		gameObject.active=value;
	}

	public static void Set(Transform transform, bool value)
	{
		transform.gameObject.active=value;
	}

	public static void Set(Component component, bool value)
	{
		component.gameObject.active=value;
	}

	public static void SetRecursive(Component component, bool value)
	{
		SetRecursive(component, value, false);
	}

	public static void SetRecursive(Component component, bool value, bool force)
	{
		// Only the root can short-circuit: if it already has the value and force is false, nothing
		// changes even when descendants differ, so pass force true to push the value down anyway.
		if (component.gameObject.active == value && !force) return;
		Set(component, value);
		{
			IEnumerator enumerator = component.transform.GetEnumerator();
			while (enumerator.MoveNext()) {
				Transform transform = (Transform) enumerator.Current;
				// Children are always forced, so the whole subtree is set whatever each child's
				// current state.
				SetRecursive(transform, value, true);
			}
		}
	}

	public static void SetRecursive(GameObject gameObject, bool value)
	{
		SetRecursive(gameObject, value, false);
	}

	public static void SetRecursive(GameObject gameObject, bool value, bool force)
	{
		if (gameObject.active == value  && !force) return;
		Set(gameObject, value);
		{
			IEnumerator enumerator = gameObject.transform.GetEnumerator();
			while (enumerator.MoveNext()) {
				Transform transform = (Transform) enumerator.Current;
				SetRecursive(transform, value, true);
			}
		}
	}

	public static void SetRecursive(Transform transform, bool value)
	{
		SetRecursive(transform, value, false);
	}

	public static void SetRecursive(Transform transform, bool value, bool force)
	{
		if (transform.gameObject.active == value && !force) return;
		Set(transform, value);
		{
			IEnumerator enumerator = transform.GetEnumerator();
			while (enumerator.MoveNext()) {
				Transform child = (Transform) enumerator.Current;
				SetRecursive(child, value, true);
			}
		}
	}

	public static void SetChildren(GameObject gameObject, bool value)
	{
		{
			IEnumerator enumerator = gameObject.transform.GetEnumerator();
			while (enumerator.MoveNext()) {
				Transform child = (Transform) enumerator.Current;
				// Non-forced call: a child already at the target value is skipped together with
				// its whole subtree.
				SetRecursive(child, value);
			}
		}
	}

	public static void SetChildren(Transform transform, bool value)
	{
		{
			IEnumerator enumerator = transform.GetEnumerator();
			while (enumerator.MoveNext()) {
				Transform child = (Transform) enumerator.Current;
				SetRecursive(child, value);
			}
		}
	}
}
