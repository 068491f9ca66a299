/*
 * Moves players and bots standing in this pad's trigger to the connected point, 0.4 units above
 * it. Entering restarts the countdown and plays a sound; a player is moved through FadeManager's
 * fade coroutine once the countdown runs out, while a bot is moved at once on every OnTriggerStay
 * call. After each move the AI manager is told, except during network warm-up.
 */
using UnityEngine;


//
// Teleport between two points.
//

[System.Serializable]
public class TeleportScript : MonoBehaviour {
	/// <summary>
	/// Seconds a player must stay in the trigger before being moved; copied into
	/// currentTimeInterval on entry.
	/// </summary>
	public float timeOfTransfer;
	public float currentTimeInterval;
	public PointScript associatedRoundPoint;
	public PointScript connectedPoint;
	BaseAI AICompForBotTurningMovement;
	
	FadeManager fadeManager;
	
	public TeleportScript() {
		
	}
	
	public virtual void Start() {
		// Looked up once here; OnTriggerStay uses it on every transfer.
		fadeManager = (FadeManager)UnityEngine.Object.FindObjectOfType( typeof(FadeManager) );
	}
	
	public virtual void OnTriggerEnter(Collider hit)
	{
		if (  hit.tag == "Player"  || hit.tag == "Enemy" )
        {
			UnityEngine.Object.Instantiate(GameSingleton.SM.inTeleport, transform.position, Quaternion.identity); //sound
			currentTimeInterval = timeOfTransfer;
    	}
	}
	
	
	
	public virtual void OnTriggerStay(Collider hit)
	{
		if(hit.tag == "Player")
		{
			// In a network game only the instance whose network view owns this player counts down
			// and starts the move.
			if (NetworkOptions.isNetworkGame == false || hit.gameObject.networkView.isMine == true)
			{
				currentTimeInterval -= Time.deltaTime;
				
				if(currentTimeInterval < 0)
				{
					fadeManager.StartCoroutine(fadeManager.CreateFadeAndMove(this.transform.position + new Vector3(0, 1.5f, 0), hit.transform, new Vector3(connectedPoint.transform.position.x, connectedPoint.transform.position.y + 0.4f, connectedPoint.transform.position.z)));
					
					if((NetworkOptions.isNetworkGame == false || NetworkOptions.inWarmUp == false))
					{
						GameSingleton.AIM.TargetWasTeleported(hit.transform, transform.position);
					}
					// The countdown restarts at 2 seconds rather than timeOfTransfer; without it
					// the value stays below zero and a new fade-and-move would start on every
					// later frame the player remains in the trigger.
					currentTimeInterval = 2;
				}
			}
			return;
		}
		if(hit.tag == "Enemy")
		{
			// Bots have no countdown: on each frame in the trigger a bot is moved immediately and
			// its BaseAI translation halted.
			BaseAI tmp_BaseAI = (BaseAI)hit.transform.gameObject.GetComponent(typeof(BaseAI));
			fadeManager.CreateFade(this.transform.position + new Vector3(0, 1.5f, 0), hit.transform);
			UnityEngine.Object.Instantiate(GameSingleton.SM.inTeleport, hit.transform.position, Quaternion.identity); //sound
			hit.transform.position = new Vector3(connectedPoint.transform.position.x, connectedPoint.transform.position.y + 0.4f, connectedPoint.transform.position.z);
			UnityEngine.Object.Instantiate(GameSingleton.SM.outTeleport, hit.transform.position, Quaternion.identity); //sound
			tmp_BaseAI.StopTranslationForTeleport();
			if((NetworkOptions.isNetworkGame == false || NetworkOptions.inWarmUp == false))
			{
				GameSingleton.AIM.TargetWasTeleported(hit.transform, transform.position);
			}
		}
		
	}
}
