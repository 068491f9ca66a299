/*
 * Makes a ball look as if it rolls along its path. Each frame it checks how far the object has
 * moved since the last recorded position. Once that is more than 0.1 units, it turns the object's
 * right axis across the horizontal heading and spins it on its local x axis.
 */
using System;
using UnityEngine;

[Serializable]
public class BallRotateAnimation : MonoBehaviour
{
    private Vector3 lastPosition;
    public float rotSpeed;

    private float currentAngle;

    public BallRotateAnimation() {}

    public virtual void Start()
    {
        lastPosition = transform.position;
        currentAngle = 0;
        // Start replaces any inspector value with 340 degrees per second.
        rotSpeed = 340;
    }

    public virtual void Update()
    {
        if (Vector3.Distance(lastPosition, transform.position) > 0.1f)
        {
            Vector3 newForward = transform.position - lastPosition;
            // lastPosition only moves once the threshold is passed, so small steps add up over
            // several frames.
            lastPosition = transform.position;
            newForward.y = 0;
            newForward.Normalize();

            Vector3 newRight = Vector3.zero;

            // Rotating the heading a quarter turn about y gives the right axis: heading (0,0,1)
            // gives right (1,0,0).
            newRight.z = -newForward.x;
            newRight.x = newForward.z;

            // Straight up or down movement has no heading, so the current one is kept.
            if (newRight == Vector3.zero)
                newRight = transform.right;
            transform.right = newRight;

            // The angle grows by the same amount however far the ball went; at 0.02 s per frame
            // that is 6.8 degrees.
            currentAngle += rotSpeed * Time.deltaTime;

            if (currentAngle > 360)
                currentAngle = currentAngle - 360;

            float assignAngle = currentAngle;

            Quaternion quaternion = transform.rotation;

            Vector3 vectorV = quaternion.eulerAngles;
            vectorV.x = assignAngle;
            quaternion.eulerAngles = vectorV;

            transform.rotation = quaternion;
        }
    }
}
