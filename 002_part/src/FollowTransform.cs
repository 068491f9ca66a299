using UnityEngine;

public class FollowTransform : MonoBehaviour
{
	public Transform targetTransform;

	private Transform thisTransform;

	// Use this for initialization
	void Start ()
	{
		thisTransform = transform;
	}

	// Update is called once per frame
	void LateUpdate ()
	{
		// Runs in LateUpdate so this frame's movement of the target is already applied.
		if (targetTransform != null)
			thisTransform.position = targetTransform.position;
	}
}
