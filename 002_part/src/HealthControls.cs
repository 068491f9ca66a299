/*
 * Rounds a health or armor value up to a whole number, so 2.1 becomes 3, and hands it to SetHealth
 * or SetArmor on GameElements.@object.
 */
using System;
using UnityEngine;

[Serializable]
public class HealthControls : MonoBehaviour
{
    public GUITexture healthCircle;
    public GUITexture ammoCircle;

    public HealthControls() {}

    public virtual void changeHealthCircleColor(float healthPoints)
    {
        GameElements.@object.SetHealth((int)Mathf.Ceil(healthPoints));
    }

    public virtual void changeAmmoCircleColor(float ammoPoints)
    {
        GameElements.@object.SetArmor((int)Mathf.Ceil(ammoPoints));
    }
}
