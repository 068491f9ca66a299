/*
 * Draws a touch button whose art stretches to any width, as a three-part strip with a centred
 * label. Init builds two meshes that differ only in vertex colour: a released one and a pressed
 * one. Press latches one finger and shows the pressed mesh. Move swaps the mesh as that finger
 * leaves or re-enters rect. Release unlatches the finger, reports a click to the manager only when
 * the touch ends inside rect on an active object, and restores the released mesh.
 * CreateWideButtonMesh is static, so the other wide elements reuse the same geometry.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class zaltaLinButtonWide : zaltaLinElement
{
    /// <summary>
    /// Pixel region of the button art in the material's texture. Its left and right halves become
    /// fixed-width end caps, and a single column at their seam fills the stretched middle.
    /// </summary>
    public Rect buttonRect;

    /// <summary>
    /// Pixel region of the label art in the texture. It is drawn at its own pixel size, centred in
    /// rect.
    /// </summary>
    public Rect textRect;

    /// <summary>
    /// Horizontal pixel shift of the seam. It is added both to vertex x and, after _mulUV scaling,
    /// to UV u, so the sampled column moves together with the geometry.
    /// </summary>
    public int centerOffset;

    /// <summary>
    /// Tints for the released and pressed meshes; these colours are the only difference between
    /// upMesh and downMesh.
    /// </summary>
    public Color upColor;

    public Color downColor;

    [HideInInspector]
    public bool _downFlag;

    [HideInInspector]
    public int _LachedFinger;

    [HideInInspector]
    public Mesh upMesh;

    [HideInInspector]
    public Mesh downMesh;

    public zaltaLinButtonWide()
    {
        // -1 means no finger is latched; Press accepts a touch only while this is negative.
        _LachedFinger = -1;
    }

    public override void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
    {
        zaltaLinButtonWide zaltaLinButtonWide = this;
        // InitMesh reads _manager, materialID, _depth and rect, so it must run after base.Init.
        base.Init(manager, leftUpPosition, depth, layer);
        zaltaLinButtonWide.InitMesh();
        SetMesh(upMesh);
    }

    public override zaltaLinElement Press(int fingerId, Vector2 startTouchPosition)
    {
        zaltaLinButtonWide result;
        // Returning this claims the touch for this element; null lets another element take it. A
        // second finger is refused while one is latched.
        if (_LachedFinger < 0 && rect.Contains(ConvertPosition(startTouchPosition)))
        {
            _LachedFinger = fingerId;
            this.SetMesh(downMesh);
            _downFlag = true;
            result = this;
        }
        else
        {
            result = null;
        }
        return result;
    }

    public override bool Move(Vector2 position, Vector2 startPosition)
    {
        // The _downFlag check means the mesh is swapped only when the finger crosses the rect
        // edge, not on every move.
        if (rect.Contains(ConvertPosition(position)))
        {
            if (!_downFlag)
            {
                this.SetMesh(downMesh);
                _downFlag = true;
            }
        }
        else if (_downFlag)
        {
            this.SetMesh(upMesh);
            _downFlag = false;
        }
        return true;
    }

    public override void Release(Vector2 position, Vector2 startPosition, Vector2 speed)
    {
        _LachedFinger = -1;
        // The latch is cleared first, so a new press can start even when no click is reported.
        if (rect.Contains(ConvertPosition(position)) && gameObject.active)
        {
            _manager.Click(elementID);
        }
        this.SetMesh(upMesh);
    }

    private void InitMesh()
    {
        Texture mainTexture = _manager.materialList[materialID].mainTexture;
        // Converts texel counts to UV units: for a 512-wide texture _mulUV.x is 1/512, so a
        // buttonRect.x of 128 becomes u = 0.25.
        _mulUV = new Vector2(1f / (float)mainTexture.width, 1f / (float)mainTexture.height);
        upMesh = zaltaLinButtonWide.CreateWideButtonMesh(buttonRect, textRect, upColor, _depth, rect, _mulUV, new Vector2((float)centerOffset, 0f));
        downMesh = zaltaLinButtonWide.CreateWideButtonMesh(buttonRect, textRect, downColor, _depth, rect, _mulUV, new Vector2((float)centerOffset, 0f));
    }

    public static Mesh CreateWideButtonMesh(Rect buttonRect, Rect textRect, Color color, float depth, Rect rect, Vector2 _mulUV, Vector2 centerOffset)
    {
        Mesh mesh = new Mesh();
        // Vertices 0-7 form three quads between rect.yMin and rect.yMax. Example: rect width 200
        // and button width 64 give 32-pixel caps and a 136-pixel middle. Y is negated because rect
        // grows downward. Vertices 8-11 are the label quad at depth - 0.1, centred in rect and
        // moved down by centerOffset.y.
        mesh.vertices = new Vector3[]
        {
            new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth),
            new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth),
            new Vector3((rect.xMin + buttonRect.width * 0.5f + centerOffset.x) * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth),
            new Vector3((rect.xMin + buttonRect.width * 0.5f + centerOffset.x) * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth),
            new Vector3((rect.xMax - buttonRect.width * 0.5f + centerOffset.x) * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth),
            new Vector3((rect.xMax - buttonRect.width * 0.5f + centerOffset.x) * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth),
            new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth),
            new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth),
            new Vector3((rect.x + (rect.width - textRect.width) * 0.5f) * zaltaLinManager.PIXEL_SIZE, -(rect.y + (rect.height + textRect.height) * 0.5f + centerOffset.y) * zaltaLinManager.PIXEL_SIZE, depth - 0.1f),
            new Vector3((rect.x + (rect.width - textRect.width) * 0.5f) * zaltaLinManager.PIXEL_SIZE, -(rect.y + (rect.height - textRect.height) * 0.5f + centerOffset.y) * zaltaLinManager.PIXEL_SIZE, depth - 0.1f),
            new Vector3((rect.x + (rect.width + textRect.width) * 0.5f) * zaltaLinManager.PIXEL_SIZE, -(rect.y + (rect.height - textRect.height) * 0.5f + centerOffset.y) * zaltaLinManager.PIXEL_SIZE, depth - 0.1f),
            new Vector3((rect.x + (rect.width + textRect.width) * 0.5f) * zaltaLinManager.PIXEL_SIZE, -(rect.y + (rect.height + textRect.height) * 0.5f + centerOffset.y) * zaltaLinManager.PIXEL_SIZE, depth - 0.1f)
        };
        mesh.colors = new Color[]
        {
            color,
            color,
            color,
            color,
            color,
            color,
            color,
            color,
            color,
            color,
            color,
            color
        };
        Rect rect2 = new Rect(buttonRect.x * _mulUV.x, buttonRect.y * _mulUV.y, buttonRect.width * _mulUV.x, buttonRect.height * _mulUV.y);
        Rect rect3 = new Rect(textRect.x * _mulUV.x, textRect.y * _mulUV.y, textRect.width * _mulUV.x, textRect.height * _mulUV.y);
        // V is flipped (1 - y) because the pixel rects count from the texture's top. Vertices 2
        // and 4 share one u, so the middle quad stretches a single texel column.
        mesh.uv = new Vector2[]
        {
            new Vector2(rect2.xMin, 1f - rect2.yMax),
            new Vector2(rect2.xMin, 1f - rect2.yMin),
            new Vector2(rect2.xMin + rect2.width * 0.5f + centerOffset.x * _mulUV.x, 1f - rect2.yMax),
            new Vector2(rect2.xMin + rect2.width * 0.5f + centerOffset.x * _mulUV.x, 1f - rect2.yMin),
            new Vector2(rect2.xMax - rect2.width * 0.5f + centerOffset.x * _mulUV.x, 1f - rect2.yMax),
            new Vector2(rect2.xMax - rect2.width * 0.5f + centerOffset.x * _mulUV.x, 1f - rect2.yMin),
            new Vector2(rect2.xMax, 1f - rect2.yMax),
            new Vector2(rect2.xMax, 1f - rect2.yMin),
            new Vector2(rect3.xMin, 1f - rect3.yMax),
            new Vector2(rect3.xMin, 1f - rect3.yMin),
            new Vector2(rect3.xMax, 1f - rect3.yMin),
            new Vector2(rect3.xMax, 1f - rect3.yMax)
        };
        // Three quads (0-1-3-2, 2-3-5-4, 4-5-7-6) draw the left cap, stretched middle and right
        // cap; 8-9-10-11 draws the label. Each quad is two triangles.
        mesh.triangles = new int[]
        {
            0,
            1,
            3,
            3,
            2,
            0,
            2,
            3,
            5,
            5,
            4,
            2,
            4,
            5,
            7,
            7,
            6,
            4,
            8,
            9,
            10,
            10,
            11,
            8
        };
        mesh.RecalculateBounds();
        return mesh;
    }

    public override void Main()
    {
    }
}
