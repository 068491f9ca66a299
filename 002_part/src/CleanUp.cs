/*
 * Drives a fired projectile from spawn to removal: it loads per-weapon speed, damage and lifetime
 * from GamePlayOptions, flies lobbed shots along a scripted arc, and resolves hits by weapon type.
 * Start must run before the other methods, because it fills the damage, lifetime and arc fields
 * they read. While a lobbed shot is in the air, dontTrigger makes OnTriggerEnter ignore contacts.
 * Weapon types 3 and 4 do area damage on the list from getBallsForDamage. Type 7 starts the
 * PlasmaExplosion coroutine, whose plasmaIsScaling flag sends later contacts down the plasma
 * damage path. Every impact branch ends by destroying the object, either directly or when the
 * coroutine finishes.
 */
using UnityEngine;
using System.Collections;
using System;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using RuntimeServices = Boo.Lang.Runtime.RuntimeServices;

[Serializable]
public class CleanUp : MonoBehaviour
{

    /// <summary>
    /// Seconds since spawn, compared against secondsLeft in Update; it keeps counting during the
    /// lobbed flight.
    /// </summary>
    private float timer;
    public float secondsLeft;
    public float bulletDamageMax;
    public float bulletDamageMin;
    public bool emmiterHasQuad;
    public Transform Emmiter;
    public GameObject explosionPrefab;
    public GameObject acidExplosionPrefab;
    public GameObject acidPoolPrefab;
    public int weaponType;
    public float shootAngle;
    public float shootForce;
    public Vector3 finishPosition;
    /// <summary>
    /// Set by PlasmaExplosion; while true, OnTriggerEnter damages every Player or Enemy the
    /// expanding sphere touches.
    /// </summary>
    private bool plasmaIsScaling;
    public float bulletVelocity;
    /// <summary>
    /// True while a lobbed shot (type 3 or 5) is following its scripted arc; Update clears it on
    /// landing.
    /// </summary>
    public bool dontTrigger;
    /// <summary>
    /// The fields a, b and c are coefficients of the height curve y = a·t² + b·t + c, where t runs
    /// from 0 to 1 over the flight.
    /// </summary>
    private float aOfHighShoot;
    private float bOfHighShoot;
    private float cOfHighShoot;
    private float tOfHighShoot;
    /// <summary>
    /// Launch point on the ground plane: x holds world x and y holds world z.
    /// </summary>
    private Vector2 firstPointOfHightShot;
    /// <summary>
    /// Skips the area damage of grenades and rockets; their explosion effect still spawns.
    /// </summary>
    public bool dontDamage;

    public virtual void  Start ()
    {
        // weaponType indexes every GamePlayOptions per-weapon array, so it must be a valid index
        // for all of them.
        bulletVelocity = GamePlayOptions.BulletsVelocitys[weaponType];
        bulletDamageMax = GamePlayOptions.WeaponsDamagesMax[weaponType];
        bulletDamageMin = GamePlayOptions.WeaponsDamagesMin[weaponType];
        // A quad emitter doubles both bounds, so 10–20 becomes 20–40. Grenades use fixed
        // GamePlayOptions damages and are not affected.
        if (emmiterHasQuad)
        {
            bulletDamageMax *= 2f;
            bulletDamageMin *= 2f;
        }
        // Types 3 and 5 are lobbed: type 3 uses the grenade arc settings, and every other value
        // here, in practice 5, uses the acid ones.
        dontTrigger = (weaponType == 3) || (weaponType == 5);
        if (dontTrigger)
        {
            var firstY = transform.position.y;
            // With H the arc height, a = -4H, b = 4H and c = the launch y. This gives y = c at t =
            // 0 and t = 1, and the peak c + H at t = 0.5: -H + 2H + c.
            aOfHighShoot = (-4) * ((weaponType != 3) ? GamePlayOptions.acidShotH : GamePlayOptions.grenadeShotH);
            bOfHighShoot = (4) * ((weaponType != 3) ? GamePlayOptions.acidShotH : GamePlayOptions.grenadeShotH);
            cOfHighShoot = firstY;
            tOfHighShoot = 0;
            firstPointOfHightShot = new Vector2(transform.position.x, transform.position.z);
        }
        secondsLeft = GamePlayOptions.BulletsLifeTime[weaponType];
    }

    public virtual void  DestroyBullet ()
    {
        Object.Destroy(gameObject);
    }

