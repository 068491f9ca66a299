/*
 * Models one capturable point whose owning value runs from -1 (blue) to +1 (red). Each frame,
 * Update counts active balls in range per team, moves owning toward the side with more players,
 * and shows the result as a texture offset. When the zone is empty and not fully held, owning
 * decays back to 0 after a delay. Update also claims nearby balls for this point in their
 * domination info and releases them when they leave. Start gathers the path points inside the
 * zone, which GetNextPointToControl uses to pick where a ball should move next.
 */
using UnityEngine;
using Material=UnityEngine.Material;
using System;

[Serializable]
public class DominationPoint : MonoBehaviour
{
    /// <summary>
    /// Change in owning per second per extra player on one side.
    /// </summary>
    public float speedOfChangingByPlayer;
    /// <summary>
    /// Decay of owning toward 0 per second once the zone has been empty for longer than timeToWait
    /// seconds.
    /// </summary>
    public float speedOfChangingToNull;
    public float timeToWait;
    /// <summary>
    /// Ranges from -1 (fully blue) to +1 (fully red). DominationManager scores only the two
    /// extremes.
    /// </summary>
    public float owning;
    public Material pointMaterial;
    private Material ownMaterial;
    /// <summary>
    /// Seconds the zone has gone without any player; reset whenever anyone is inside.
    /// </summary>
    private float timerOfNoChange;
    public int redPlayersAmount;
    public int bluePlayersAmount;
    public PointScript associatedRoundPoint;
    public PointScript[] insidePoints;

    public DominationPoint()
    {
        speedOfChangingByPlayer = 0.1f;
        speedOfChangingToNull = 0.1f;
        timeToWait = 5;
    }

    public virtual void  Start()
    {
        renderer.materials[1] = new Material(pointMaterial);
        renderer.materials[1].mainTexture = pointMaterial.mainTexture;
        renderer.materials[1].shader = Shader.Find("iPhone/Particles/Multiply Culled");
        ownMaterial = renderer.materials[1];
        setColorForOwning(0);

        // Large starting value, so any real distance replaces it.
        var smallestRadius = 1e+26f;

        var keepArray = new UnityScript.Lang.Array();
        associatedRoundPoint = null;
        // Collects the path points within the owning radius, measured as 2D distance. The nearest
        // becomes associatedRoundPoint, which stays null if none are in range.
        foreach (var checkPoint in RoundPointsManager.roundPointList)
        {
            var distance = BaseAStarAlgorythm.DistanceIn2D(checkPoint.transform.position, transform.position);
            if (distance < GamePlayOptions.radiusOfDominationpointsOwningZone)
            {
                keepArray.Add(checkPoint);
                if (distance < smallestRadius)
                {
                    smallestRadius = distance;
                    associatedRoundPoint = checkPoint;
                }
            }
        }
        insidePoints = (PointScript[]) keepArray.ToBuiltin(typeof(PointScript));
    }

    /// <summary>
    /// Picks where to move from closestPoint inside the zone. The first choice is a random
    /// connected neighbour that is also an inside point. Failing that, it takes the nearest other
    /// inside point. It returns null when the zone has no inside point apart from closestPoint.
    /// </summary>
    public virtual PointScript GetNextPointToControl(PointScript closestPoint)
    {
        var variants = new UnityScript.Lang.Array();
        foreach (var connected in closestPoint.connectedPoints)
        {
            if (connected != null)
                for (var i = 0; i < insidePoints.Length; i++)
                {
                    if (connected == insidePoints[i])
                        variants.Add(connected);
                }
        }

        PointScript result = null;
        if (variants.length > 0)
        {
            // The integer form of Random.Range excludes its upper bound, so every index from 0 to
            // length-1 can be chosen.
            result = (PointScript) Boo.Lang.Runtime.RuntimeServices.Coerce(variants[UnityEngine.Random.Range(0, variants.length)],
                typeof (PointScript));
        }
        else
        {
            var smallestDistance = 1e+26f;
            for (var i = 0; i < insidePoints.Length; i++)
            {
                if (closestPoint != insidePoints[i])
                {
                    var testLength = BaseAStarAlgorythm.DistanceIn2D(closestPoint.transform.position,
                        insidePoints[i].transform.position);
                    if (testLength < smallestDistance)
                    {
                        smallestDistance = testLength;
                        result = insidePoints[i];
                    }
                }
            }
        }
        return result;
    }

    public virtual Color setColorForOwning(float value)
    {
        // Slides the texture horizontally by -0.33 per unit of owning: +1 gives -0.33, -1 gives
        // 0.33, and 0 leaves it unshifted.
        var dif = -value*0.33f;
        ownMaterial.SetTextureOffset("_MainTex", new Vector2(dif, 0));
		return new Color();
    }

