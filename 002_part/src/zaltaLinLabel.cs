/*
 * Draws a line of text as one mesh of textured quads, one per character, cut from a grid of
 * 32×38-pixel glyph cells in the material's texture. Init runs the base setup, then InitMesh reads
 * the texture size to get the UV scale and the number of cells per row; only after that can text
 * be laid out. SetTextRight places glyphs from the last character leftward, so the string ends at
 * rect.x, and gives a narrower advance to characters listed in smallSymbols. SetGlyph writes each
 * glyph's four vertices, colours, UVs and six indices into arrays that are then handed to the mesh
 * in one go.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public partial class zaltaLinLabel : zaltaLinElement
{
    public string text;

    public int height;

    private Vector2 symbolSize;

    /// <summary>
    /// A character's position in this string is its cell index in the texture grid, counted along
    /// rows; the trailing space is also the fallback cell for unknown characters.
    /// </summary>
    protected string symbols;

    /// <summary>
    /// Default advance in pixels from one glyph to the next.
    /// </summary>
    private int offset;

    private string smallSymbols;

    /// <summary>
    /// Pixels taken back from the advance for the character at the same index in smallSymbols; both
    /// hold 13 entries, so '.' (index 5) advances 26 - 18 = 8 pixels.
    /// </summary>
    private int[] offsetSmall;

    private Mesh _mesh;

    /// <summary>
    /// Number of glyph cells in one texture row, set by InitMesh.
    /// </summary>
    private int _stringWidth;

    private string _text;

    private float _centerX;

    /// <summary>
    /// Running x offset of the current glyph from rect.x; it only grows more negative, and after
    /// layout it is minus the text's width.
    /// </summary>
    protected int offsetTotal;

    public zaltaLinLabel()
    {
        this.height = 32;
        this.symbolSize = new Vector2(32f, 38f);
        this.symbols = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz:./,;!?-Х&@~\"' ";
        this.offset = 26;
        this.smallSymbols = "1ijl:.,;!? \"'";
        this.offsetSmall = new int[]
            {14, 18, 8, 18, 18, 18, 14, 14, 18, 8, 12, 2, 14};
        this._text = string.Empty;
    }

    public override void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
    {
        base.Init(manager, leftUpPosition, depth, layer);
        // InitMesh has to run before SetText, because layout needs _mesh, _mulUV and _stringWidth.
        this.InitMesh();
        this.SetText(this.text);
    }

    public override float GetCenterX()
    {
        return this._centerX;
    }

    private void InitMesh()
    {
        Texture mainTexture =
            zaltaLinElement._manager.materialList[this.materialID].mainTexture;
        // Multiplying a pixel position by these factors turns it into a texture coordinate in
        // 0..1.
        this._mulUV = new Vector2(1 / (float) mainTexture.width, 1 / (float) mainTexture.height);
        this._mesh = new Mesh();
        base.SetMesh(this._mesh);
        // For example, a 256-pixel-wide texture holds floor(256 / 32) = 8 cells per row.
        this._stringWidth = (int) Mathf.Floor(mainTexture.width / this.symbolSize.x);
    }

    public override void SetText(string text)
    {
        this.SetText(text, Color.white, false);
    }

    public override void SetTextRight(string text, object color)
    {
        // Text equal to the last string returns at once, so the mesh is rebuilt only on change;
        // because _text starts empty, a first empty string leaves the mesh as it is.
        if (text == this._text)
            return;
        this._text = text;
        Vector3[] array = new Vector3[this._text.Length*4];
        Color[] array2 = new Color[this._text.Length*4];
        Vector2[] array3 = new Vector2[this._text.Length*4];
        int[] array4 = new int[this._text.Length*6];
        this.offsetTotal = 0;
        // Walks the characters from last to first: glyph i is character Length-1-i. For "a1", '1'
        // gets offsetTotal -26 + 14 = -12, then 'a' gets -38, so 'a' sits at rect.x - 38 and '1'
        // at rect.x - 12.
        for (int i = 0; i < this._text.Length; i++)
        {
            int num = this.symbols.IndexOf(this._text[this._text.Length - 1 - i]);
            this.offsetTotal -= this.offset;
            int num2 = this.smallSymbols.IndexOf(this._text[this._text.Length - 1 - i]);
            if (num2 >= 0)
                this.offsetTotal += this.offsetSmall[num2];
            Rect rect = new Rect((float) (this.offsetTotal + this.rect.x), this.rect.y, this.symbolSize.x,
                this.symbolSize.y);
            this.SetGlyph(i, num, rect, (Color) color, array, array2, array3, array4);
        }
        // Stores a fixed share of the negative width, which GetCenterX returns.
        this._centerX = this.offsetTotal*0.42f;
        // Clear comes before the new arrays are set, so triangles never point past a shorter
        // vertex array.
        this._mesh.Clear();
        this._mesh.vertices = array;
        this._mesh.colors = array2;
        this._mesh.uv = array3;
        this._mesh.triangles = array4;
    }

    /// <summary>Glyph i's quad: its corners at rect, its colour, its atlas cell num and two triangles.</summary>
    private void SetGlyph(int i, int num, Rect rect, Color color, Vector3[] array, Color[] array2, Vector2[] array3,
        int[] array4)
    {
        // Screen y grows downward, so y is negated; PIXEL_SIZE scales pixels to world units. The
        // corners go bottom-left, top-left, top-right, bottom-right.
        array[i*4] = new Vector3(rect.xMin*zaltaLinManager.PIXEL_SIZE, -rect.yMax*zaltaLinManager.PIXEL_SIZE,
            this._depth);
        array[i*4 + 1] = new Vector3(rect.xMin*zaltaLinManager.PIXEL_SIZE, -rect.yMin*zaltaLinManager.PIXEL_SIZE,
            this._depth);
        array[i*4 + 2] = new Vector3(rect.xMax*zaltaLinManager.PIXEL_SIZE, -rect.yMin*zaltaLinManager.PIXEL_SIZE,
            this._depth);
        array[i*4 + 3] = new Vector3(rect.xMax*zaltaLinManager.PIXEL_SIZE, -rect.yMax*zaltaLinManager.PIXEL_SIZE,
            this._depth);
        array2[i*4] = (array2[i*4 + 1] = (array2[i*4 + 2] = (array2[i*4 + 3] = color)));
        // A character outside the symbol set takes the space's cell.
        if (num < 0)
            num = this.symbols.IndexOf(' ');
        // Cell column is num % _stringWidth and row is floor(num / _stringWidth); with 8 cells per
        // row, 'A' (index 10) is column 2, row 1.
        Vector2 vector =
            new Vector2((float) (num%this._stringWidth), Mathf.Floor(1*num/(float) this._stringWidth));
        Rect rect2 = new Rect(vector.x*this.symbolSize.x*this._mulUV.x,
            vector.y*this.symbolSize.y*this._mulUV.y, this.symbolSize.x*this._mulUV.x,
            this.symbolSize.y*this._mulUV.y);
        // Rows are counted from the top of the texture while v runs from the bottom, hence 1 - y.
        array3[i*4] = new Vector2(rect2.xMin, 1f - rect2.yMax);
        array3[i*4 + 1] = new Vector2(rect2.xMin, 1f - rect2.yMin);
        array3[i*4 + 2] = new Vector2(rect2.xMax, 1f - rect2.yMin);
        array3[i*4 + 3] = new Vector2(rect2.xMax, 1f - rect2.yMax);
        // Two triangles, corners 0-1-2 and 2-3-0, cover the quad.
        array4[i*6 + 0] = i*4 + 0;
        array4[i*6 + 1] = i*4 + 1;
        array4[i*6 + 2] = i*4 + 2;
        array4[i*6 + 3] = i*4 + 2;
        array4[i*6 + 4] = i*4 + 3;
        array4[i*6 + 5] = i*4 + 0;
    }

    public override string GetText()
    {
        return this._text;
    }

    public override void Main()
    {
    }
}
