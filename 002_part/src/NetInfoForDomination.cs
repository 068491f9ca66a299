/*
 * Domination data for networked bots. Awake caches the bot's health system, AI component and
 * network manager. GetMyPartners builds an Array of the NetInfoForDomination components on the
 * objects in the network manager's list for this bot's team.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;

[Serializable]
public class NetInfoForDomination : BaseInfoForDomination
{
	private NetworkManager NM = null;
    
    public override void Awake()
    {
        healthSystem = (BallHealthSystem)gameObject.GetComponent(typeof(BallHealthSystem));
        aiComponent = (NetAI)gameObject.GetComponent(typeof(NetAI));
        
        NM = (NetworkManager)FindObjectOfType(typeof(NetworkManager));
    }
    
    public override Array GetMyPartners()
    {
        Array ua = new Array();
        
        GameObject[] allTeam = NM.getTargetsObjectsForTeam(healthSystem.teamNumber);
        
        for( int i = 0; i < allTeam.Length; i++ )
        {
            // Null slots are skipped. An object without the component still adds a null entry.
            if( allTeam[i] == null )
                continue;
            NetInfoForDomination x = (NetInfoForDomination)allTeam[i].GetComponent(typeof(NetInfoForDomination));
            ua.Add(x);
        }
        
        return ua;
    }

    public override void Main () 
    {
	}
}
