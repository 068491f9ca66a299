using System;
using UnityEngine;

public partial class zaltaLinLabel
{
    public virtual void SetText(string text, Color color, bool forceUpdate)
    {
        // One colour for every line.
        Color[] colors = new Color[text.Split('\n').Length];
        for (int i = 0; i < colors.Length; i++)
            colors[i] = color;
        this.SetText(text, colors, forceUpdate);
    }

    /// <summary>
    /// Lays glyphs out rightwards from rect.x; each "\n" starts a new line height pixels lower,
    /// and line n takes colors[n]. An unchanged string returns at once unless forceUpdate is set,
    /// so a colour change alone needs forceUpdate to redraw.
    /// </summary>
    public virtual void SetText(string text, Color[] colors, bool forceUpdate)
    {
        if (text == this._text && !forceUpdate)
            return;
        this._text = text;
        Vector3[] array = new Vector3[this._text.Length*4];
        Color[] array2 = new Color[this._text.Length*4];
        Vector2[] array3 = new Vector2[this._text.Length*4];
        int[] array4 = new int[this._text.Length*6];
        this.offsetTotal = 0;
        int line = 0;
        int widest = 0;
        for (int i = 0; i < this._text.Length; i++)
        {
            // A line break draws nothing; its quad stays empty.
            if (this._text[i] == '\n')
            {
                line++;
                this.offsetTotal = 0;
                continue;
            }
            int num = this.symbols.IndexOf(this._text[i]);
            Rect rect = new Rect((float) (this.offsetTotal + this.rect.x), this.rect.y + line*this.height,
                this.symbolSize.x, this.symbolSize.y);
            // The pen steps right by offset, less the give-back of a narrow glyph.
            this.offsetTotal += this.offset;
            int num2 = this.smallSymbols.IndexOf(this._text[i]);
            if (num2 >= 0)
                this.offsetTotal -= this.offsetSmall[num2];
            if (this.offsetTotal > widest)
                widest = this.offsetTotal;
            this.SetGlyph(i, num, rect, colors[line], array, array2, array3, array4);
        }
        // Measured on the widest line, with the same factor as SetTextRight.
        this._centerX = widest*0.42f;
        this._mesh.Clear();
        this._mesh.vertices = array;
        this._mesh.colors = array2;
        this._mesh.uv = array3;
        this._mesh.triangles = array4;
    }
}
