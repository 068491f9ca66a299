/*
 * A pickup item that applies health, armor, weapon, ammo or timed effects to a "Player" or "Enemy"
 * ball that enters its trigger, then removes itself so it can be spawned again later. Start picks
 * the nearest round point in 2D and maps typeOfBonuses to the name of the scene object that holds
 * this type's BonusRespawnScript. When a valid collider enters, OnTriggerEnter applies the effect
 * by type, spawns a pickup effect and calls DestroyBonus. In a network game DestroyBonus first
 * reports to the NetworkManager, then SimpleDestroyBonus updates BaseAIManager, queues the current
 * position with the respawner and destroys the object. Start must run before any destroy path,
 * because that path looks up the respawner by the name Start stores.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class BonusLogic : MonoBehaviour
{
    /// <summary>
    /// Set by OnTriggerEnter just before weaponProccessing or ammoProccessing reads it; both
    /// truncate it to int, so 25.7 adds 25.
    /// </summary>
    private float amountOfAddedBonuses;
    public string typeOfBonuses;
    public int weaponType;
    public PointScript associatedRoundPoint;
    public bool isNotVisibleForBots;
    public bool doNotRespawnOnStartup;
    private float currentTimeSum;
    /// <summary>
    /// Name passed to GameObject.Find to reach this type's respawner; it stays null if
    /// typeOfBonuses matches none of the strings in Start.
    /// </summary>
    private string respawnScriptName;
    /// <summary>
    /// Set just before Destroy, which Unity defers to the end of the frame, so further trigger
    /// events in that frame are ignored.
    /// </summary>
    private bool wasDestroyed;
    public virtual void Start()
    {
        wasDestroyed = false;
        // Looks the component up by its type name and removes it if present.
        Component component = gameObject.GetComponent("Halo");
        if (component != null)
            Destroy(component);
        // The nearest-point search runs only when the list exists, and it assumes the list has at
        // least one element because it starts from index 0.
        if (!RuntimeServices.EqualityOperator(RoundPointsManager.roundPointList, null))
        {
            associatedRoundPoint = RoundPointsManager.roundPointList[0];
            float num = BaseAStarAlgorythm.DistanceIn2D(transform.position, associatedRoundPoint.transform.position);
            // Only a strictly shorter distance replaces the current best, so ties keep the earlier
            // point: distances 3.0, 1.2, 1.2 choose index 1.
            for (int i = 1; i < RoundPointsManager.roundPointList.Length; i++)
            {
                float num2 = BaseAStarAlgorythm.DistanceIn2D(transform.position, RoundPointsManager.roundPointList[i].transform.position);
                if (!(num2 >= num))
                {
                    associatedRoundPoint = RoundPointsManager.roundPointList[i];
                    num = num2;
                }
            }

            // A nearest point more than 1.5 units away is still kept as the associated point; the
            // code only logs it.
            if (!(num <= 1.5f))
                Debug.Log("Don't find assoc point for bonus " + typeOfBonuses);
        }

        // The respawner object names do not always match the type strings, e.g. "Shortgun" maps to
        // "ShotgunRespawnScript", so a rename must keep the type string and the scene object name
        // in step.
        if (typeOfBonuses == "health")
        {
            respawnScriptName = "HealthRespawnScript";
        }
        else if (typeOfBonuses == "armor")
        {
            respawnScriptName = "ArmorRespawnScript";
        }
        else if (typeOfBonuses == "TommyGun")
        {
            respawnScriptName = "TommyGunRespawnScript";
        }
        else if (typeOfBonuses == "TommyGunAmmo")
        {
            respawnScriptName = "TommyGunAmmoRespawnScript";
        }
        else if (typeOfBonuses == "Shortgun")
        {
            respawnScriptName = "ShotgunRespawnScript";
        }
        else if (typeOfBonuses == "ShortgunAmmo")
        {
            respawnScriptName = "ShotgunAmmoRespawnScript";
        }
        else if (typeOfBonuses == "gGun")
        {
            respawnScriptName = "gGunRespawnScript";
        }
        else if (typeOfBonuses == "gGunAmmo")
        {
            respawnScriptName = "gGunAmmoRespawnScript";
        }
        else if (typeOfBonuses == "rocket")
        {
            respawnScriptName = "RocketRespawnScript";
        }
        else if (typeOfBonuses == "rocketAmmo")
        {
            respawnScriptName = "RocketAmmoRespawnScript";
        }
        else if (typeOfBonuses == "acid")
        {
            respawnScriptName = "AcidRespawnScript";
        }
        else if (typeOfBonuses == "acidAmmo")
        {
            respawnScriptName = "AcidAmmoRespawnScript";
        }
        else if (typeOfBonuses == "gravi")
        {
            respawnScriptName = "GraviRespawnScript";
        }
        else if (typeOfBonuses == "graviAmmo")
        {
            respawnScriptName = "GraviAmmoRespawnScript";
        }
        else if (typeOfBonuses == "plasma")
        {
            respawnScriptName = "PlasmaRespawnScript";
        }
        else if (typeOfBonuses == "quad")
        {
            respawnScriptName = "QuadRespawnScript";
        }
        else if (typeOfBonuses == "invul")
        {
            respawnScriptName = "InvulRespawnScript";
        }
        else if (typeOfBonuses == "taran")
        {
            respawnScriptName = "TaranRespawnScript";
        }

        // Sends the bonus straight through the normal destroy path, so it is queued for respawn
        // and appears only after that type's respawn interval; in a network game this also reports
        // the destruction.
        if (doNotRespawnOnStartup)
        {
            DestroyBonus();
            return;
        }

        // The clip setup runs only when the object has no Animation yet. It copies the clip from
        // the respawner's bonusPrefab, so the respawner object and its prefab's Animation must
        // both exist.
        var animation = (Animation) gameObject.GetComponent(typeof(Animation));
        if (animation == null)
        {
            animation = (Animation) gameObject.AddComponent(typeof(Animation));
            BonusRespawnScript bonusRespawnScript = null;
            GameObject respawnObject = GameObject.Find(respawnScriptName);
            if (respawnObject != null)
                bonusRespawnScript = (BonusRespawnScript) respawnObject.GetComponent(typeof(BonusRespawnScript));
            GameObject bonusPrefab = bonusRespawnScript.bonusPrefab;
            var animation2 = (Animation) bonusPrefab.GetComponent(typeof(Animation));
            // The clip is registered under "pingPong" and also set as the default clip, so
            // Play("pingPong") and playAutomatically refer to the same clip.
            animation.AddClip(animation2.clip, "pingPong");
            animation.clip = animation2.clip;
            animation.playAutomatically = true;
            animation.Play("pingPong");
        }
    }

    public virtual void SimpleDestroyBonus()
    {
        // The AI manager is updated while this transform is still alive, before Destroy.
        var baseAIManager = (BaseAIManager) FindObjectOfType(typeof(BaseAIManager));
        baseAIManager.refreshBonusesPositions(transform);
        BonusRespawnScript bonusRespawnScript = null;
        GameObject respawnObject = GameObject.Find(respawnScriptName);
        if (respawnObject != null)
            bonusRespawnScript = (BonusRespawnScript) respawnObject.GetComponent(typeof(BonusRespawnScript));
        // The respawner queues this position only if it matches one of the respawn points it
        // recorded in its Start; an unmatched position is ignored there.
        bonusRespawnScript.AddToRespawnQueue(transform.position);
        wasDestroyed = true;
        Destroy(this.gameObject);
    }

    public virtual void DestroyBonus()
    {
        // The network message carries only the tag and position, so other peers must identify the
        // bonus by those two values.
        if (Convert.ToBoolean(NetworkOptions.isNetworkGame))
        {
            var networkManager = (NetworkManager) FindObjectOfType(typeof(NetworkManager));
            networkManager.DestructBonus(gameObject.tag, transform.position);
        }

        SimpleDestroyBonus();
    }

    public virtual void weaponProccessing(int weapType, GameObject ballObject, BallHealthSystem playerHealthSystem)
    {
        WeaponScript weaponScript = null;
        BaseAI baseAI = null;
        // Expects a child named "Weapon" that carries a WeaponScript on the colliding ball.
        weaponScript =
            (WeaponScript) ballObject.transform.Find("Weapon").gameObject.GetComponent(typeof(WeaponScript));
        if (ballObject.tag == "Enemy")
        {
            baseAI = (BaseAI) ballObject.GetComponent(typeof(BaseAI));
            baseAI.increaseBonusesTakeAfterLastGo();
        }

        // The weapon is granted only if it is missing, and ammo is added in both cases. The bonus
        // is always consumed here, even when ammo is already full.
        if (!weaponScript.haveWeaponOfType(weapType))
            weaponScript.setHavingWeaponOfType(weapType);
        weaponScript.addAmmoToWeaponOfType((int) amountOfAddedBonuses, weapType);
        Instantiate(GameSingleton.SM.weaponTaking, transform.position, Quaternion.identity);
        DestroyBonus();
    }

    public virtual void ammoProccessing(int weapType, GameObject ballObject, BallHealthSystem playerHealthSystem)
    {
        WeaponScript weaponScript = null;
        BaseAI baseAI = null;
        weaponScript =
            (WeaponScript) ballObject.transform.Find("Weapon").gameObject.GetComponent(typeof(WeaponScript));
        // Unlike weapon pickups, a full ammo count returns before any change, so the bonus stays
        // in place and the enemy counter is not increased.
        if (weaponScript.isAmmoMaximumForType(weapType))
            return;
        weaponScript.addAmmoToWeaponOfType((int) amountOfAddedBonuses, weapType);
        if (ballObject.tag == "Enemy")
        {
            baseAI = (BaseAI) ballObject.GetComponent(typeof(BaseAI));
            baseAI.increaseBonusesTakeAfterLastGo();
        }

        Instantiate(GameSingleton.SM.ammoTaking, transform.position, Quaternion.identity);
        DestroyBonus();
    }

    public virtual void OnTriggerEnter(Collider triger)
    {
        // && binds tighter than ||, so the method returns if the bonus is already destroyed, if
        // the tag is neither "Player" nor "Enemy", or if an "Enemy" touches a bonus hidden from
        // bots.
        if (wasDestroyed ||
            triger.tag != "Player" && triger.tag != "Enemy" || triger.tag == "Enemy" && isNotVisibleForBots)
            return;
        // In a network game, only the instance that owns the colliding object's networkView
        // applies the pickup.
        if (Convert.ToBoolean(NetworkOptions.isNetworkGame) && !triger.networkView.isMine)
            return;
        BallHealthSystem ballHealthSystem = null;
        ballHealthSystem = (BallHealthSystem) triger.gameObject.GetComponent(typeof(BallHealthSystem));
        BaseAI baseAI = null;
        if (typeOfBonuses == "health")
        {
            // A ball at maximum health leaves the bonus untouched.
            if (ballHealthSystem.isHealthMaximum())
                return;
            amountOfAddedBonuses = GamePlayOptions.HealthAmount;
            ballHealthSystem.AddHealth(amountOfAddedBonuses);
            if (triger.gameObject.tag == "Enemy")
            {
                baseAI = (BaseAI) triger.gameObject.GetComponent(typeof(BaseAI));
                baseAI.increaseBonusesTakeAfterLastGo();
            }

            Instantiate(GameSingleton.SM.healthTaking, transform.position, Quaternion.identity);
            DestroyBonus();
            return;
        }

        if (typeOfBonuses == "armor")
        {
            // Armor is stored through the health system's ammo members, and a full value leaves
            // the bonus untouched.
            if (ballHealthSystem.isAmmoMaximum())
                return;
            amountOfAddedBonuses = GamePlayOptions.ArmorAmount;
            ballHealthSystem.AddAmmo(amountOfAddedBonuses);
            if (triger.gameObject.tag == "Enemy")
            {
                baseAI = (BaseAI) triger.gameObject.GetComponent(typeof(BaseAI));
                baseAI.increaseBonusesTakeAfterLastGo();
            }

            Instantiate(GameSingleton.SM.armorTaking, transform.position, Quaternion.identity);
            DestroyBonus();
            return;
        }

        if (typeOfBonuses == "TommyGun")
        {
            // The option arrays are indexed by weaponType - 1, while the weapon number passed on
            // is fixed per branch (2 to 8). For example, weaponType 2 reads index 1 and must agree
            // with the constant 2 for this to stay consistent.
            amountOfAddedBonuses = GamePlayOptions.AmountAmmoInWeapon[Convert.ToInt32(weaponType - 1)];
            weaponProccessing(2, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "TommyGunAmmo")
        {
            // The same weaponType - 1 index selects the per-pickup ammo amount from a separate
            // array.
            amountOfAddedBonuses = GamePlayOptions.AmountOfAddedAmmo[Convert.ToInt32(weaponType - 1)];
            ammoProccessing(2, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "Shortgun")
        {
            amountOfAddedBonuses = GamePlayOptions.AmountAmmoInWeapon[Convert.ToInt32(weaponType - 1)];
            weaponProccessing(3, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "ShortgunAmmo")
        {
            amountOfAddedBonuses = GamePlayOptions.AmountOfAddedAmmo[Convert.ToInt32(weaponType - 1)];
            ammoProccessing(3, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "gGun")
        {
            amountOfAddedBonuses = GamePlayOptions.AmountAmmoInWeapon[Convert.ToInt32(weaponType - 1)];
            weaponProccessing(4, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "gGunAmmo")
        {
            amountOfAddedBonuses = GamePlayOptions.AmountOfAddedAmmo[Convert.ToInt32(weaponType - 1)];
            ammoProccessing(4, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "rocket")
        {
            amountOfAddedBonuses = GamePlayOptions.AmountAmmoInWeapon[Convert.ToInt32(weaponType - 1)];
            weaponProccessing(5, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "rocketAmmo")
        {
            amountOfAddedBonuses = GamePlayOptions.AmountOfAddedAmmo[Convert.ToInt32(weaponType - 1)];
            ammoProccessing(5, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "acid")
        {
            amountOfAddedBonuses = GamePlayOptions.AmountAmmoInWeapon[Convert.ToInt32(weaponType - 1)];
            weaponProccessing(6, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "acidAmmo")
        {
            amountOfAddedBonuses = GamePlayOptions.AmountOfAddedAmmo[Convert.ToInt32(weaponType - 1)];
            ammoProccessing(6, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "gravi")
        {
            amountOfAddedBonuses = GamePlayOptions.AmountAmmoInWeapon[Convert.ToInt32(weaponType - 1)];
            weaponProccessing(7, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "graviAmmo")
        {
            amountOfAddedBonuses = GamePlayOptions.AmountOfAddedAmmo[Convert.ToInt32(weaponType - 1)];
            ammoProccessing(7, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "plasma")
        {
            amountOfAddedBonuses = GamePlayOptions.AmountAmmoInWeapon[Convert.ToInt32(weaponType - 1)];
            weaponProccessing(8, triger.gameObject, ballHealthSystem);
            return;
        }

        if (typeOfBonuses == "quad")
        {
            // Timed effects are never refused: the deactivation timer is scheduled first, then the
            // visual and flag are switched on.
            var component1 =
                (WeaponScript) triger.transform.Find("Weapon").gameObject.GetComponent(typeof(WeaponScript));
            component1.DeactivateQuadIn(GamePlayOptions.QuadTimeInterval);
            // Offline, the child effect under "Body" is enabled directly and the flag is set here.
            // Online, only SetFitchEffect is called and neither flag is set in this method.
            if (!Convert.ToBoolean(NetworkOptions.isNetworkGame))
            {
                triger.transform.Find("Body").Find("fx_devil").gameObject.active = true;
                component1.hasQuad = true;
            }
            else
            {
                ballHealthSystem.SetFitchEffect("fx_devil", true);
            }

            Instantiate(GameSingleton.SM.quadTaking, transform.position, Quaternion.identity);
            DestroyBonus();
            return;
        }

        if (typeOfBonuses == "taran")
        {
            // Works like quad, but the timer, flag and effect all live on the ball's health
            // system, not on the WeaponScript.
            ballHealthSystem.DeactivateTaranIn(GamePlayOptions.TaranTimeInterval);
            if (!Convert.ToBoolean(NetworkOptions.isNetworkGame))
            {
                triger.transform.Find("Body").Find("fx_shuriken").gameObject.active = true;
                ballHealthSystem.hasTaran = true;
            }
            else
            {
                ballHealthSystem.SetFitchEffect("fx_shuriken", true);
            }

            Instantiate(GameSingleton.SM.taranTaking, transform.position, Quaternion.identity);
            DestroyBonus();
            return;
        }

        if (typeOfBonuses == "invul")
        {
            // This is the last branch; a typeOfBonuses that matches no branch makes a trigger
            // entry do nothing.
            ballHealthSystem.DeactivateInvulIn(GamePlayOptions.InvulTimeInterval);
            if (!Convert.ToBoolean(NetworkOptions.isNetworkGame))
            {
                triger.transform.Find("Body").Find("fx_god").gameObject.active = true;
                ballHealthSystem.hasInvul = true;
            }
            else
            {
                ballHealthSystem.SetFitchEffect("fx_god", true);
            }

            Instantiate(GameSingleton.SM.invulTaking, transform.position, Quaternion.identity);
            DestroyBonus();
        }
    }

    public virtual void Main()
    {
    }
}
