using UnityEngine;
using System;

/// <summary>
/// Static picture with text, using the wide-button layout in a fixed white tint. Its input handlers
/// are never overridden here, so it reacts only as zaltaLinElement does.
/// </summary>
[Serializable]
public class zaltaLinCaption : zaltaLinElement
{
    public Rect pictureRect;
    public Rect textRect;
    public Vector2 centerOffset;

    private Mesh _mesh;

    public override void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
    {
        base.Init(manager, leftUpPosition, depth, layer);
        InitMesh();
        SetMesh(_mesh);
    }

    private void InitMesh()
    {
        Texture tx0 = _manager.materialList[materialID].mainTexture;
        _mulUV = new Vector2(1.0f / tx0.width, 1.0f / tx0.height);
        // pictureRect fills the frame slot and centerOffset is used in both axes, unlike the
        // buttons, which pass only an x offset.
        _mesh = zaltaLinButtonWide.CreateWideButtonMesh(pictureRect,
                                                     textRect,
                                                     Color.white,
                                                     _depth,
                                                     rect,
                                                     _mulUV,
                                                     centerOffset);
    }

    public override void Main()
    {
    }
}
