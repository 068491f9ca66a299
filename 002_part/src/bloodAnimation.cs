/*
 * Grows the object from scale 1 to 3 in a coroutine, then destroys it once liveInterval, 3 seconds
 * by default, has passed after the growth ends.
 */
using System;
using UnityEngine;
using System.Collections;
using ICSharpCode.SharpZipLib.Zip;

[Serializable]
public class bloodAnimation : MonoBehaviour
{

    public float liveInterval;

    private bool scaleAnimationCompleted;

    private float timer;

    public void Main()
{
}

public bloodAnimation()
{
    this.liveInterval = 3.0f;
}

public virtual IEnumerator ScaleAnimation()
{
    float t = 0;
    var from = new Vector3(1.0f, 1.0f, 1.0f);
    var to = new Vector3(3.0f, 3.0f, 3.0f);
    // After a 0.1 s pause, t rises by 0.1 per frame, so the growth lasts about ten frames at any
    // frame rate.
    yield return new WaitForSeconds(0.1f);
    while (t < ((float) 1))
    {
        transform.localScale = Vector3.Slerp(from, to, t);
        t += 0.1f;
        yield return null;
    }
    
    scaleAnimationCompleted = true;
}

public virtual void Start()
{
    scaleAnimationCompleted = false;
    StartCoroutine("ScaleAnimation");
}

public virtual void Update()
{
    if (!this.scaleAnimationCompleted)
    {
        return ;
    }
    
    // The lifetime only counts after the growth completes.
    timer += Time.deltaTime;
    if (this.timer > this.liveInterval)
    {
        Destroy(gameObject);
    }
    
}

}
