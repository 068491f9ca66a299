/*
 * Marks balls entering or leaving this trigger with the zone's domination point. It writes the
 * point into NetInfoForDomination in network games and into InfoForDomination otherwise. Only
 * objects tagged Player or Enemy are handled, and each needs the matching component.
 */
using UnityEngine;
using System;

[Serializable]
public class DominationControlZone : MonoBehaviour
{
    public DominationPoint dominationPoint;

    public virtual void  OnTriggerEnter(Collider hit)
    {
        if (hit.tag == "Player" || hit.tag == "Enemy")
        {
            if (NetworkOptions.isNetworkGame)
            {
                var info = (NetInfoForDomination) hit.gameObject.GetComponent(typeof(NetInfoForDomination));
                info.controlPoint = dominationPoint;
            }
            else
            {
                var info = (InfoForDomination) hit.gameObject.GetComponent(typeof(InfoForDomination));
                info.controlPoint = dominationPoint;
            }
        }
    }

    public virtual void  OnTriggerExit(Collider hit)
    {
        if (hit.tag == "Player" || hit.tag == "Enemy")
        {
            if (NetworkOptions.isNetworkGame)
            {
                var info = (NetInfoForDomination) hit.gameObject.GetComponent(typeof(NetInfoForDomination));
                info.controlPoint = dominationPoint;
            }
            else
            {
                var info = (InfoForDomination) hit.gameObject.GetComponent(typeof(InfoForDomination));
                info.controlPoint = dominationPoint;
            }
        }
    }
	public virtual void Main() {}
}
