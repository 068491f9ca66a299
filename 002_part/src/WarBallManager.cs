/*
 * Prepares and revives the player's ball in an offline match. Awake finds PlayerRelativeControl on
 * this object and replaces the ball's BodyTemp placeholder with the body prefab chosen by the
 * player icon index. It also picks a matching blood prefab and spawns the selected bonus prefab,
 * or the default one if none is selected. RespawnScript calls Rebirth after placing the ball, and
 * it reactivates the ball unless the static endOfGame flag is set.
 */
using UnityEngine;

public class WarBallManager : UnityEngine.MonoBehaviour
{
	private PlayerRelativeControl PRC;
	public GameObject defaultBonusPrafab=null;
	
	public GameObject[] bodyPrefabs;

	public GameObject[] bloodPrefabs;

	/// <summary>
	/// Maps each icon index to one of four blood prefabs; an index above 9 leaves bloodAnim
	/// unchanged. PRC must already be set, which Awake does before calling this.
	/// </summary>
	public void setBloodPrefab ( int bodyIndex  )
	{
		switch (bodyIndex)
		{	
		case 0 :
	
			BallHealthSystem particles = (BallHealthSystem) PRC.warBall.GetComponent(typeof(BallHealthSystem));			
			particles.bloodAnim = bloodPrefabs[1];
			
		break;
		
			case 1 :
	
			BallHealthSystem particles2 = (BallHealthSystem) PRC.warBall.GetComponent(typeof(BallHealthSystem));			
			particles2.bloodAnim = bloodPrefabs[2];
			
		break;
		
			case 2 :
	
			BallHealthSystem particles3 = (BallHealthSystem) PRC.warBall.GetComponent(typeof(BallHealthSystem));			
			particles3.bloodAnim = bloodPrefabs[3];
			
		break;
		
			case 3 :
	
			BallHealthSystem particles4 = (BallHealthSystem) PRC.warBall.GetComponent(typeof(BallHealthSystem));			
			particles4.bloodAnim = bloodPrefabs[0];
			
		break;
			case 4 :
	
			BallHealthSystem particles5 = (BallHealthSystem) PRC.warBall.GetComponent(typeof(BallHealthSystem));			
			particles5.bloodAnim = bloodPrefabs[2];
			
		break;
			case 5 :
	
			BallHealthSystem particles6 = (BallHealthSystem) PRC.warBall.GetComponent(typeof(BallHealthSystem));			
			particles6.bloodAnim = bloodPrefabs[2];
			
		break;
			case 6 :
	
			BallHealthSystem particles7 = (BallHealthSystem) PRC.warBall.GetComponent(typeof(BallHealthSystem));			
			particles7.bloodAnim = bloodPrefabs[2];
			
		break;
			case 7 :
	
			BallHealthSystem particles8 = (BallHealthSystem) PRC.warBall.GetComponent(typeof(BallHealthSystem));			
			particles8.bloodAnim = bloodPrefabs[3];
			
		break;
			case 8 :
	
			BallHealthSystem particles9 = (BallHealthSystem) PRC.warBall.GetComponent(typeof(BallHealthSystem));			
			particles9.bloodAnim = bloodPrefabs[3];
			
		break;
			case 9 :
	
			BallHealthSystem particles10 = (BallHealthSystem) PRC.warBall.GetComponent(typeof(BallHealthSystem));			
			particles10.bloodAnim = bloodPrefabs[1];
			
		break;
		}
	
	}
	
	public static bool endOfGame;
	
	public void Awake () 
	{
		// Keeps the game running when the window loses focus.
		Application.runInBackground = true;
		endOfGame = false;
		
		PRC = (PlayerRelativeControl) gameObject.GetComponent(typeof(PlayerRelativeControl));
	 
		int ballIndex = GUIManagerMainScene.GetPlayerIcon();
		
		setBloodPrefab (ballIndex);
		
		// The new body takes the placeholder's position before the placeholder is destroyed.
		// Naming the new child "Body" lets the later lookups of Body/fx_* find it.
		Transform tempBody = PRC.warBall.Find ("BodyTemp");
		GameObject ballBody = (GameObject) Object.Instantiate(bodyPrefabs[ballIndex], tempBody.position, bodyPrefabs[ballIndex].transform.rotation);
		Object.Destroy (tempBody.gameObject);
		
		ballBody.transform.parent = PRC.warBall;
		ballBody.name = "Body";
				
		// The chosen bonus persists in GamePlayOptions, and the default fills it only when nothing
		// has been chosen.
		if(GamePlayOptions.currentBonusPrefab == null)	GamePlayOptions.currentBonusPrefab = defaultBonusPrafab;
		if(GamePlayOptions.currentBonusPrefab != null) Instantiate(GamePlayOptions.currentBonusPrefab, GamePlayOptions.currentBonusPrefab.transform.position, GamePlayOptions.currentBonusPrefab.transform.rotation);
		else Debug.Log("ERROR!!! Bonus wasn't instantiated");
	}
	
	public void Rebirth ()
	{
		if(endOfGame == true) return;
		
		PRC.warBall.gameObject.SetActiveRecursively(true);
		PRC.warBall.gameObject.layer = LayerMask.NameToLayer("BallLayer");
		
		AIManager.refreshTargetObjects(PRC.warBall, false);
		
		// Unfreezes movement and the rotation joystick, then resets health and the weapon before
		// the fade plays 0.7 units above the ball.
		PRC.stopMoving = false;
		PRC.rotateJoystick1.stopMoving = false;
		
		BallHealthSystem healthScript = (BallHealthSystem) PRC.warBall.GetComponent(typeof(BallHealthSystem));
		healthScript.Initialize();

		healthScript.playerWeapon.Rebirth();
		
		GameSingleton.FM.CreateFade (PRC.warBall.position + new Vector3(0, 0.7f,0), PRC.warBall);
	}
}
