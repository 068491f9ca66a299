/*
 * Shows a vertical picker three items at a time: the previous item in a short slot at the top, the
 * current one in a tall middle slot and the next one in a short slot at the bottom, each slot
 * built from a background, a picture cut from a frame atlas and a label. _value is the fractional
 * list position; Press, Move and Release turn a vertical drag of 105 pixels per item, a fling or a
 * tap into a new value, and a fling or a tap sets a target that Render approaches along a cubic
 * curve. UpdateMesh rebuilds the shared vertex arrays and the labels, blending slot sizes by the
 * fraction of _value. Choices are reported through the manager's Click, and SendMsg sets the
 * position, count and offset from outside.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class zaltaLinList : zaltaLinElement
{
    public Rect backRect;

    public Rect frameRect;

    [HideInInspector]
    public int elementCount;

    /// <summary>
    /// Added to a position to get the index into elementFrame, captions and content, and added to
    /// the index reported by a centre tap.
    /// </summary>
    public int elementOffset;

    public int frameCount;

    /// <summary>
    /// Row in the frame atlas for each item's picture.
    /// </summary>
    public int[] elementFrame;

    public string[] captions;

    public string[] content;

    public zaltaLinLabel[] lables;

    public zaltaLinPictire[] arrows;

    private float _value;

    /// <summary>
    /// Finger holding the list, or -1 when none.
    /// </summary>
    private int _LachedFinger;

    /// <summary>
    /// Value at the start of a drag; once a fling or tap has been handled, the target item index.
    /// </summary>
    private float _startValue;

    /// <summary>
    /// Divisor for fling distance and duration, in items per second.
    /// </summary>
    private float _friction;

    /// <summary>
    /// Cubic coefficients from GetCoef3 that Render evaluates.
    /// </summary>
    private float[] _coef;

    /// <summary>
    /// Time left in the current animation; Render animates only while this is above zero.
    /// </summary>
    private float _deltaTime;

    /// <summary>
    /// Set once a drag has passed the 6-pixel threshold, so that Release treats the gesture as a
    /// drag and not a tap.
    /// </summary>
    private bool _moveFlag;

    private Mesh _mesh;

    private Vector3[] _vertices;

    private Color[] _colors;

    private Vector2[] _uv;

    private int[] _triangles;

    /// <summary>
    /// Highest index drawn from the normal frame column for element 23; items above it use the
    /// column 308 pixels to the right.
    /// </summary>
    private int _maxCamp;

    public zaltaLinList()
    {
        this._LachedFinger = -1;
        this._friction = 30f;
        // The sizes match the offsets used in UpdateMesh: three backgrounds at vertex 0, 16 and 32
        // (triangles 0, 54, 108) and three pictures at vertex 48, 52 and 56 (triangles 162, 168,
        // 174).
        this._vertices = new Vector3[60];
        this._colors = new Color[60];
        this._uv = new Vector2[60];
        this._triangles = new int[180];
        this._maxCamp = 32;
    }

    public override void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
    {
        // elementCount has to be set before InitMesh, which draws the first layout through
        // UpdateMesh.
        if (base.elementID == 21 || base.elementID == 26)
            this.elementCount = this.frameCount;
        else
            this.elementCount = this.elementFrame.Length;
        base.Init(manager, leftUpPosition, depth, layer);
        this.InitMesh();
        base.SetMesh(this._mesh);
    }

    public override zaltaLinElement Press(int fingerId, Vector2 startTouchPosition)
    {
        zaltaLinList result;
        // Only one finger can hold the list, and an empty list takes no touch.
        if (this._LachedFinger < 0 && this.rect.Contains(base.ConvertPosition(startTouchPosition)) &&
            this.elementCount > 0)
        {
            this._startValue = this._value;
            this._LachedFinger = fingerId;
            this._deltaTime = 0f;
            // Press sets _deltaTime to zero, which stops any running animation at the current
            // value.
            this.UpdateMesh();
            this._moveFlag = false;
            result = this;
        }
        else
            result = null;
        return result;
    }

    public override bool Move(Vector2 position, Vector2 startPosition)
    {
        position = base.ConvertPosition(position);
        startPosition = base.ConvertPosition(startPosition);
        // A movement within 6 pixels of the start is taken as a tap until it passes the threshold;
        // after that, every move follows the finger.
        if (Mathf.Abs(startPosition.y - position.y) > 6f || this._moveFlag)
        {
            this._value = this._startValue + (startPosition.y - position.y)/105f;
            // The upper bound is elementCount here; UpdateMesh then narrows _value to elementCount
            // - 1 and stores it back.
            this._value = Mathf.Clamp(this._value, 0f, this.elementCount);
            this.UpdateMesh();
            this._moveFlag = true;
        }
        return true;
    }

    public override void Release(Vector2 position, Vector2 startPosition, Vector2 speed)
    {
        position = base.ConvertPosition(position);
        startPosition = base.ConvertPosition(startPosition);
        this._LachedFinger = -1;
        if (this._moveFlag)
        {
            this._value = this._startValue + (startPosition.y - position.y)/105f;
            this._value = Mathf.Clamp(this._value, 0f, this.elementCount);
            // Converts touch speed to items per second, reversed to match the drag direction and
            // limited to ±30.
            float num = -Mathf.Clamp(speed.y/105f, -30f, 30f);
            // Adds a braking distance of num²/friction/4 and rounds to the nearest item; at
            // speed.y = -1050, num is 10, the distance is 100/30/4 ≈ 0.83, and from 2.3 the target
            // is round(3.13) = 3.
            this._startValue = Mathf.Round(this._value + num*num/this._friction/4*Mathf.Sign(num));
            this._startValue = Mathf.Clamp(this._startValue, 0f, this.elementCount - 1);
            // GetCoef3 receives the offset from the target, so the curve starts at the current
            // value with the fling speed.
            this._coef = this.GetCoef3(num, this._value - this._startValue);
        }
        else if (this.rect.Contains(position))
        {
            // Taps in the top 71 pixels step back one item, taps below 205 step forward one, and
            // taps in between select.
            if (position.y - this.rect.y < 71f)
            {
                // At the first item no animation starts, and _startValue still holds the value
                // saved by Press, so the click below reports the current item.
                if (this._value > 0)
                {
                    this._startValue = Mathf.Max(Mathf.Round(this._value - 1), 0);
                    this._coef = this.GetCoef3(0, this._value - this._startValue);
                }
            }
            else if (position.y - this.rect.y > 205f)
            {
                if (this._value < this.elementCount - 1)
                {
                    this._startValue = Mathf.Min(Mathf.Round(this._value + 1), this.elementCount - 1);
                    this._coef = this.GetCoef3(0, this._value - this._startValue);
                }
            }
            else
            {
                // Reports a selection as a non-negative index that includes elementOffset: the item drawn in
                // the centre, the nearest one while the list is still moving.
                zaltaLinElement._manager.Click(base.elementID, (int) (Mathf.Round(this._value) + this.elementOffset));
                return;
            }
        }
        else
            return;
        // Reports the target as a negative number, -index - 1; target 3 is sent as -4, which keeps
        // it apart from the non-negative centre selection.
        zaltaLinElement._manager.Click(base.elementID, (int) (-this._startValue - 1));
    }

    /// <summary>
    /// Builds a cubic that Render runs over the remaining time t: value = target - a·t³ + b·t². At
    /// t = T it equals target + D, the current value, moving at speed V, and at t = 0 it is the
    /// target with zero speed. T is |V|/friction but no shorter than 0.2 s, and setting _deltaTime
    /// here starts the animation. Stepping from 2 to 3 (V = 0, D = -1) gives a = -250 and b = -75,
    /// and at t = 0.2 the value is 3 - 25·0.04 = 2.
    /// </summary>
    private float[] GetCoef3(float V, float D)
    {
        this._deltaTime = Mathf.Max(Mathf.Abs(V)/this._friction, 0.2f);
        return new float[]
            {
                (2*D + V*this._deltaTime)/this._deltaTime/this._deltaTime/this._deltaTime,
                (3*D + V*this._deltaTime)/this._deltaTime/this._deltaTime
            };
    }

    public override void Render(float deltaTime)
    {
        if (this._deltaTime > 0f)
        {
            this._deltaTime -= deltaTime;
            this._value = this._startValue -
                          (this._coef[0]*this._deltaTime - this._coef[1])*this._deltaTime*this._deltaTime;
            // Once the time runs out, the value snaps to the target, so a coarse last frame never
            // overshoots.
            if (this._deltaTime < 0f)
            {
                this._deltaTime = 0f;
                this._value = this._startValue;
            }
            this.UpdateMesh();
        }
    }

    private void InitMesh()
    {
        if (base.elementID == 23)
            this._maxCamp = GamePlayOptions.GetCampaignLastLevel();
        Texture mainTexture =
            zaltaLinElement._manager.materialList[base.materialID].mainTexture;
        this._mulUV = new Vector2(1 / (float) mainTexture.width, 1 / (float) mainTexture.height);
        this._mesh = new Mesh();
        // Replaces the arrays made in the constructor with fresh ones of the same size.
        this._vertices = new Vector3[60];
        this._colors = new Color[60];
        this._uv = new Vector2[60];
        this._triangles = new int[180];
        this.UpdateMesh();
    }

    public override void UpdateArrows()
    {
        if (this.arrows == null || this.arrows.Length != 3)
            return;
        // Arrows 0 and 2 are the top and bottom ones: each is hidden at its end of the list, and
        // otherwise all three follow this element's active state.
        if (this.elementCount <= 0)
        {
            ((Component) this.arrows[0]).gameObject.active = false;
            ((Component) this.arrows[1]).gameObject.active = false;
            ((Component) this.arrows[2]).gameObject.active = false;
        }
        else
        {
            ((Component) this.arrows[0]).gameObject.active = ((this._value != 0)
                ? base.gameObject.active
                : false);
            ((Component) this.arrows[1]).gameObject.active = base.gameObject.active;
            ((Component) this.arrows[2]).gameObject.active = ((this._value != this.elementCount - 1f)
                ? base.gameObject.active
                : false);
        }
    }

    private void UpdateMesh()
    {
        // Items whose index, with elementOffset added, is above num are drawn from the frame
        // column 308 pixels to the right. For element 21 at purchase type 0 only indices 0 and 1
        // stay normal, and for element 26 below type 2 num is -1, so every item shifts.
        int num = 32;
        int num2 = base.elementID;
        if (num2 == 23)
            num = this._maxCamp;
        else if (num2 == 21)
        {
            if (GUIManagerMainScene.GetPurType() < 1)
                num = 1;
        }
        else if (num2 == 26)
        {
            if (GUIManagerMainScene.GetPurType() < 2)
                num = -1;
        }
        if (this.elementCount <= 0)
        {
            this._mesh.Clear();
            if (this.lables != null && this.lables.Length == 3)
            {
                this.lables[0].SetText(string.Empty);
                this.lables[1].SetText(string.Empty);
                this.lables[2].SetText(string.Empty);
            }
            if (this.arrows != null && this.arrows.Length == 3)
            {
                ((Component) this.arrows[0]).gameObject.active = false;
                ((Component) this.arrows[1]).gameObject.active = false;
                ((Component) this.arrows[2]).gameObject.active = false;
            }
        }
        else
        {
            // Clamping here also pulls back the elementCount bound that Move and Release allow.
            this._value = Mathf.Clamp(this._value, 0f, this.elementCount - 1f);
            // Fraction of the way from one item to the next; it chooses among the resting layout
            // and the two halves of the scroll transition.
            float num3 = this._value%1f;
            Rect rect = default(Rect);
            rect.x = this.frameRect.x;
            rect.width = this.frameRect.width;
            // The frame atlas is split into frameCount rows of equal height. With height 400 and
            // frameCount 4, row 2 starts 200 pixels below frameRect.y.
            rect.height = this.frameRect.height/this.frameCount;
            // Previous, current and next indices, each rounded and clamped into the list and then
            // shifted by elementOffset. At the ends the missing neighbour repeats the end item,
            // and it is hidden by a transparent colour.
            int num4 =
                (int)
                    (Mathf.Clamp(Mathf.Round(this._value - 1), 0,
                        this.elementCount - 1) + this.elementOffset);
            int num5 =
                (int) (Mathf.Clamp(Mathf.Round(this._value), 0, this.elementCount - 1) + this.elementOffset);
            int num6 =
                (int)
                    (Mathf.Clamp(Mathf.Round(this._value + 1), 0,
                        this.elementCount - 1) + this.elementOffset);
            float num7 = this.frameRect.y + this.frameRect.height/this.frameCount*this.elementFrame[num4];
            float num8 = this.frameRect.x;
            if (num4 > num || ((base.elementID == 26 || base.elementID == 32) && this.elementFrame[num4] > 1 &&
                               GUIManagerMainScene.GetPurType() < 2))
                num8 += 308f;
            float num9 = this.frameRect.y + this.frameRect.height/this.frameCount*this.elementFrame[num5];
            float num10 = this.frameRect.x;
            if (num5 > num || ((base.elementID == 26 || base.elementID == 32) && this.elementFrame[num5] > 1 &&
                               GUIManagerMainScene.GetPurType() < 2))
                num10 += 308f;
            float num11 = this.frameRect.y + this.frameRect.height/this.frameCount*this.elementFrame[num6];
            float num12 = this.frameRect.x;
            if (num6 > num || ((base.elementID == 26 || base.elementID == 32) && this.elementFrame[num6] > 1 &&
                               GUIManagerMainScene.GetPurType() < 2))
                num12 += 308f;
            string text = this.captions[num4];
            string text2 = this.captions[num5];
            string text3 = this.content[num5];
            string text4 = this.captions[num6];
            // At rest, the top slot spans y+0..66, the middle one y+76..200 and the bottom one
            // y+210..276; pictures are inset 4 pixels, and the side pictures are half width and
            // centred.
            if (num3 == 0f)
            {
                if (this.arrows != null && this.arrows.Length == 3)
                {
                    ((Component) this.arrows[0]).gameObject.active = ((this._value != 0)
                        ? base.gameObject.active
                        : false);
                    ((Component) this.arrows[1]).gameObject.active = base.gameObject.active;
                    ((Component) this.arrows[2]).gameObject.active = ((this._value != this.elementCount - 1f)
                        ? base.gameObject.active
                        : false);
                }
                Color color = (this._value != 0)
                    ? Color.white
                    : new Color(0f, 0f, 0f, 0f);
                Color color2 = (this._value != this.elementCount - 1f)
                    ? Color.white
                    : new Color(0f, 0f, 0f, 0f);
                zaltaLinElement.CreatePicture9x9MeshPart(new Rect(this.rect.x, this.rect.y + 0f, this.rect.width,
                    66f), this.backRect, color, this._depth, this._mulUV, this._vertices, this._colors, this._uv,
                    0, this._triangles, 0);
                rect.y = num7;
                rect.x = num8;
                zaltaLinElement.CreatePicture1x1MeshPart(
                    new Rect(10 + this.rect.x + rect.width*0.25f, this.rect.y + 4f, rect.width*0.5f, 58f), rect,
                    color, this._depth - 0.1f, this._mulUV, this._vertices, this._colors, this._uv, 48,
                    this._triangles, 162);
                zaltaLinElement.CreatePicture9x9MeshPart(new Rect(this.rect.x, this.rect.y + 76f, this.rect.width,
                    124f), this.backRect, Color.white, this._depth, this._mulUV, this._vertices, this._colors,
                    this._uv, 16, this._triangles, 54);
                rect.y = num9;
                rect.x = num10;
                zaltaLinElement.CreatePicture1x1MeshPart(
                    new Rect(10 + this.rect.x, this.rect.y + 80f, rect.width, 116f), rect, Color.white,
                    this._depth - 0.1f, this._mulUV, this._vertices, this._colors, this._uv, 52, this._triangles,
                    168);
                zaltaLinElement.CreatePicture9x9MeshPart(
                    new Rect(this.rect.x, this.rect.y + 210f, this.rect.width, 66f), this.backRect, color2, this._depth,
                    this._mulUV, this._vertices, this._colors, this._uv, 32, this._triangles, 108);
                rect.y = num11;
                rect.x = num12;
                zaltaLinElement.CreatePicture1x1MeshPart(
                    new Rect(10 + this.rect.x + rect.width*0.25f, this.rect.y + 214f, rect.width*0.5f, 58f), rect,
                    color2, this._depth - 0.1f, this._mulUV, this._vertices, this._colors, this._uv, 56,
                    this._triangles, 174);
                if (this.lables != null && this.lables.Length == 3)
                {
                    this.lables[0].rect = new Rect(this.rect.x + 170, this.rect.y + 16, 0f, 0f);
                    this.lables[0].SetText(text, color, true);
                    this.lables[1].rect = new Rect(this.rect.x + 170, this.rect.y + 92, 0f, 0f);
                    // The middle label shows the caption and the content on two lines; the side
                    // labels show captions only.
                    this.lables[1].SetText(RuntimeServices.op_Addition(RuntimeServices.op_Addition(text2, "\n"), text3));
                    this.lables[2].rect = new Rect(this.rect.x + 170, this.rect.y + 226, 0f, 0f);
                    this.lables[2].SetText(text4, color2, true);
                }
            }
            else if (num3 < 0.5f)
            {
                if (this.arrows != null && this.arrows.Length == 3)
                {
                    ((Component) this.arrows[0]).gameObject.active = false;
                    ((Component) this.arrows[1]).gameObject.active = false;
                    ((Component) this.arrows[2]).gameObject.active = false;
                }
                // The shrinking top item fades out fully by a fraction of about 0.15 (1/6.7).
                // Below 0.5 the top slot repeats item 0, so it is made transparent.
                Color color3 = (this._value <= 0.5f)
                    ? new Color(0f, 0f, 0f, 0f)
                    : new Color(1f, 1f, 1f, 1f - num3*6.7f);
                zaltaLinElement.CreatePicture9x9MeshPart(
                    new Rect(this.rect.x, this.rect.y, this.rect.width, 66*(1f - num3)), this.backRect, color3,
                    this._depth, this._mulUV, this._vertices, this._colors, this._uv, 0, this._triangles, 0);
                rect.y = num7;
                rect.x = num8;
                zaltaLinElement.CreatePicture1x1MeshPart(
                    new Rect(10 + this.rect.x + rect.width*0.25f*(1f + num3), this.rect.y + 4f,
                        rect.width*0.5f*(1f - num3), 58*(1f - num3)), rect, color3, this._depth - 0.1f, this._mulUV,
                    this._vertices, this._colors, this._uv, 48, this._triangles, 162);
                zaltaLinElement.CreatePicture9x9MeshPart(
                    new Rect(this.rect.x, this.rect.y + 76*(1f - num3), this.rect.width, 66 + 58*(1f - num3)),
                    this.backRect, Color.white, this._depth, this._mulUV, this._vertices, this._colors, this._uv, 16,
                    this._triangles, 54);
                rect.y = num9;
                rect.x = num10;
                zaltaLinElement.CreatePicture1x1MeshPart(
                    new Rect(10 + this.rect.x + rect.width*num3*0.25f, this.rect.y + 4 + 76*(1f - num3),
                        rect.width*(1f - num3*0.5f), 116*(1f - num3*0.5f)), rect, Color.white, this._depth - 0.1f,
                    this._mulUV, this._vertices, this._colors, this._uv, 52, this._triangles, 168);
                zaltaLinElement.CreatePicture9x9MeshPart(
                    new Rect(this.rect.x, this.rect.y + 76 + 134*(1f - num3), this.rect.width, 66 + 58*num3),
                    this.backRect, Color.white, this._depth, this._mulUV, this._vertices, this._colors, this._uv, 32,
                    this._triangles, 108);
                rect.y = num11;
                rect.x = num12;
                zaltaLinElement.CreatePicture1x1MeshPart(
                    new Rect(10 + this.rect.x + rect.width*0.25f*(1f - num3), this.rect.y + 80 + 134*(1f - num3),
                        rect.width*0.5f*(1f + num3), 58*(1f + num3)), rect, Color.white, this._depth - 0.1f,
                    this._mulUV, this._vertices, this._colors, this._uv, 56, this._triangles, 174);
                if (this.lables != null && this.lables.Length == 3)
                {
                    this.lables[0].rect = new Rect(this.rect.x + 170, this.rect.y + 16, 0f, 0f);
                    this.lables[0].SetText(text, color3, true);
                    this.lables[1].rect = new Rect(this.rect.x + 170, this.rect.y + 16 + 76*(1f - num3), 0f, 0f);
                    this.lables[1].SetText(text2, Color.white, true);
                    this.lables[2].rect = new Rect(this.rect.x + 170, this.rect.y + 92 + 134*(1f - num3), 0f, 0f);
                    this.lables[2].SetText(text4, Color.white, true);
                }
            }
            else
            {
                if (this.arrows != null && this.arrows.Length == 3)
                {
                    ((Component) this.arrows[0]).gameObject.active = false;
                    ((Component) this.arrows[1]).gameObject.active = false;
                    ((Component) this.arrows[2]).gameObject.active = false;
                }
                // The bottom slot fades in only for the last 0.15 or so of the step. Above
                // elementCount - 1.5 it would repeat the last item, so it stays transparent.
                Color color4 = (this._value > this.elementCount - 1.5f)
                    ? new Color(0f, 0f, 0f, 0f)
                    : new Color(1f, 1f, 1f, 1f - (1f - num3)*6.7f);
                zaltaLinElement.CreatePicture9x9MeshPart(
                    new Rect(this.rect.x, this.rect.y + 76*(1f - num3), this.rect.width, 66 + 58*(1f - num3)),
                    this.backRect, Color.white, this._depth, this._mulUV, this._vertices, this._colors, this._uv, 0,
                    this._triangles, 0);
                rect.y = num7;
                rect.x = num8;
                zaltaLinElement.CreatePicture1x1MeshPart(
                    new Rect(10 + this.rect.x + rect.width*num3*0.25f, this.rect.y + 4 + 76*(1f - num3),
                        rect.width*(1f - num3*0.5f), 116*(1f - num3*0.5f)), rect, Color.white, this._depth - 0.1f,
                    this._mulUV, this._vertices, this._colors, this._uv, 48, this._triangles, 162);
                zaltaLinElement.CreatePicture9x9MeshPart(
                    new Rect(this.rect.x, this.rect.y + 76 + 134*(1f - num3), this.rect.width, 66 + 58*num3),
                    this.backRect, Color.white, this._depth, this._mulUV, this._vertices, this._colors, this._uv, 16,
                    this._triangles, 54);
                rect.y = num9;
                rect.x = num10;
                zaltaLinElement.CreatePicture1x1MeshPart(
                    new Rect(10 + this.rect.x + rect.width*0.25f*(1f - num3), this.rect.y + 80 + 134*(1f - num3),
                        rect.width*0.5f*(1f + num3), 58*(1f + num3)), rect, Color.white, this._depth - 0.1f,
                    this._mulUV, this._vertices, this._colors, this._uv, 52, this._triangles, 168);
                zaltaLinElement.CreatePicture9x9MeshPart(
                    new Rect(this.rect.x, this.rect.y + 210 + 76*(1f - num3), this.rect.width, 66*num3), this.backRect,
                    color4, this._depth, this._mulUV, this._vertices, this._colors, this._uv, 32, this._triangles, 108);
                rect.y = num11;
                rect.x = num12;
                zaltaLinElement.CreatePicture1x1MeshPart(
                    new Rect(10 + this.rect.x + rect.width*0.25f*(2f - num3),
                        this.rect.y + 214 + 76*(1f - num3), rect.width*0.5f*num3, 58*num3), rect, color4,
                    this._depth - 0.1f, this._mulUV, this._vertices, this._colors, this._uv, 56, this._triangles, 174);
                if (this.lables != null && this.lables.Length == 3)
                {
                    this.lables[0].rect = new Rect(this.rect.x + 170, this.rect.y + 16 + 76*(1f - num3), 0f, 0f);
                    this.lables[0].SetText(text, Color.white, true);
                    this.lables[1].rect = new Rect(this.rect.x + 170, this.rect.y + 92 + 134*(1f - num3), 0f, 0f);
                    this.lables[1].SetText(text2, Color.white, true);
                    this.lables[2].rect = new Rect(this.rect.x + 170, this.rect.y + 226 + 76*(1f - num3), 0f, 0f);
                    this.lables[2].SetText(text4, color4, true);
                }
            }
            // Writes every slot each time, reusing the same arrays, so the vertex and index counts
            // never change.
            this._mesh.vertices = this._vertices;
            this._mesh.colors = this._colors;
            this._mesh.uv = this._uv;
            this._mesh.triangles = this._triangles;
        }
    }

    public override void SendMsg(int elementID, int value)
    {
        if (elementID == base.elementID)
        {
            this._deltaTime = 0f;
            // A non-negative value selects an item: the value minus elementOffset, clamped into
            // the list, with any running animation stopped.
            if (value >= 0)
                this._value = Mathf.Clamp(value - this.elementOffset, 0, this.elementCount - 1);
            else
            {
                // A negative value carries a new count and offset, encoded as -(count·100 +
                // offset) - 1. For -504, 503 gives offset 3 and count 5; this works only while the
                // offset is below 100.
                this.elementOffset = (0 - value - 1)%100;
                this.elementCount = (0 - value - 1)/100;
                this._value = 0;
            }
            this.UpdateMesh();
        }
        else
            base.SendMsg(elementID, value);
    }

    public static void SetElementCountAndOffset(int elementID, int count, int offset)
    {
        // Encodes the count and offset in the negative form that SendMsg decodes.
        zaltaLinElement._manager.SendMsg(elementID, 0 - (count*100 + offset) - 1);
    }

    public override void Main()
    {
    }
}
