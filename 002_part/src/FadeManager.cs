/*
 * Spawns a fade effect and runs a timed teleport. CreateFadeAndMove freezes the active player
 * controller, plays a fade at the old spot, waits 0.7 s, moves the transform, then plays the
 * teleport-out and a fade that follows the moved object. It must be started as a coroutine for the
 * wait to apply.
 */
using UnityEngine;
using System;

[Serializable]
public class FadeManager : MonoBehaviour
{

    public GameObject fadeEffect;

    public virtual void  CreateFade(Vector3 _position, Transform ballTransform)
    {
        var instant = (GameObject) Instantiate(fadeEffect, _position, fadeEffect.transform.rotation);
        // A null parent leaves the effect at world level instead of attached to a ball.
        instant.transform.parent = ballTransform;
    }

    public virtual System.Collections.IEnumerator CreateFadeAndMove(Vector3 _position, Transform trans, Vector3 nextPos)
    {
        if (NetworkOptions.isNetworkGame)
            GameSingleton.NetPRC.stopMoving = true;
        else
            GameSingleton.PRC.stopMoving = true;
        CreateFade(_position, null);
        var wait = new WaitForSeconds(0.0f*1 + 0.7f);
        yield return wait;

        trans.position = nextPos;
        Instantiate(GameSingleton.SM.outTeleport, trans.position, Quaternion.identity);
        // The arrival fade is raised 0.7 units and parented to the moved object, so it moves along
        // with it.
        CreateFade(trans.position + new Vector3(0, 0.7f, 0), trans);
        if (NetworkOptions.isNetworkGame)
            GameSingleton.NetPRC.stopMoving = false;
        else
            GameSingleton.PRC.stopMoving = false;
    }
	public virtual void Main() {}
}
