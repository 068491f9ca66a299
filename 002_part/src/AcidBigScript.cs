/*
 * Each frame, damages every living, active target whose 2D distance to one of several sphere
 * centres is less than that sphere's radius, at damageInSecond per second scaled by frame time.
 * Offline, the targets come from AIManager's list. Online, they come from the network manager's
 * team 0 list, and the networked damage call is used in place of a coroutine.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class AcidBigScript : MonoBehaviour 
{
	public Transform[] sphereCenters;
	/// <summary>
	/// sphereRadiuses[i] is the radius for sphereCenters[i], so this array needs at least as many
	/// entries as sphereCenters.
	/// </summary>
	public float[] sphereRadiuses;
	
	public float damageInSecond;
	
	public AcidBigScript()
	{
		// At 50 fps each frame deals 20 × 0.02 = 0.4 damage.
		damageInSecond = 20;
	}
	
	public virtual void Update () 
	{
		Transform[] targetsObjects = null;
		
		if( !NetworkOptions.isNetworkGame )
        {
            targetsObjects = AIManager.targetsObjects;
            
            if( targetsObjects == null )
                return;
        }
        else
        {
            GameObject[] bots = GameSingleton.NM.getTargetsObjectsForTeam(0);
            
            if(bots == null)
                return;
                
            // Null bots are dropped here, so the built-in array holds only live transforms.
            Array tmpListTr = new Array();
            
            for( int i = 0; i < bots.Length; i++ )
        	if( bots[i] != null )
        	    tmpListTr.Add(bots[i].transform);
        		
    		targetsObjects = tmpListTr.ToBuiltin(typeof(Transform)) as Transform[];
        }
		
		foreach( Transform ta in targetsObjects )
		{
		    // The loop does not stop after a hit, so a target inside two overlapping spheres is
		    // damaged twice in one frame.
		    for( int i = 0; i < sphereCenters.Length; i++ )
		    {
		        if(BaseAStarAlgorythm.DistanceIn2D(ta.position,sphereCenters[i].position) < sphereRadiuses[i])
		        {
		            BallHealthSystem bhs = (BallHealthSystem)ta.gameObject.GetComponent(typeof(BallHealthSystem));
				    
				    if( bhs.healthPoints <= 0 || !ta.gameObject.active )
					    continue;
					    
				    if(NetworkOptions.isNetworkGame)
				        bhs.NetApplyDamage(damageInSecond*Time.deltaTime, Vector3.zero, NetworkViewID.unassigned, true);
				    else
				        bhs.StartCoroutine(bhs.ApplyDamage(damageInSecond*Time.deltaTime, null, true));
		        }
		    }
		}
	}
}
