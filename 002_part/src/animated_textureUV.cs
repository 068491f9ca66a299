/*
 * Plays a looping flipbook by moving and scaling the material's main texture window across a grid
 * of tiles, choosing the tile from total game time and framesPerSecond.
 */
using System;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

[Serializable]
public class animated_textureUV : MonoBehaviour
{

    // -------------- UV buffer ------------

    public int uvAnimationTileX;

    public int uvAnimationTileY;

    public float framesPerSecond;

    public int oldIndex;

    public void Main()
{
}

public animated_textureUV()
{
    this.uvAnimationTileX = 3;
    this.uvAnimationTileY = 3;
    this.framesPerSecond = 10.0f;
}

public virtual void Update()
{
    // Frame number from game time, e.g. 10 at 1.0 s and 10 fps; checked makes an out-of-range cast
    // throw.
    var index = checked((int) (Time.time * this.framesPerSecond));
    // Wraps into the tile count: 10 % 9 = 1 for the default 3×3 grid.
    index = ((int) (index % (checked(this.uvAnimationTileX * this.uvAnimationTileY))));
    // oldIndex starts at 0, so nothing is set until the index first leaves 0.
    if (oldIndex != index)
    {
        oldIndex = index;
        var size = new Vector2(((float) 1) / this.uvAnimationTileX, ((float) 1) / this.uvAnimationTileY);
        var u = ((int) (index % (this.uvAnimationTileX)));
        var v = ((int) (index / (this.uvAnimationTileX)));
        // Rows count down from the top: tile 3 is u 0, v 1, giving offset (0, 1 − 1/3 − 1/3) = (0,
        // 1/3).
        var offset = new Vector2(u * size.x,((float) 1) - size.y - (v * size.y));
        renderer.material.SetTextureOffset("_MainTex", offset);
        renderer.material.SetTextureScale("_MainTex", size);
    }
}

}
