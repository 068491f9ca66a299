/*
 * Queues path requests from AI agents and serves them one per frame on a coroutine, answering each
 * through callbacks on the requesting agent. Each request picks a destination round point, then
 * tries a route through a teleport and falls back to a plain A* search over the round-point graph.
 * SaveDistances.Matrix supplies stored point-to-point distances that decide whether a route exists
 * and which candidate is nearest. FindPath and FindBorderPointsToTarget leave their output in the
 * result and dest fields rather than returning it, so callers read those fields right after each
 * call. Nodes keep their search scores and creator links on the PointScript objects themselves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class BaseAStarAlgorythm : MonoBehaviour
{
    /// <summary>
    /// Gate for MainLoop: set before a request is dispatched and cleared at every exit of
    /// FindPathTo and FindPathToBonus, so at most one request is handled at a time.
    /// </summary>
    public bool isWorking;
    public bool showDebugInfo = true;
    public BaseAStarRequest tempCurrentRequest;
    /// <summary>
    /// Output slot of FindPath; callers read it right after each call, so a second FindPath call
    /// overwrites the first one's path.
    /// </summary>
    public BaseAStarResult result;

    /// <summary>
    /// Output of FindPathToTarget's candidate search: FindBorderPointsToTarget writes it and
    /// FindPathTo reads it right after that call.
    /// </summary>
    public int[] dest;

    /// <summary>
    /// Static, so every instance shares one queue; each Initialize call replaces it with an empty
    /// one, dropping any pending requests.
    /// </summary>
    static UnityScript.Lang.Array requestQueue;
 
    public virtual void Initialize()
    {
        requestQueue = new UnityScript.Lang.Array();
        isWorking = false;
    }

    public virtual void Start()
    {
        Initialize();
        // The queue must exist before MainLoop reads it, so Initialize runs first.
        StartCoroutine(MainLoop());
    }

    /// <summary>
    /// Drops y and measures in the x–z plane, so points on different floors directly above each
    /// other are at distance 0.
    /// </summary>
    public static float DistanceIn2D(Vector3 a3D, Vector3 b3D)
    {
        Vector2 a = new Vector2(a3D.x,a3D.z);
        Vector2 b = new Vector2(b3D.x,b3D.z);
        return Vector2.Distance(a, b);
    }

    /// <summary>
    /// True as soon as one non-null neighbour lies farther than shootRadius from target in the x–z
    /// plane; false for no neighbours or all null.
    /// </summary>
    public virtual bool FindAtLeastOneOutBorderPoint(PointScript pointScript, Vector3 target, float shootRadius)
    {
        //any connected points to closest are out of bound - it's angle point
        foreach (PointScript curP in pointScript.connectedPoints)
        {
            if (curP != null && DistanceIn2D(target, curP.transform.position) > shootRadius)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Finds round points within shooting range of target, preferring those beyond the minimum
    /// radius, and stores their IDs in dest; the return value is null.
    /// </summary>
    public virtual int[] FindBorderPointsToTarget(Vector3 target, float shootMaxRadius, float shootMinRadius)
    {
        List<int> resultLocalList = new List<int>();
        List<int> bestDistanceList = new List<int>();

        PointScript point = null;

        foreach (PointScript PC in RoundPointsManager.roundPointList)
        {
            // Teleport points are never chosen as destinations.
            if (PC.isTeleportPoint)
                continue; //are not able to move here
            point = PC;

            float curDistance = DistanceIn2D(target, point.transform.position);
 
            // A point qualifies only if it is inside the maximum radius in x–z and on roughly the
            // same height level as the target.
            if (curDistance < shootMaxRadius && Mathf.Abs(point.transform.position.y - target.y) < GamePlayOptions.minHeightOnOneLevelByY)
            {
                // Example: min 3, max 10, points at 2, 5 and 12: the point at 12 is dropped, 2
                // goes only to the fallback list, 5 goes to both.
                if (curDistance > shootMinRadius)
                {

                  bestDistanceList.Add(point.ID);
                }

                resultLocalList.Add(point.ID);
            }

        }

        // Points beyond the minimum radius win; only when none exist does dest fall back to every
        // point within the maximum radius, and it is empty if none qualify.
        if (bestDistanceList.Count > 0)
            dest = bestDistanceList.ToArray();
        else
            dest = resultLocalList.ToArray();

        return null;
    }

    /// <summary>
    /// Estimated distance between two points: the stored matrix value when it is set, otherwise the
    /// shortest start-to-teleport plus teleport-to-destination sum, both legs measured through each
    /// teleport's associatedRoundPoint.
    /// </summary>
    public static float DistanceBetweenPointsForEstimation(int startIndex, int destIndex)
    {
        float euristicLength;
        if ((float)((SaveDistances.Matrix[startIndex])[destIndex]) != SaveDistances.MAX_FLOAT)
            euristicLength = (float)((SaveDistances.Matrix[startIndex])[destIndex]);
        else 
        {
            euristicLength = SaveDistances.MAX_FLOAT;

            float distanceStarttoTeleport, distanceTeleportToEnd;

            // Example: teleport A gives 10 + 5 = 15 and teleport B gives 8 + 12 = 20, so 15 is
            // returned; with no teleports MAX_FLOAT stays.
            foreach(TeleportScript TP in BaseAIManager.teleportsObjects)
            {
                distanceStarttoTeleport = (float)((SaveDistances.Matrix[startIndex])[TP.associatedRoundPoint.ID]);
                distanceTeleportToEnd = (float)((SaveDistances.Matrix[TP.associatedRoundPoint.ID])[destIndex]);

                if (euristicLength >= distanceStarttoTeleport + distanceTeleportToEnd)
                    euristicLength = distanceStarttoTeleport + distanceTeleportToEnd;
            }
        }
        return euristicLength;
    }

    /// <summary>
    /// Returns the ID of the nearest round point in x–z, optionally limited to points the agent can
    /// move to; if no point passes, the ID stays 0.
    /// </summary>
    public static int FindClosestPointToPosition(Vector3 targetPos, BaseAI AIComponent)
    {
        int resultID = 0;
        Vector3 curPointPos = new Vector3();
        float bestDistance = Mathf.Infinity;

        for (int i = 0; i < RoundPointsManager.roundPointList.Length; i++)
        {
            curPointPos = RoundPointsManager.roundPointList[i].transform.position;
            float curDistance = DistanceIn2D(curPointPos, targetPos);
            
            // With <= a later point at an equal distance replaces an earlier one, so ties go to
            // the last in list order.
            if (curDistance <= bestDistance && (AIComponent == null || AIComponent.CanIMoveToPosition(curPointPos)))
            {
               resultID = RoundPointsManager.roundPointList[i].ID;
               bestDistance = curDistance;
            }
        }

        return resultID;
    }

    /// <summary>
    /// Looks for a route through a teleport that beats minDistanceWithoutTeleport, using stored
    /// distances for the test and FindPath for the actual legs; returns the first such route, not
    /// the shortest, or null.
    /// </summary>
    public virtual BaseAStarResult FindPathByTeleport(int[] dest, float minDistanceWithoutTeleport, BaseAStarRequest currentRequest)
    {
        float beginToTeleportLength;

        foreach (TeleportScript teleportScript in BaseAIManager.teleportsObjects)
        {
         
            // Leg one ends at the teleport's entry point (associatedRoundPoint); leg two starts at
            // its exit (connectedPoint).
            beginToTeleportLength = (float)((SaveDistances.Matrix[currentRequest.AIComponent.currentClosestPoint.ID])[teleportScript.associatedRoundPoint.ID]);

            // A MAX_FLOAT entry means no stored route to this teleport, so it is skipped.
            if (beginToTeleportLength == SaveDistances.MAX_FLOAT)
                continue;

            float teleportToFinishLength;

            foreach (int i in dest)
            {
                teleportToFinishLength = (float)((SaveDistances.Matrix[teleportScript.connectedPoint.ID])[i]);

                // Strict less-than: if the teleport route only ties the direct distance, the
                // direct route is kept.
                if (beginToTeleportLength + teleportToFinishLength < minDistanceWithoutTeleport)
                {

                    // FindPath returns null and leaves its output in result, so result is copied
                    // into partOne before the second call overwrites it.
                    FindPath(currentRequest.AIComponent.currentClosestPoint.ID, teleportScript.associatedRoundPoint.ID);
                    BaseAStarResult partOne = result;

                    FindPath(teleportScript.connectedPoint.ID, i);
                    BaseAStarResult partTwo = result;
                    
                    if ((partOne != null) && (partTwo != null))
                    {
                        // The first position of the second leg is removed before joining, so the
                        // exit point does not appear as the first step after the entry point.
                        if (partTwo.pathList.length > 0)
                            partTwo.pathList.Shift();

                        BaseAStarResult combinedResult = new BaseAStarResult();
                        combinedResult.pathList = partOne.pathList.Concat(partTwo.pathList);

                        return combinedResult;
                    }
                }
            }
        }

        return null;
    }

    /// <summary>
    /// A* over roundPointList from startIndex to destIndex; the path is left in result (null when
    /// unreachable) and the method itself returns null. Indices and point IDs are used
    /// interchangeably to index roundPointList and the flag arrays, so each ID must lie in
    /// 0..Length-1.
    /// </summary>
    public virtual BaseAStarResult FindPath(int startIndex, int destIndex)
    {

        // A fresh result is created first, so start == dest leaves an empty non-null result rather
        // than null.
        result = new BaseAStarResult();

        if (startIndex == destIndex)
        {
            return null;
        }

        Vector3 startPos = RoundPointsManager.roundPointList[startIndex].transform.position;
        Vector3 destPos = RoundPointsManager.roundPointList[destIndex].transform.position;
       
        // Clearing every creator ensures the back-walk below stops at the start point instead of
        // following links left by an earlier search.
        foreach (PointScript infPoint in RoundPointsManager.roundPointList)
            infPoint.creator = null;
 
        PointScript currentEstimatedPoint = null;
        bool destWasFound = false;

        int i;
        
        // isVisited marks points already expanded; notVisited marks points currently waiting in
        // the queue.
        bool [] isVisited = new bool[RoundPointsManager.roundPointList.Length];
        bool[] notVisited = new bool[RoundPointsManager.roundPointList.Length];
        
        for (i = 0; i < RoundPointsManager.roundPointList.Length; i++)
        {
            isVisited[i] = false;
            notVisited[i] = false;
        }

        PriorityQueue createdToQueue = new PriorityQueue();
        
        // Nothing sets the start point's ag here, so the start's af and its neighbours' costs
        // depend on whatever ag it kept from an earlier search.
        RoundPointsManager.roundPointList[startIndex].ah = Vector3.Distance(startPos, destPos);
        RoundPointsManager.roundPointList[startIndex].af = RoundPointsManager.roundPointList[startIndex].ah;
        notVisited[RoundPointsManager.roundPointList[startIndex].ID] = true;

        createdToQueue.Heap_Insert(RoundPointsManager.roundPointList[startIndex]);

        while (createdToQueue.length > 0 && destWasFound == false)
        {

            currentEstimatedPoint = createdToQueue.Heap_Extract();//remove this points and show array without him

            // The search stops when the destination is taken from the queue, not when it is first
            // queued, so a shorter route found meanwhile still wins.
            if (currentEstimatedPoint.ID == RoundPointsManager.roundPointList[destIndex].ID)
            {
                destWasFound = true;
                break;
            }

            isVisited[currentEstimatedPoint.ID] = true;
            notVisited[currentEstimatedPoint.ID] = false;

            PointScript nextPoint = null;

            float euristicCreateNewPoint;
            // Null entries in connectedPoints are allowed and skipped, such as links removed by
            // DeletePointFromConnected.
            for (i = 0; i < currentEstimatedPoint.connectedPoints.Length; i++)
            {
                nextPoint = currentEstimatedPoint.connectedPoints[i];

                if (nextPoint != null)
                {
                    //if point was visited to the end
                    if (isVisited[nextPoint.ID])
                    {
                        continue;
                    }

                    // A point already queued keeps its place; its creator and scores change only
                    // when the route through the current point is cheaper.
                    if (notVisited[nextPoint.ID])
                    {
                        euristicCreateNewPoint = Vector3.Distance(currentEstimatedPoint.transform.position, nextPoint.transform.position);
                        if (currentEstimatedPoint.ag + euristicCreateNewPoint < nextPoint.ag)
                        {

                            nextPoint.creator = currentEstimatedPoint;
                            nextPoint.ag = currentEstimatedPoint.ag + euristicCreateNewPoint;
                            nextPoint.af = nextPoint.ag + nextPoint.ah;
                        }
                    }
                    else
                    {
                        // First sighting: the point takes the current point as creator, gets its
                        // costs and is queued.
                        nextPoint.creator = currentEstimatedPoint;
                        nextPoint.ag = currentEstimatedPoint.ag + Vector3.Distance(currentEstimatedPoint.transform.position, nextPoint.transform.position);
                        nextPoint.ah = Vector3.Distance(nextPoint.transform.position, destPos);
                        nextPoint.af = nextPoint.ag + nextPoint.ah;
                        notVisited[nextPoint.ID] = true;
                        createdToQueue.Heap_Insert(nextPoint);
                    }
                }

            }
        }
        

        // The path is built backwards: the destination is pushed, then each creator is put at the
        // front, giving start-to-destination order.
        if (destWasFound)
        {
            result.pathList.Push(RoundPointsManager.roundPointList[destIndex].transform.position);

            // The loop ends when a creator is null; the start's creator was cleared above, so it
            // is the last position added.
            for (PointScript curPoint = RoundPointsManager.roundPointList[destIndex].creator; curPoint; curPoint = curPoint.creator)
                result.pathList.Unshift(curPoint.transform.position);
        }
        else
            result = null;

        return null;
    }

    /// <summary>
    /// Handles a type 1 request: routes the agent from its closest round point to the bonus point,
    /// trying the single-point case, then a teleport route, then A*; callbacks run only when a path
    /// exists.
    /// </summary>
    public virtual void FindPathToBonus(BaseAStarRequest currentRequest)
    {
        int endPointID = currentRequest.bonusPosition.ID;
        tempCurrentRequest = currentRequest;
        int startPointID = currentRequest.AIComponent.currentClosestPoint.ID;

        int currentEstimatedPointID = startPointID;

        // This stored distance is both the bound a teleport route must beat and the test for
        // whether A* is worth running.
        float dist = (float)((SaveDistances.Matrix[currentEstimatedPointID])[endPointID]);

        // Already at the bonus point: the path is just that point's position.
        if (currentEstimatedPointID == endPointID)
        {
            result = new BaseAStarResult();
            result.pathList.Add(RoundPointsManager.roundPointList[endPointID].transform.position);

            currentRequest.AIComponent.changeAStarResultTo(result);
            currentRequest.AIComponent.changeAIStateAfterFindPathForBonus();
            
            isWorking = false;
            return;
        }

        int[] dest = new int[1];
        dest[0] = endPointID;

        BaseAStarResult teleportResult = FindPathByTeleport(dest, dist, currentRequest);
        if (teleportResult != null)
        {
            currentRequest.AIComponent.changeAStarResultTo(teleportResult);
            currentRequest.AIComponent.changeAIStateAfterFindPathForBonus();
            isWorking = false;
            return;
        }
        
        // Only below MAX_FLOAT is a route known to exist; otherwise result is set to null and no
        // callback is made.
        if ((float)((SaveDistances.Matrix[currentEstimatedPointID])[endPointID]) < SaveDistances.MAX_FLOAT)
            FindPath(currentEstimatedPointID, endPointID);
        else
            result = null;

        //sometimes destination point is very close to another point and
        //intellect object can't make its way to dest point
        if (result != null)
        {
            result.pathList.Add(currentRequest.bonusPosition.transform.position);
            currentRequest.AIComponent.changeAStarResultTo(result);
            currentRequest.AIComponent.changeAIStateAfterFindPathForBonus();
        }
        
        // Cleared on every exit so MainLoop can take the next request.
        isWorking = false;
    }
    
    /// <summary>
    /// Handles a type 0 request: picks a destination point, then answers with a single-point path,
    /// a teleport route or an A* path, reporting 1 through changeRoundingStateTo when a path is
    /// given and 0 when none is.
    /// </summary>
    public virtual void FindPathTo(BaseAStarRequest currentRequest)
    { 
        tempCurrentRequest = currentRequest;
        int startPointID = currentRequest.AIComponent.currentClosestPoint.ID;
        int endPointID;
        float distance = 0;
        if (!currentRequest.isTaran)
        {
            // The call's return value is null; its candidates arrive in dest.
            FindBorderPointsToTarget(currentRequest.targetPos,
                    currentRequest.AIComponent.playerWeapon.currentShotMaxRadius,
                    currentRequest.AIComponent.playerWeapon.currentShotMinRadius);


            // No point within weapon range, so the agent gets state 0 and no path.
            if (dest.Length == 0)
            {
                currentRequest.AIComponent.changeRoundingStateTo(0);
                isWorking = false;
                return;
            }

            endPointID = dest[0];
            distance = (float)((SaveDistances.Matrix[startPointID])[endPointID]);

            // Picks the candidate with the smallest stored distance; ties keep the earlier one.
            // Example: distances 12, 7, 7 choose the second candidate.
            for (int i = 1; i < dest.Length; i++)
            {
                float currentDistance = (float)((SaveDistances.Matrix[startPointID])[dest[i]]);
                if (distance > currentDistance)
                {
                    distance = currentDistance;
                    endPointID = dest[i];
                }
            }
        }
        else
        {
            
            // With isTaran the destination is the round point nearest the target, with no movement
            // check because AIComponent is null here.
            endPointID = FindClosestPointToPosition(currentRequest.targetPos, null);
            distance = (float)((SaveDistances.Matrix[startPointID])[endPointID]);

            // dest is rebuilt so FindPathByTeleport below sees the single chosen point.
            dest = new int[1];
            dest[0] = endPointID;
            
        }



        if (startPointID == endPointID)
        {
            result = new BaseAStarResult();
            result.pathList.Add(RoundPointsManager.roundPointList[endPointID].transform.position);

            currentRequest.AIComponent.changeAStarResultTo(result);
            currentRequest.AIComponent.changeRoundingStateTo(1);
            isWorking = false;
            return;
        }


        // The stored distance of the chosen point is the bound a teleport route must beat.
        BaseAStarResult teleportResult = FindPathByTeleport(dest, distance, currentRequest);
        if (teleportResult != null)
        {
            Debug.Log(currentRequest.AIComponent.gameObject.name + ": Way by Teleport Was Found!!!");
            currentRequest.AIComponent.changeAStarResultTo(teleportResult);
            currentRequest.AIComponent.changeRoundingStateTo(1);
            isWorking = false;
            return;
        }
        
        if ((float)((SaveDistances.Matrix[startPointID])[endPointID]) < SaveDistances.MAX_FLOAT)
            FindPath(startPointID, endPointID);
        else
            result = null;

        //sometimes destination point is very close to another point and
        //intellect object can't make its way to dest point
        if (result != null)
        {
            currentRequest.AIComponent.changeAStarResultTo(result);
            currentRequest.AIComponent.changeRoundingStateTo(1);
        }
        else
        {
            currentRequest.AIComponent.changeRoundingStateTo(0);
        }

        isWorking = false;
    }

    public static void AddToQueue(BaseAStarRequest request)
    {
        requestQueue.Add(request);
    }

    /// <summary>
    /// Runs until a level starts loading and dispatches at most one queued request per frame; the
    /// handlers run to completion within that frame.
    /// </summary>
    public virtual IEnumerator MainLoop()
    {
        while (Application.isLoadingLevel == false)
        {
            // Shift takes the oldest request first, so requests are served first in, first out.
            if (requestQueue.length > 0 && isWorking == false)
            {
                // Shift takes the oldest request first, so requests are served first in, first out.
                BaseAStarRequest currentRequest = (BaseAStarRequest)requestQueue.Shift();
                isWorking = true;
                switch(currentRequest.type)
                {
                    case 0: FindPathTo(currentRequest); break;
                    case 1: FindPathToBonus(currentRequest); break;
                }
                
            }
            else
            if (isWorking)
                Debug.Log("Path is finding but loop work");

            // Yielding null waits one frame before checking the queue again.
            yield return null;
        }
    }

    public virtual void Main()
    {
    }

}


/// <summary>
/// One queued path request; type selects the handler in MainLoop: 0 runs FindPathTo and 1 runs
/// FindPathToBonus.
/// </summary>
[System.Serializable]
public class BaseAStarRequest
{
    public int type;
    public BaseAI AIComponent;
    public Vector3 targetPos;
    /// <summary>
    /// Target point for type 1 requests; its ID becomes the A* destination.
    /// </summary>
    public PointScript bonusPosition;
    /// <summary>
    /// Selects how FindPathTo picks its destination: the point nearest targetPos when true, points
    /// within weapon range when false.
    /// </summary>
    public bool isTaran;

    public BaseAStarRequest()
    {
    }

    public virtual void Main()
    {
    }

}


[System.Serializable]
public class BaseAStarResult
{
    public bool drawPathLines;
    /// <summary>
    /// Vector3 positions ordered from start to destination.
    /// </summary>
    public UnityScript.Lang.Array pathList;

    public BaseAStarResult()
    {
        drawPathLines = true;
        pathList = new UnityScript.Lang.Array();
    }

    public virtual void Main()
    {
    }

}
