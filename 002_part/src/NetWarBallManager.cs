/*
 * Sets up and revives the local player's ball in a networked match. When this peer starts a server
 * or connects as a client, WarmUpStart network-instantiates the ball chosen by the player icon
 * index. It then wires that ball into the NetPlayerRelativeControl and HealthControls on this same
 * object and into the scene's FollowTransform. AfterWarmUp depends on that wiring to place the
 * ball, spawn bonuses and start the game timer. Rebirth runs as a coroutine for any ball, local or
 * remote, and reactivates it unless the static endOfGame flag is set. When a player disconnects,
 * the server removes that player's buffered RPCs and network objects.
 */
using UnityEngine;
using System.Collections;

public class NetWarBallManager : UnityEngine.MonoBehaviour
{
	public GameObject bonusesPrefab;		
	public GameObject[] warBallPrefabs;		
	
	/// <summary>
	/// Shared by all instances and reset to false in Awake; once it is true, Rebirth exits at once
	/// and no ball is revived.
	/// </summary>
	public static bool endOfGame;
	
	public GameObject DominationObject;
	
	public void Awake () 
	{
		endOfGame = false;
	}
	
	public IEnumerator Rebirth (GameObject newObject)
	{
		if(endOfGame == true) yield break;
		
		// Remote copies wait 0.8 s before they appear. Their three effect children are hidden
		// after activation, because SetActiveRecursively(true) also switches on every child.
		if (!newObject.networkView.isMine)
		{
			yield return new WaitForSeconds (0.8f);
			
			newObject.SetActiveRecursively(true);
			
			newObject.transform.Find ("Body").Find ("fx_shuriken").gameObject.active=false;
			newObject.transform.Find ("Body").Find ("fx_devil").gameObject.active=false;
			newObject.transform.Find ("Body").Find ("fx_god").gameObject.active=false;
		}
		else
		{
			newObject.SetActiveRecursively(true);
		}
		
		newObject.layer = LayerMask.NameToLayer("BallLayer");
		
		// The controls are read from this manager's object, not from the revived ball, and are
		// used below only when the ball is the local one.
		NetPlayerRelativeControl playerControl = (NetPlayerRelativeControl) gameObject.GetComponent(typeof(NetPlayerRelativeControl));
		
		BallHealthSystem healthScript = (BallHealthSystem) newObject.GetComponent(typeof(BallHealthSystem));
		healthScript.Initialize();
		
		// Only the owning peer unfreezes input, shows the fade 0.7 units above the ball and resets
		// the weapon.
		if(newObject.networkView.isMine)
		{
			playerControl.stopMoving = false;
			playerControl.rotateJoystick.stopMoving = false;
			
			FadeManager tempScript = (FadeManager) FindObjectOfType(typeof(FadeManager));
			tempScript.CreateFade (newObject.transform.position + new Vector3(0, 0.7f,0), newObject.transform);
			
			healthScript.playerWeapon.Rebirth();	
		}	
		
	}


	public void WarmUpStart ()
	{
		Debug.Log("In WarmUpStart");
		
		if(GamePlayOptions.isDominationGame) DominationObject.SetActiveRecursively(true);
		
		int ballIndex = GUIManagerMainScene.GetPlayerIcon();
		// The ball spawns at the origin with the prefab's own rotation in network group 0, and the
		// index must lie within warBallPrefabs. AfterWarmUp later moves it to its start position.
		GameObject ballObject = Network.Instantiate(warBallPrefabs[ballIndex], Vector3.zero, warBallPrefabs[ballIndex].transform.rotation, 0) as GameObject;
		
		BallHealthSystem healthScript = (BallHealthSystem) ballObject.GetComponent(typeof(BallHealthSystem));
		healthScript.healthControls = (HealthControls) gameObject.GetComponent(typeof(HealthControls));
		
		RigidAssign rigidScript;
		// The team halo is set only in team modes; in free-for-all the ball keeps whatever halo
		// the prefab has.
		if(GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch == true)
		{
			rigidScript = (RigidAssign) ballObject.GetComponent(typeof(RigidAssign));
			rigidScript.SetHaloToTeam(GamePlayOptions.playerTeamNumber);			
		}
		
		NetPlayerRelativeControl playerControl = (NetPlayerRelativeControl) gameObject.GetComponent(typeof(NetPlayerRelativeControl));
		playerControl.warBall = ballObject.transform;
		playerControl.character = (CharacterController) ballObject.GetComponent(typeof(CharacterController));
		playerControl.rotateJoystick.playerWeapon = healthScript.playerWeapon;
		playerControl.rotateJoystick.warBall = ballObject.transform;
		
		ballObject.transform.parent = transform;
		
		FollowTransform followTransformScript = (FollowTransform) FindObjectOfType(typeof(FollowTransform));
		followTransformScript.targetTransform = ballObject.transform;		
	}	
	
	public void AfterWarmUp ()
	{
		Instantiate(bonusesPrefab, bonusesPrefab.transform.position, bonusesPrefab.transform.rotation);
		
		NetPlayerRelativeControl playerControl = (NetPlayerRelativeControl) gameObject.GetComponent(typeof(NetPlayerRelativeControl));
		
		// Reads the warBall set by WarmUpStart, so WarmUpStart must run first.
		RigidAssign rigidScript = (RigidAssign) playerControl.warBall.gameObject.GetComponent(typeof(RigidAssign));
		rigidScript.SetInitiallPosition();
		
		if(GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch == true)
			rigidScript.SetHaloToTeam(GamePlayOptions.playerTeamNumber);
		
	
		// Only the server creates bots, so clients do not create duplicates.
		if(Network.isServer==true)
		{
			NetworkManager netManager = (NetworkManager) FindObjectOfType(typeof(NetworkManager));
			netManager.CreatingBotsInServer();
		}
		
		GameSingleton.FSS.StartGameTimer();
	}
	
	//************** NET COMMANDS	
	
	public void OnConnectedToServer()
	{
		WarmUpStart ();
	}
	
	public void OnServerInitialized()
	{
		WarmUpStart ();
	}
	
	public void OnPlayerDisconnected (NetworkPlayer player)
	{
		Debug.Log("Server destroying player");
		// Group 0 is the group WarmUpStart uses for Network.Instantiate, so the leaving player's
		// buffered instantiation is dropped and later joiners do not receive it.
		Network.RemoveRPCs(player, 0);
		Network.DestroyPlayerObjects(player);
	}
}
