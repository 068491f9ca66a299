/*
 * Provides a wide touch button that cycles through several labels. Each release inside the button
 * advances _value and reports it to the manager. It builds one released and one pressed mesh per
 * textRect entry with zaltaLinButtonWide.CreateWideButtonMesh. _value picks which pair is shown.
 * SendMsg lets the manager set the value from outside.
 */
using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// Like zaltaLinButtonWide but with one mesh pair per textRect entry; _value selects the label and
/// must stay within 0..textRect.Length-1.
/// </summary>
[Serializable]
public class zaltaLinButtonWideValue : zaltaLinElement
{
    public Rect buttonRect;

    /// <summary>
    /// One label texture region per value; it needs at least one entry, since Init indexes the
    /// arrays built from it.
    /// </summary>
    public Rect[] textRect;

    public int centerOffset;

    public Color upColor;

    public Color downColor;

    /// <summary>
    /// Index of the shown label, and the value sent with Click.
    /// </summary>
    public int _value;

    [HideInInspector]
    public bool _downFlag;

    [HideInInspector]
    public int _LachedFinger;

    [HideInInspector]
    public Mesh[] upMesh;

    [HideInInspector]
    public Mesh[] downMesh;

    public zaltaLinButtonWideValue()
    {
        _LachedFinger = -1;
    }

    public override void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
    {
        zaltaLinButtonWideValue zaltaLinButtonWideValue = this;
        base.Init(manager, leftUpPosition, depth, layer);
        zaltaLinButtonWideValue.InitMesh();
        SetMesh(upMesh[_value]);
    }

    public override zaltaLinElement Press(int fingerId, Vector2 startTouchPosition)
    {
        zaltaLinButtonWideValue result;
        if (_LachedFinger < 0 && rect.Contains(ConvertPosition(startTouchPosition)))
        {
            _LachedFinger = fingerId;
            this.SetMesh(downMesh[_value]);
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
        if (rect.Contains(ConvertPosition(position)))
        {
            if (!_downFlag)
            {
                this.SetMesh(downMesh[_value]);
                _downFlag = true;
            }
        }
        else if (_downFlag)
        {
            this.SetMesh(upMesh[_value]);
            _downFlag = false;
        }
        return true;
    }

    public override void Release(Vector2 position, Vector2 startPosition, Vector2 speed)
    {
        _LachedFinger = -1;
        if (rect.Contains(ConvertPosition(position)) && gameObject.active)
        {
            // Wraps to the first label after the last: with 3 labels, _value 2 becomes Repeat(3,
            // 3) = 0.
            _value = checked((int)Mathf.Repeat((float)(_value + 1), (float)textRect.Length));
            _manager.Click(elementID, _value);
        }
        // The mesh is reset using the already advanced _value, so the new label shows at once.
        this.SetMesh(upMesh[_value]);
    }

    private void InitMesh()
    {
        Texture mainTexture = _manager.materialList[materialID].mainTexture;
        _mulUV = new Vector2(1f / (float)mainTexture.width, 1f / (float)mainTexture.height);
        int length = textRect.Length;
        upMesh = new Mesh[length];
        downMesh = new Mesh[length];
        // Meshes are built up front for every label, so later value changes only swap meshes.
        for (int i = 0; i < length; i = checked(i + 1))
        {
            upMesh[i] = zaltaLinButtonWide.CreateWideButtonMesh(buttonRect, textRect[i], upColor, _depth, rect, _mulUV, new Vector2((float)centerOffset, 0f));
            downMesh[i] = zaltaLinButtonWide.CreateWideButtonMesh(buttonRect, textRect[i], downColor, _depth, rect, _mulUV, new Vector2((float)centerOffset, 0f));
        }
    }

    public override void SendMsg(int elementID, int value)
    {
        if (elementID == this.elementID)
        {
            // Values from outside are clamped, not wrapped: with 3 labels, 5 becomes 2 and -1
            // becomes 0.
            _value = Mathf.Clamp(value, 0, checked(textRect.Length - 1));
            this.SetMesh(upMesh[_value]);
        }
    }

    public override void Main()
    {
    }
}
