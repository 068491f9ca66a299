/*
 * Scales the object uniformly from PlasmaRadiusStart to PlasmaRadiusEnd over PlasmaAnimationDelay
 * seconds, then destroys it.
 */
using System;
using UnityEngine;

[Serializable]
public class plasmaAnimation : MonoBehaviour
{
	public float liveInterval;
	
	private float t;
	private float rate;
	
	private Vector3 startScale;
	private Vector3 endScale;
	
	public virtual void Start()
	{
		liveInterval = GamePlayOptions.PlasmaAnimationDelay;
		
        rate = 1f/liveInterval;
		
		t = 0;
		
		startScale = new Vector3(GamePlayOptions.PlasmaRadiusStart,GamePlayOptions.PlasmaRadiusStart,GamePlayOptions.PlasmaRadiusStart);
		endScale = new Vector3(GamePlayOptions.PlasmaRadiusEnd,GamePlayOptions.PlasmaRadiusEnd,GamePlayOptions.PlasmaRadiusEnd);
	}
	
	public virtual void Update () 
	{ 
		// With a delay of 0.5, rate is 2. At 60 fps, t grows about 0.033 per frame and passes 1
		// after roughly 31 frames. Lerp clamps, so the scale stops at endScale.
		t += Time.deltaTime * rate;
        
        transform.localScale = Vector3.Lerp(startScale,endScale,t);
        
        if(t>1)
			Destroy(this.gameObject);
		
	}	
}
