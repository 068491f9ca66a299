/*
 * Applies 1000 damage, with no source, to any active Player or Enemy entering the trigger.
 */
using UnityEngine;
using System;

[Serializable]
public class DeathCubeScript : MonoBehaviour
{
    public virtual void  OnTriggerEnter(Collider hit)
    {
        if (hit.gameObject.active)
            if (hit.tag == "Enemy" || hit.tag == "Player")
            {
                var ArHealth = (BallHealthSystem) hit.gameObject.GetComponent(typeof(BallHealthSystem));
                ArHealth.ApplyDamage(1000, null);
            }
    }
	public virtual void Main() {}
}
