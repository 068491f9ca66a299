/*
 * Plays a tile grid once: Start shows the top-left tile, Update advances tiles by this component's
 * own timer and destroys the game object once the index passes the last tile.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using ICSharpCode.SharpZipLib.Zip;

[Serializable]
public class animated_textureUV_Once : MonoBehaviour
{

    // -------------- UV buffer ------------

    public int uvAnimationTileX;

    public int uvAnimationTileY;

    public float framesPerSecond;

    public int oldIndex;

    private float timer;

    public void Main()
{
}

public animated_textureUV_Once()
{
    this.uvAnimationTileX = 3;
    this.uvAnimationTileY = 3;
    this.framesPerSecond = 10.0f;
}

public virtual void Start()
{
    // Tile 0 is set here because Update skips index 0 while oldIndex is still 0.
    var size = new Vector2(((float) 1) / this.uvAnimationTileX, ((float) 1) / this.uvAnimationTileY);
    var u = 0;
    var v = 0;
    var offset = new Vector2(u * size.x,((float) 1) - size.y - (v * size.y));
    renderer.material.SetTextureOffset("_MainTex", offset);
    renderer.material.SetTextureScale("_MainTex", size);
}

public virtual void Update()
{
    timer += Time.deltaTime;
    // The timer counts from this component's first Update, not game time; e.g. 0.35 s at 10 fps is
    // frame 3.
    var index = checked((int) (this.timer * this.framesPerSecond));
    // With the default 3×3 grid index 9 is reached after 0.9 s; Destroy takes effect at the end of
    // the frame, so the code below still runs.
    if (index >= (checked(this.uvAnimationTileX * this.uvAnimationTileY)))
    {
        Destroy(gameObject);
    }
    
    if (oldIndex != index)
    {
        oldIndex = index;
        var size = new Vector2(((float) 1) / this.uvAnimationTileX, ((float) 1) / this.uvAnimationTileY);
        var u = ((int) (index % (this.uvAnimationTileX)));
        var v = ((int) (index / (this.uvAnimationTileX)));
        var offset = new Vector2(u * size.x,((float) 1) - size.y - (v * size.y));
        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }
}

}