    public virtual void  Update ()
    {
        timer += Time.deltaTime;
        if (dontTrigger)
        {
            // Dividing by the shot's flight time makes t reach 1 after exactly that many seconds.
            // For example, with a 2 s flight and 0.02 s frames, t rises by 0.01 per frame.
            tOfHighShoot += Time.deltaTime / ((weaponType != 3) ? GamePlayOptions.acidShotDeltaTime : GamePlayOptions.grenadeShotDeltaTime);
            if (tOfHighShoot >= 1f)
            {
                // On landing, contacts count again, the shot snaps to its target and gets a real
                // velocity. That velocity is 12 units/s horizontally along the launch-to-target
                // direction and 12 units/s downward, so physics takes over from here.
                dontTrigger = false;
                transform.position = finishPosition;
                var sa = new Vector2(finishPosition.x - firstPointOfHightShot.x, finishPosition.z - firstPointOfHightShot.y);
                sa = 12 * sa.normalized;
                var finVelocity = new Vector3(sa.x, -12f, sa.y);
                rigidbody.velocity = finVelocity;
            }
            else
            {
                // Mid-flight: x and z are interpolated linearly between launch and target, while y
                // comes from the parabola.
                var destination = new Vector2(finishPosition.x, finishPosition.z);
                var resultVector = Vector2.Lerp(firstPointOfHightShot, destination, tOfHighShoot);
                transform.position = new Vector3(resultVector.x,
                    aOfHighShoot * tOfHighShoot * tOfHighShoot + bOfHighShoot * tOfHighShoot + cOfHighShoot,
                    resultVector.y);
                // Returning here skips the lifetime check, so a lobbed shot cannot expire mid-air.
                // Its timer keeps running, though, and flight time counts toward the lifetime once
                // it lands.
                return;
            }
        }
        if (timer > secondsLeft)
        {
            var pos = finishPosition;
            DestroyBullet();
        }
    }

    /// <summary>
    /// Builds the list of transforms that area damage is checked against for the given team number.
    /// In the network and team-mode branches, the shooter is appended, so its own grenade or rocket
    /// can hit it. Entries may be null.
    /// </summary>
    public virtual Transform[] getBallsForDamage(int teamNumber)
    {
        Transform[] targetsTransforms;
        if (NetworkOptions.isNetworkGame)
        {
            var keepNM = GameSingleton.NM;
            var targetsObjects = keepNM.getTargetsObjectsForTeam(teamNumber);
            Transform[] tmp = null;
            // One spare slot at the end holds the emitter. Slots whose source object is null stay
            // null, which the damage loops skip.
            tmp = (Transform[]) new UnityScript.Lang.Array(targetsObjects.Length + 1).ToBuiltin(typeof(Transform));
            for (var i = 0; i < targetsObjects.Length; i++)
            {
                if (targetsObjects[i] != null)
                    tmp[i] = targetsObjects[i].transform;
            }
            tmp[targetsObjects.Length] = Emmiter;
            targetsTransforms = tmp;
        }
        else if (GamePlayOptions.isDominationGame || GamePlayOptions.isTeamDeathmatch)
        {
            var keepAIManager = (AIManager) FindObjectOfType(typeof(AIManager));

            var targetsObjects = keepAIManager.getTargetsObjectsForTeam(teamNumber);
            var tmp = new UnityScript.Lang.Array((IEnumerable) targetsObjects);
            tmp.Add(Emmiter);
            targetsTransforms = (Transform[]) tmp.ToBuiltin(typeof(Transform));
        }
        else
        {
            // Other modes use the shared static target list unchanged, with nothing appended.
            targetsTransforms = AIManager.targetsObjects;
        }
        return targetsTransforms;
    }

