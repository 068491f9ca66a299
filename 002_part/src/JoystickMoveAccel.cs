/*
 * Each physics step, reads device tilt into a 2D stick value, swapping the axes, dropping small
 * readings and doubling the rest.
 */
using System;
using UnityEngine;

[Serializable]
public class JoystickMoveAccel : MonoBehaviour {
    public Vector2 position;
    public float deathzone;
    public float koefficient;

    public JoystickMoveAccel() {
        deathzone = 0.1f;
        koefficient = 2f;
    }

    public virtual void FixedUpdate() {
        position.x = Input.acceleration.y;
        position.y = -Input.acceleration.x;
        if (Mathf.Abs(position.x) < deathzone)
            position.x = 0f;
        if (Mathf.Abs(position.y) < deathzone)
            position.y = 0f;
        // Scaling comes after the dead-zone test and nothing is clamped, so a 0.05 reading gives 0
        // and 0.3 gives 0.6.
        position *= koefficient;
    }
}