    public virtual void  Update()
    {
        if (NetworkOptions.inWarmUp)
            return;
        // Counts are rebuilt from scratch every frame.
        redPlayersAmount = 0;
        bluePlayersAmount = 0;
        BallHealthSystem ballHealthSystem = null;

        if (!NetworkOptions.isNetworkGame)
        {
            var targetsObjects = AIManager.targetsObjects;

            if (Boo.Lang.Runtime.RuntimeServices.op_Equality(targetsObjects, null))
                return;

            foreach (Transform target in targetsObjects)
                if (target.gameObject.active)
                {
                    var targetInfo = (BaseInfoForDomination) target.gameObject.GetComponent(typeof (BaseInfoForDomination));
                    // Membership here uses 3D distance, while Start used 2D distance for the
                    // inside points. Team 1 counts as red and every other team as blue.
                    if (Vector3.Distance(target.position, transform.position) < GamePlayOptions.radiusOfDominationpointsOwningZone)
                    {
                        ballHealthSystem = (BallHealthSystem) target.gameObject.GetComponent(typeof (BallHealthSystem));
                        if (ballHealthSystem.teamNumber == 1)
                            redPlayersAmount += 1;
                        else
                            bluePlayersAmount += 1;

                        // A ball in range with no point yet is claimed by this one and told to
                        // hold it. If the ball already belongs to another point, it is still
                        // counted here but keeps its claim.
                        if (targetInfo.ownPoint == null)
                        {
                            targetInfo.ownPoint = this;
                            targetInfo.DomAIState = DOMINATION_TYPES.DOM_CONTROL_POINT;
                        }
                    }
                    else if (targetInfo.ownPoint == this)
                    {
                        // A ball that has left is released only if this point claimed it. Its
                        // state is reset only if it is still in the hold state.
                        targetInfo.ownPoint = null;
                        if (targetInfo.DomAIState == DOMINATION_TYPES.DOM_CONTROL_POINT)
                            targetInfo.DomAIState = DOMINATION_TYPES.DOM_INITIALL_VALUE;
                    }
                }
        }
        else
        {
            // In network games the ball list comes from the network manager, with 0 passed as the
            // team number.
            var targetsObjects = GameSingleton.NM.getTargetsObjectsForTeam(0);

            if (Boo.Lang.Runtime.RuntimeServices.op_Equality(targetsObjects, null))
                return;

            foreach (GameObject target in targetsObjects)
            {
                if (target != null && target.active)
                {
                    var targetInfo = (BaseInfoForDomination) target.GetComponent(typeof (BaseInfoForDomination));
                    if (Vector3.Distance(target.transform.position, transform.position) <
                        GamePlayOptions.radiusOfDominationpointsOwningZone)
                    {
                        ballHealthSystem = (BallHealthSystem) target.GetComponent(typeof (BallHealthSystem));
                        if (ballHealthSystem.teamNumber == 1)
                            redPlayersAmount += 1;
                        else
                            bluePlayersAmount += 1;

                        if (targetInfo.ownPoint == null)
                        {
                            targetInfo.ownPoint = this;
                            targetInfo.DomAIState = DOMINATION_TYPES.DOM_CONTROL_POINT;
                        }
                    }
                    else if (targetInfo.ownPoint == this)
                    {
                        targetInfo.ownPoint = null;
                        if (targetInfo.DomAIState == DOMINATION_TYPES.DOM_CONTROL_POINT)
                            targetInfo.DomAIState = DOMINATION_TYPES.DOM_INITIALL_VALUE;
                    }
                }
            }
        }

        if (redPlayersAmount != 0 || bluePlayersAmount != 0)
        {
            timerOfNoChange = 0;
            // Capture speed scales with the player difference. For example, with 2 red and 1 blue
            // at the default 0.1, owning rises by 0.1 per second, so going from 0 to 1 takes 10 s.
            // Equal counts leave owning unchanged but still reset the idle timer.
            var value = (redPlayersAmount - bluePlayersAmount)*speedOfChangingByPlayer*Time.deltaTime;
            var oldValue = owning;
            owning = Mathf.Clamp(owning + value, -1f, 1f);
            // The completion effect plays once, on the frame owning first reaches -1 or +1.
            if (Mathf.Abs(owning) == 1f)
                if (oldValue != owning)
                    Instantiate(GameSingleton.SM.dominationTakingComplete, transform.position, Quaternion.identity);
            setColorForOwning(owning);
        }
        else
        {
            // Fully held points never decay, so they keep scoring until the other team contests
            // them.
            if (owning == -1f || owning == 1f) return;
            timerOfNoChange += Time.deltaTime;
            if (owning != 0f)
                if (timerOfNoChange > timeToWait)
                    if (owning > 0f)
                    {
                        // Decay stops at 0 and never crosses to the other side. The negative
                        // branch mirrors this with Min.
                        owning = Mathf.Max(owning - Time.deltaTime*speedOfChangingToNull, 0f);
                        setColorForOwning(owning);
                    }
                    else
                    {
                        owning = Mathf.Min(0f, owning + Time.deltaTime*speedOfChangingToNull);
                        setColorForOwning(owning);
                    }
        }
    }
	public virtual void Main() {}

}
