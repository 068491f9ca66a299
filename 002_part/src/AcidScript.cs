/*
 * An acid patch that, while isDamaging is set, damages each living target within
 * GamePlayOptions.acidDamageRadius every frame, and can destroy itself after timeToCleanUp
 * seconds. Start takes one snapshot of the target list: AIManager's list offline, the team 0 list
 * online, or an empty array. Update only checks targets from that snapshot. Enemy bots that are
 * hit start their turning movement. Hard bots are not damaged by acid they emitted, and damage is
 * credited to emmiter.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class AcidScript : MonoBehaviour 
{
	public float damageInSecond;
	public float timeToCleanUp;
	public bool isDamaging;
	
	public GameObject emmiter;
	
	private Transform[] targetsObjects;
	
	public AcidScript()
	{
		damageInSecond = 20;
		isDamaging = true;
	}
		
	public virtual void Start()
	{
		// Zero keeps the acid until something else removes it. Any other value schedules a single
		// DeleteObject call after that many seconds.
		if(timeToCleanUp != 0)
			Invoke("DeleteObject",timeToCleanUp);
		
		if( !NetworkOptions.isNetworkGame )
		{
		    targetsObjects = AIManager.targetsObjects;
		}
		else
		{
		    NetworkManager NM = GameSingleton.NM;
		    
		    GameObject[] bots = NM.getTargetsObjectsForTeam(0);
		    if( bots == null )
		        bots = new GameObject[0];
		    
		    // The array is sized to bots.Length so indexes match. Null bots leave null slots,
		    // which Update skips.
		    targetsObjects = (Transform[])new Array(bots.Length).ToBuiltin(typeof(Transform));
		    
            for( int i = 0; i < bots.Length; i++ )
            {
                GameObject bot = bots[i];
                if( bot != null )
                    targetsObjects[i] = bot.transform;
            }
                
		}
		
		// Guarantees Update loops over an empty array rather than a null one when AIManager has no
		// list.
		if( targetsObjects == null )
		    targetsObjects = (Transform[])new Array().ToBuiltin(typeof(Transform));
	}
	
	public virtual void DeleteObject () 
	{
		Destroy(gameObject);
	}
	
	public virtual void Update () 
	{
		if( !isDamaging )
			return;
		
		for( int i = 0; i < targetsObjects.Length; i++ )
		{
		    if( targetsObjects[i] == null || !targetsObjects[i].gameObject.active )
		        continue;
		        
			BallHealthSystem bhs = (BallHealthSystem)targetsObjects[i].gameObject.GetComponent(typeof(BallHealthSystem));
			if( bhs.healthPoints <= 0 )
				continue;
			
			// The range is the shared acidDamageRadius, not a per-patch value. A target exactly on
			// the radius is still damaged.
			if( BaseAStarAlgorythm.DistanceIn2D(transform.position,targetsObjects[i].position) > GamePlayOptions.acidDamageRadius)
				continue;
			
			if( targetsObjects[i].gameObject.tag == "Enemy" )
			{
				BaseAI script = (BaseAI)targetsObjects[i].gameObject.GetComponent(typeof(BaseAI));
			    // This runs before the emitter check below, so a hard bot standing in its own acid
			    // still starts turning.
			    if( !script.startTurningMovement )
			        script.StartTurningMovement();
			    
				// Only hard bots skip their own acid. Easy and medium emitters take damage from
				// it.
				if(script.BotComplexity == BOT_COMPLEXITY_TYPES.HARD_BOT)
				{
					if( targetsObjects[i].gameObject == emmiter )
						continue;
				}
			}
			
			if(NetworkOptions.isNetworkGame)
			    bhs.NetApplyDamage(damageInSecond*Time.deltaTime, Vector3.zero, emmiter == null ? NetworkViewID.unassigned : emmiter.networkView.viewID, true);
            else
				bhs.StartCoroutine(bhs.ApplyDamage(damageInSecond*Time.deltaTime,emmiter,true));
		}
	}
}