    public virtual void  OnTriggerEnter (Collider hit)
    {
        // Contacts are ignored while a lobbed shot is still flying, after the shooter is gone, or
        // when the other object is another bullet.
        if (dontTrigger || Emmiter == null || hit.tag == "BulletTag")
            return;
        BallHealthSystem EnemyHealth = null;
        var explosionCenter = new Vector3();

        var upOffset = new Vector3(0, 0.5f, 0);
        var downOffset = new Vector3(0, -0.5f, 0);
        // The effect offset goes half a unit down when a ball is hit and half a unit up otherwise,
        // for example on a wall. Only the acid and grenade branches use it.
        var offset = (hit.tag == "Enemy" || hit.tag == "Player") ? downOffset : upOffset;
        var unitPoint = offset;

        // Type 6 is handled apart from the others: it damages a ball with the max damage, and it
        // is destroyed by either a ball or a WallsForGravi object. Other tags pass through it.
        if (weaponType == 6)
        {
            if (hit.transform != Emmiter)
            {
                if (hit.tag == "WallsForGravi" || hit.tag == "Enemy" || hit.tag == "Player")
                {
                    if (hit.tag != "WallsForGravi")
                    {
                        EnemyHealth = (BallHealthSystem) hit.gameObject.GetComponent(typeof(BallHealthSystem));

                        // In network games, damage is reported with the shooter's position and
                        // network view ID. Locally, the shooter GameObject is passed instead.
                        if (NetworkOptions.isNetworkGame)
                            EnemyHealth.NetApplyDamage(bulletDamageMax, Emmiter.position, Emmiter.networkView.viewID);
                        else
                            EnemyHealth.ApplyDamage(bulletDamageMax, Emmiter.gameObject);
                    }

                    DestroyBullet();
                }
            }
        }
        else if (plasmaIsScaling)
        {
            if (hit.tag == "Enemy" || hit.tag == "Player")
            {
                ApplyPlazmaDamage(hit.gameObject);
            }
        }
        else
        {
            if (hit.transform != Emmiter)
            {
                if (hit.tag == "Player" || hit.tag == "Enemy" || hit.tag == "CollidingWall")
                {
                    // Plasma stops in place and starts growing. The coroutine, not this branch,
                    // destroys it.
                    if (weaponType == 7)
                        {
                        if (hit.tag == "Enemy" || hit.tag == "Player")
                        {
                            ApplyPlazmaDamage(hit.gameObject);
                        }
                        var bullet = (Rigidbody) gameObject.GetComponent(typeof(Rigidbody));
                        bullet.velocity = Vector3.zero;
                        Instantiate(GameSingleton.SM.plasmaExplosion, transform.position, Quaternion.identity);
                        StartCoroutine("PlasmaExplosion");
                    }
                    else if (weaponType == 5)
                    {
                        Instantiate(acidExplosionPrefab, transform.position + unitPoint,
                            acidExplosionPrefab.transform.rotation);

                        // The pool is created at a fixed spawn position and then moved to the
                        // impact point. Its script records the shooter as the pool's emitter.
                        var pool = (GameObject) Instantiate(acidPoolPrefab, new Vector3(0, 50, 0),
                            acidPoolPrefab.transform.rotation);
                        pool.transform.position = transform.position + unitPoint;
                        var script = (AcidScript) pool.GetComponent(typeof(AcidScript));
                        script.emmiter = Emmiter.gameObject;
                        DestroyBullet();
                    }
                    else if (weaponType == 3)
                    {
                        explosionCenter = transform.position + unitPoint;

                        if (!dontDamage)
                        {
                            var keepBallHealthSystem =
                                (BallHealthSystem) Emmiter.gameObject.GetComponent(typeof(BallHealthSystem));
                            Transform[] targetsTransforms = getBallsForDamage(keepBallHealthSystem.teamNumber);

                            foreach (var playerEnemy in targetsTransforms)
                            {
                                if (playerEnemy != null && playerEnemy.gameObject.active)
                                {
                                    var distanceFromExplosion = Vector3.Distance(playerEnemy.position, explosionCenter);
                                    float damage = 0;
                                    // Damage is tiered by distance from the offset centre. For
                                    // example, with small, middle and big radii of 2, 4 and 6, a
                                    // ball 3 units away takes the middle damage, and one 7 units
                                    // away takes none.
                                    if (distanceFromExplosion <= GamePlayOptions.grenadeBigRadius)
                                    {
                                        if (distanceFromExplosion <= GamePlayOptions.grenadeSmallRadius)
                                            damage = GamePlayOptions.grenadeBigDamage;
                                        else if (distanceFromExplosion <= GamePlayOptions.grenadeMiddleRadius)
                                            damage = GamePlayOptions.grenadeMiddleDamage;
                                        else
                                            damage = GamePlayOptions.grenadeSmallDamage;
                                        EnemyHealth =
                                            (BallHealthSystem) playerEnemy.gameObject.GetComponent(
                                                typeof(BallHealthSystem));

                                        if (NetworkOptions.isNetworkGame)
                                            EnemyHealth.NetApplyDamage(damage, Emmiter.position,
                                                Emmiter.networkView.viewID);
                                        else
                                            EnemyHealth.ApplyDamage(damage, Emmiter.gameObject);
                                    }
                                }
                            }
                        }

                        Instantiate(explosionPrefab, transform.position + unitPoint, explosionPrefab.transform.rotation);

                        DestroyBullet();
                    }
                    else if (weaponType == 4)
                    {
                        explosionCenter = transform.position;
                        if (!dontDamage)
                        {
                            var keepBallHealthSystem =
                                (BallHealthSystem) Emmiter.gameObject.GetComponent(typeof(BallHealthSystem));
                            Transform[] targetsTransforms = getBallsForDamage(keepBallHealthSystem.teamNumber);

                            foreach (var playerEnemy in targetsTransforms)
                            {
                                if (playerEnemy != null && playerEnemy.gameObject.active)
                                {
                                    var distanceFromExplosion = Vector3.Distance(playerEnemy.position, transform.position);
                                    // Rocket damage is centred on the bullet itself with no
                                    // offset. Within the small radius a ball takes the max damage,
                                    // and within the big radius the min damage.
                                    if (distanceFromExplosion <= GamePlayOptions.rocketBigRadius)
                                    {
                                        float damage;
                                        if (distanceFromExplosion <= GamePlayOptions.rocketSmallRadius)
                                            damage = bulletDamageMax;
                                        else
                                            damage = bulletDamageMin;
                                        EnemyHealth =
                                            (BallHealthSystem) playerEnemy.gameObject.GetComponent(
                                                typeof(BallHealthSystem));

                                        if (NetworkOptions.isNetworkGame)
                                            EnemyHealth.NetApplyDamage(damage, Emmiter.position,
                                                Emmiter.networkView.viewID);
                                        else
                                            EnemyHealth.ApplyDamage(damage, Emmiter.gameObject);
                                    }
                                }
                            }
                        }

                        Instantiate(explosionPrefab, transform.position, explosionPrefab.transform.rotation);

                        DestroyBullet();
                    }
                    else
                    {
                        if (hit.tag == "Player" || hit.tag == "Enemy")
                        {
                            EnemyHealth = (BallHealthSystem) hit.gameObject.GetComponent(typeof(BallHealthSystem));

                            // The explosion spawns and the bullet is destroyed whether it hit a
                            // ball or a CollidingWall. Only an active ball takes damage.
                            if (hit.gameObject.active)
                            {
                                if (NetworkOptions.isNetworkGame)
                                    EnemyHealth.NetApplyDamage(bulletDamageMax, Emmiter.position,
                                        Emmiter.networkView.viewID);
                                else
                                    EnemyHealth.ApplyDamage(bulletDamageMax, Emmiter.gameObject);
                            }
                        }
                        Instantiate(explosionPrefab, transform.position, explosionPrefab.transform.rotation);
                        DestroyBullet();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Deals the max damage to one ball. It is used both for a direct plasma hit and for each
    /// contact during expansion, and it needs the ball to have a BallHealthSystem.
    /// </summary>
    public virtual void  ApplyPlazmaDamage(GameObject ballGameObject)
    {
        Debug.Log("Plazma found ball!!!");
        var EnemyHealth = (BallHealthSystem) ballGameObject.GetComponent(typeof(BallHealthSystem));

        if (NetworkOptions.isNetworkGame)
            EnemyHealth.NetApplyDamage(bulletDamageMax, Emmiter.position, Emmiter.networkView.viewID);
        else
            EnemyHealth.ApplyDamage(bulletDamageMax, Emmiter.gameObject);
    }

    /// <summary>
    /// Grows the plasma sphere from the start radius to the end radius over PlasmaAnimationDelay
    /// seconds, then destroys it. For example, a 0.5 s delay gives rate 2, so each 0.02 s frame
    /// adds 0.04 to t, which takes about 25 frames.
    /// </summary>
    public virtual IEnumerator PlasmaExplosion()
    {
        var time = GamePlayOptions.PlasmaAnimationDelay;

        var startScale = new Vector3(GamePlayOptions.PlasmaRadiusStart, GamePlayOptions.PlasmaRadiusStart,
            GamePlayOptions.PlasmaRadiusStart);
        var endScale = new Vector3(GamePlayOptions.PlasmaRadiusEnd, GamePlayOptions.PlasmaRadiusEnd,
            GamePlayOptions.PlasmaRadiusEnd);
        // Setting this before the first frame makes later OnTriggerEnter calls damage the balls
        // the sphere touches.
        plasmaIsScaling = true;
        var rate = 1.0f/time;
        float t = 0;
        while (t < 1.0f)
        {
            t += Time.deltaTime*rate;
            transform.localScale = Vector3.Lerp(startScale, endScale, t);
            yield return null;
        }
        // The last step can overshoot t = 1, so the final scale is set exactly before removal.
        transform.localScale = endScale;
        Object.Destroy(gameObject);
    }
	public virtual void Main() {}
}
