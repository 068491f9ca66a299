/*
 * Wires a bot's BallHealthSystem and AI component in Awake, and returns AIManager.redPlayers as
 * partners for team 1 and AIManager.bluePlayers for any other team.
 */
using UnityEngine;
using UnityScript.Lang;
using System;
using Boo.Lang;

[Serializable]
public class InfoForDomination : BaseInfoForDomination
{	
	public virtual void Awake() {
		healthSystem = (BallHealthSystem) this.gameObject.GetComponent(typeof(BallHealthSystem));
		aiComponent = (BaseAI) this.gameObject.GetComponent(typeof(AI));
	}
	public override UnityScript.Lang.Array GetMyPartners()
	{
		if (healthSystem.teamNumber != 1)
		{
			return new UnityScript.Lang.Array(AIManager.bluePlayers);
		}
		else
		{
			return new UnityScript.Lang.Array(AIManager.redPlayers);
		}
	}
	public override void Main() {}
}
