/*
 * Drives the local player's ball from two on-screen joysticks in fixed steps. FixedUpdate moves
 * the CharacterController by the move stick mapped onto the x-z plane plus gravity. It then turns
 * warBall toward the rotate stick's current target or, without one, along the move direction.
 * Setting stopMoving or clearing warBall halts both, and OnEndGame disables the component so
 * FixedUpdate stops being called.
 */
using System;
using UnityEngine;

[Serializable]
public class NetPlayerRelativeControl : MonoBehaviour
{
    public Transform warBall;
    public CharacterController character;

    public JoystickMove moveJoystick;
    public JoystickRotate1 rotateJoystick;

    public bool stopMoving = false;
    public ShootInformation shoot = null;

    private Vector3 enemyTransformPosition;
    private bool enemyWasFind = false;

    public Vector2 crossPosition = Vector2.zero;

    public static bool isAccelerometr = false;

    private Vector2 oldRotatePosition = Vector2.zero;

    private int FUIteration = 0;

    public float additionalYForce;

    public NetPlayerRelativeControl() {}

    public virtual void Start()
    {
        oldRotatePosition = Vector2.zero;
        oldRotatePosition.y = 1;
        crossPosition = Vector2.zero;
        shoot = null;
    }

    public virtual void changeCrossPosition()
    {
        // Only the horizontal part of the ball's forward is kept, and it is not normalized after
        // dropping y.
        crossPosition = new Vector2(
            warBall.forward.x,
            warBall.forward.z
        );
    }

    public virtual bool wasJoystickChanged(Vector2 newRotatePosition)
    {
        return (oldRotatePosition != newRotatePosition) ? true : false;
    }

    public virtual void OnEndGame()
    {
        enabled = false;
    }

    public virtual void FixedUpdate()
    {
        if (stopMoving || warBall == null)
            return; //don't move player during dialog and after dead

        Vector2 position = moveJoystick.position;
        Vector3 curVelocity = Vector3.zero;
        if (position.x != 0 || position.y != 0)
        {
            curVelocity = new Vector3(position.x, 0, position.y);
        }
        curVelocity += Physics.gravity;
        // Gravity is scaled by the movement speed as well: stick (1,0), gravity (0,-9.81,0), step
        // 0.02 and speed 5 give a move of (0.1,-0.981,0).
        curVelocity *= Time.fixedDeltaTime * GamePlayOptions.playerMovementSpeed;

        character.Move(curVelocity);

        Transform target = rotateJoystick.currentTarget;

        if (target != null)
        {
            warBall.LookAt(target.position);
        }
        else
        {
            warBall.LookAt(new Vector3(warBall.position.x + position.x, warBall.position.y, warBall.position.z + position.y));
        }
    }

    public virtual void Update()
    {
    }
}
