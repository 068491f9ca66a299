/*
 * Respawns one bonus type at fixed points in the scene after a delay. Start maps typeOfBonus to a
 * respawn interval and a point tag, and records the positions of the tagged objects once.
 * BonusLogic calls AddToRespawnQueue with a removed bonus's position, which is matched to a point
 * index and queued with a timer of zero. Update advances each timer by the frame time; once a
 * timer reaches the interval it instantiates the prefab and a respawn effect at that point,
 * removes the entry and registers the new bonus with the AI manager.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BonusRespawnScript : MonoBehaviour
{
    public GameObject bonusPrefab;
    public string typeOfBonus;
    /// <summary>
    /// Seconds a queued point waits before its bonus reappears.
    /// </summary>
    private float respawnTimeInterval;

    /// <summary>
    /// Copied once in Start, so moving a marker object later does not change where bonuses appear.
    /// </summary>
    private Vector3[] RespawnPoints;
    private GameObject[] RespawnObjects;
    /// <summary>
    /// Parallel to timeOfNeedRespawnArray: index i in both lists is the same pending respawn, so
    /// they are always added to and removed from together.
    /// </summary>
    private UnityScript.Lang.Array needRespawnArray;
    private UnityScript.Lang.Array timeOfNeedRespawnArray;
    private BaseAIManager AIM;
    public virtual void Start()
    {
        if (typeOfBonus == "health")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForHealth;
            RespawnObjects = GameObject.FindGameObjectsWithTag("HealthRespawnPoint");
        }
        else if (typeOfBonus == "armor")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForArmor;
            RespawnObjects = GameObject.FindGameObjectsWithTag("ArmorRespawnPoint");
        }
        else if (typeOfBonus == "TommyGun")
        {
            // Weapon intervals use indices 1 to 7 and ammo intervals use indices 1 to 6, both in
            // the order TommyGun, Shortgun, gGun, rocket, acid, gravi, plasma.
            respawnTimeInterval = GamePlayOptions.RespawnTimeForWeapon[1];
            RespawnObjects = GameObject.FindGameObjectsWithTag("TommyGunRespawnPoint");
        }
        else if (typeOfBonus == "TommyGunAmmo")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForAmmo[1];
            RespawnObjects = GameObject.FindGameObjectsWithTag("TommyGunAmmoRespawnPoint");
        }
        else if (typeOfBonus == "Shortgun")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForWeapon[2];
            RespawnObjects = GameObject.FindGameObjectsWithTag("ShortgunRespawnPoint");
        }
        else if (typeOfBonus == "ShortgunAmmo")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForAmmo[2];
            RespawnObjects = GameObject.FindGameObjectsWithTag("ShortgunAmmoRespawnPoint");
        }
        else if (typeOfBonus == "gGun")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForWeapon[3];
            RespawnObjects = GameObject.FindGameObjectsWithTag("gGunRespawnPoint");
        }
        else if (typeOfBonus == "gGunAmmo")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForAmmo[3];
            RespawnObjects = GameObject.FindGameObjectsWithTag("gGunAmmoRespawnPoint");
        }
        else if (typeOfBonus == "rocket")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForWeapon[4];
            RespawnObjects = GameObject.FindGameObjectsWithTag("RocketRespawnPoint");
        }
        else if (typeOfBonus == "rocketAmmo")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForAmmo[4];
            RespawnObjects = GameObject.FindGameObjectsWithTag("RocketAmmoRespawnPoint");
        }
        else if (typeOfBonus == "acid")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForWeapon[5];
            RespawnObjects = GameObject.FindGameObjectsWithTag("AcidRespawnPoint");
        }
        else if (typeOfBonus == "acidAmmo")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForAmmo[5];
            RespawnObjects = GameObject.FindGameObjectsWithTag("AcidAmmoRespawnPoint");
        }
        else if (typeOfBonus == "gravi")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForWeapon[6];
            RespawnObjects = GameObject.FindGameObjectsWithTag("GraviRespawnPoint");
        }
        else if (typeOfBonus == "graviAmmo")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForAmmo[6];
            RespawnObjects = GameObject.FindGameObjectsWithTag("GraviAmmoRespawnPoint");
        }
        else if (typeOfBonus == "plasma")
        {
            respawnTimeInterval = GamePlayOptions.RespawnTimeForWeapon[7];
            RespawnObjects = GameObject.FindGameObjectsWithTag("PlasmaRespawnPoint");
        }
        else if (typeOfBonus == "quad")
        {
            respawnTimeInterval = GamePlayOptions.QuadRespawnTime;
            RespawnObjects = GameObject.FindGameObjectsWithTag("QuadRespawnPoint");
        }
        else if (typeOfBonus == "invul")
        {
            respawnTimeInterval = GamePlayOptions.InvulRespawnTime;
            RespawnObjects = GameObject.FindGameObjectsWithTag("InvulRespawnPoint");
        }
        else if (typeOfBonus == "taran")
        {
            respawnTimeInterval = GamePlayOptions.TaranRespawnTime;
            RespawnObjects = GameObject.FindGameObjectsWithTag("TaranRespawnPoint");
        }
        else
        {
            Debug.Log("typeOfBonus is undefined, and is " + typeOfBonus);
        }

        // With an unknown type no tag is searched, so Start returns here without creating the
        // queues or the point array.
        if (RespawnObjects == null)
            return;

        // Creates a Vector3 array of the same length; a null marker leaves its slot at the default
        // zero vector.
        RespawnPoints = new UnityScript.Lang.Array(RespawnObjects.Length).ToBuiltin(typeof(Vector3)) as Vector3[];

        for (var i = 0; i < RespawnObjects.Length; i++)
            if (RespawnObjects[i] != null)
                RespawnPoints[i] = RespawnObjects[i].transform.position;

        needRespawnArray = new UnityScript.Lang.Array();
        timeOfNeedRespawnArray = new UnityScript.Lang.Array();
        AIM = (BaseAIManager) FindObjectOfType(typeof(BaseAIManager));
    }

    /// <summary>
    /// Spawns the respawn effect first, then the bonus with the prefab's own rotation, and returns
    /// the bonus so the caller can register it.
    /// </summary>
    public virtual UnityEngine.Object instantiateNewBonus(Vector3 respPoint)
    {
        Instantiate(GameSingleton.SM.itemRespawn, respPoint, Quaternion.identity);
        return Instantiate(bonusPrefab, respPoint, bonusPrefab.transform.rotation);
    }

    public virtual void AddToRespawnQueue(Vector3 respawnPosition)
    {
        // Linear search for the point index; a position that matches no recorded point is silently
        // dropped.
        for (var i = 0; i < RespawnPoints.Length; i++)
            if (respawnPosition == RespawnPoints[i])
            {
                var enumerator = UnityRuntimeServices.GetEnumerator(needRespawnArray);
                while (enumerator.MoveNext())
                {
                    var num2 = RuntimeServices.UnboxInt32(enumerator.Current);
                    // An index already waiting is logged and not queued again, so a point never
                    // has two pending respawns.
                    if (i != num2)
                        continue;
                    Debug.Log("DUPLICATING OF BONUS RESPAWN FIND!!!!");
                    return;
                }

                needRespawnArray.Add(i);
                timeOfNeedRespawnArray.Add(0f);
                // Stops after the first match, so duplicate marker positions use only the lowest
                // index.
                break;
            }
    }

    public virtual void Update()
    {
        if (needRespawnArray.length > 0)
        {
            var i = 0;
            // On a respawn the entry is removed without advancing i, so the next entry shifts into
            // i and is checked in the same frame.
            while (i < needRespawnArray.length)
            {
                var num2 = RuntimeServices.UnboxSingle(timeOfNeedRespawnArray[i]);
                // The timer is compared before it is increased. With an interval of 10, a timer of
                // 9.99 and a frame time of 0.02, it becomes 10.01 this frame and the bonus spawns
                // on the next frame.
                if (num2 >= respawnTimeInterval)
                {
                    var gameObject =
                        (GameObject) instantiateNewBonus(RespawnPoints[
                            RuntimeServices.UnboxInt32(needRespawnArray[i])]);
                    needRespawnArray.RemoveAt(i);
                    timeOfNeedRespawnArray.RemoveAt(i);
                    AIM.addToBonusesPositions(gameObject.transform);
                    continue;
                }

                timeOfNeedRespawnArray[i] = num2 + Time.deltaTime;
                i++;
            }
        }
    }

    public virtual void Main()
    {
    }
}
