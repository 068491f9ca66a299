/*
 * Moves a player ball each physics step from two joysticks. The move joystick's position plus
 * gravity is scaled by the fixed time step and movement speed, then passed to the ball's
 * CharacterController. The ball then faces either the rotate joystick's current target or its own
 * movement direction. Start must run before FixedUpdate and Update, because it caches the
 * controller and health component they use.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PlayerRelativeControl : MonoBehaviour
{
	public Transform warBall;
	public JoystickMove moveJoystick;
	public JoystickRotate1 rotateJoystick1;
	
	private int framesPerSecond;
	private float fpsTimer;
	
	public bool stopMoving;
	public ShootInformation shoot;
	
	private Vector3 enemyTransformPosition;
	private bool enemyWasFind = false;
	
	private AIManager AIM;
	public Vector2 crossPosition;
		
	public static bool isAccelerometr;
	
	private Vector2 oldRotatePosition;
	
	private int FUIteration = 0;
			
	public virtual void Start()
	{	
		oldRotatePosition = Vector2.zero;
		// Starts at (0, 1), so wasJoystickChanged reports true for every position other than (0,
		// 1).
		oldRotatePosition.y = 1f;
		
		crossPosition = Vector2.zero;
		
		fpsTimer = 0;
		framesPerSecond = 0;
		
		shoot = null;
		
		BaseAIManager.SetHalosForBall(warBall, GamePlayOptions.playerTeamNumber);
		
		AIM = FindObjectOfType(typeof(AIManager)) as AIManager;
		ballHealthSys = warBall.gameObject.GetComponent(typeof(BallHealthSystem)) as BallHealthSystem;
		character = warBall.gameObject.GetComponent(typeof(CharacterController)) as CharacterController;
	}
	
	public virtual void changeCrossPosition()
	{
		var v2Temp = new Vector2(warBall.forward.x,warBall.forward.z);
		crossPosition = v2Temp;
	}
	
	public virtual bool wasJoystickChanged(Vector2 newRotatePosition)
	{
		return !(oldRotatePosition ==newRotatePosition);
	}
	
	
	public virtual void OnEndGame()
	{
		enabled = false;
	}
		
	public virtual void FixedUpdate()
	{
		if (stopMoving || warBall == null)
		{
			return;
		}
		
		Vector2 torqueVector = moveJoystick.position;
		Vector3 direction = new Vector3();
		
		if (torqueVector.x !=0 || torqueVector.y != 0)
			direction = new Vector3(torqueVector.x, 0, torqueVector.y);
		
		// Gravity is added even when the joystick is idle, so the controller keeps pulling the
		// ball down.
		direction += Physics.gravity;
		
		// For example, (1, -9.81, 0) with a step of 0.02 and a speed of 5 becomes (0.1, -0.981,
		// 0).
		direction *= Time.fixedDeltaTime * GamePlayOptions.playerMovementSpeed;
		
		
		character.Move(direction);
		Transform target = null;
		if ((target = rotateJoystick1.currentTarget) != null)
			warBall.LookAt(target.position);
		else
			warBall.LookAt(new Vector3(warBall.position.x + torqueVector.x, warBall.position.y, warBall.position.z + torqueVector.y));
	}
	
	public virtual void Update()
	{
		// While godMode is set, 100 health is added every frame.
		if (godMode)
			ballHealthSys.AddHealth(100f);
	}
	
	public virtual void Main(){}

    public bool godMode;   
	
	private BallHealthSystem ballHealthSys;
	
	private CharacterController character; 
	
	public float additionalYForce = 0f;
	
	
}
