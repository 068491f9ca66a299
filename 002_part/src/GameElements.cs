/*
 * Draws and drives a heads-up display built as a single mesh: eight weapon slots with ammo strips
 * along the top, health and armor readouts, two team score bars and a match timer. Each element is
 * a quad or a three-part strip at a fixed offset inside shared vertex, colour and UV arrays. The
 * setters only rewrite those entries and raise _mustRedraw. Render animates the weapon slots
 * sliding in and out, and it uploads the arrays to the Mesh in any frame where something changed.
 * Init must run first: it builds the mesh, then pushes zero values and Reset through the same
 * setters. A touch on the top panel selects an owned weapon and passes it to the player's
 * WeaponScript.
 */
using System;
using System.Linq;
using UnityEngine;

[System.Serializable]
public class GameElements : zaltaLinElement
{
	public Color activeColor = Color.white;
	public Color inactiveColor = new Color(1.0f, 1.0f, 1.0f, 0.5f);
	/// <summary>
	/// Index of the highlighted slot, 0 to 7.
	/// </summary>
	int _currentWeapon = 0;
	/// <summary>
	/// This starts at -1, as do _health, _armor, _leftValue and _rightValue, so the first call with
	/// 0 or above passes the equality guard and writes the mesh.
	/// </summary>
	int _time = -1;
	/// <summary>
	/// Per-slot state for the eight weapons: ownership, a slide position from 0 (hidden above) to 1
	/// (shown), and the ammo fraction. A _weaponPosition of -1 marks a slot not yet placed since
	/// Reset.
	/// </summary>
	bool[] _isWeapon = new bool[8];
	float[] _weaponPosition = new float[8];
	float[] _ammo = new float[8];
	int _health = -1;
	int _armor = -1;
	int _leftValue = -1;
	int _rightValue = -1;
    int _team = 1;
	/// <summary>
	/// Looked up by tag in Press on first use, then cached.
	/// </summary>
	WeaponScript playerWeapon;
	/// <summary>
	/// Raised by every change and cleared by Render once the arrays have been copied into the Mesh.
	/// </summary>
	bool _mustRedraw = true;
	
    /// <summary>
    /// Last instance to run Init.
    /// </summary>
    public static GameElements @object = null;

    /// <summary>
    /// Horizontal inset in pixels: 32 when zaltaLinManager.iPad is false, otherwise 0. corrUV is
    /// the matching texture x shift for the weapon icons.
    /// </summary>
    public int corr;
    int corrUV;
	
	/// <summary>
	/// Vertex layout of the 216 slots: weapon icons 0–31, ammo strips 32–95, health 96–115, armor
	/// 116–131, left bar 132–159, right bar 160–187, timer 188–215. The 402 triangle indices are
	/// filled without gaps.
	/// </summary>
	Mesh _mesh;
	Vector3[] _vertices;
	Color[] _colors;
	Vector2[] _uv;
	int[] _triangles;

	
	/// <summary>
	/// Clears every slot, then gives slot 0 full ammo and selects it. SelectWeapon also marks slot
	/// 0 as owned, so after Reset only slot 0 slides in.
	/// </summary>
	public override void Reset()
	{
		for (int i = 0; i < 8; i++)
		{
			_isWeapon[i] = false;
			_weaponPosition[i] = -1f;
			_ammo[i] = 0;
		}
		_ammo[0] = 1;
		SelectWeapon(0);
	}

	/// <summary>
	/// Out-of-range types are ignored. The method plays the click and recolours all eight icon
	/// quads so only the chosen one uses activeColor. It marks the chosen slot as owned, and
	/// ownership is never removed here.
	/// </summary>
	public override void SelectWeapon(int type)
	{
		if ((type < 0) || (type > 7))
			return;
		audio.Play();
		_currentWeapon = type;
		for (int i = 0; i < 8; i++)
		{
			SetColorQuad(0 + 4 * i, (i != _currentWeapon) ? inactiveColor : activeColor);
			_isWeapon[i] = _isWeapon[i] || (i == _currentWeapon);
		}
		_mustRedraw = true;
	}

	/// <summary>
	/// Only clears ownership; Render then slides the icon up out of view over the following frames.
	/// </summary>
	public override void DropWeapon(int weaponType)
	{
		if ((weaponType < 0) || (weaponType > 7))
			return;
		_isWeapon[weaponType] = false;
		_mustRedraw = true;
	}

	/// <summary>
	/// percent is stored unchanged and the strip width grows with it; 0.5 gives 16 + 60 × 0.5 = 46
	/// pixels in the zaltaLinManager.iPad layout.
	/// </summary>
	public override void SetAmmo(int type, float percent)
	{
		if ((type < 0) || (type > 7))
			return;
		_ammo[type] = percent;
		SetWeaponAndAmmoPosition(type);
		_mustRedraw = true;
	}

	public override void SetHealth(int value)
	{
		if (value == _health)
			return;
		_health = value;
		int koef;
		// Writes three digits from right to left, taking each glyph as a 24-pixel row of the digit
		// column at texture x 418. For 75, digit 5 goes to quad 112, 7 to quad 108 and 0 to quad
		// 104, so it reads 075.
		for (int i = 2; i >= 0; --i)
		{
			koef = value % 10;
			zaltaLinElement.SetUVQuad(_uv, 104 + 4 * i, new Rect(418, 24 * koef, 24, 24), _mulUV);
			value /= 10;
		}
		// Tints the overlay quad at 100 from red to yellow up to 50, then from yellow to green
		// above that. 25 gives (1, 0.5, 0), 75 gives (0.5, 1, 0) and 100 gives (0, 1, 0).
		Color newColor = (_health <= 50) ? 
			(new Color(1.0f, _health * 0.02f, 0f)) : 
			(new Color(2f - _health * 0.02f, 1, 0f));
		SetColorQuad(100, newColor);
		_mustRedraw = true;
	}

	/// <summary>
	/// Uses the same three-digit scheme as SetHealth, written into quads 120–128, with no colour
	/// change.
	/// </summary>
	public override void SetArmor(int value)
	{
		if (value == _armor)
			return;
		_armor = value;
		int koef;
		for (int i = 2; i >= 0; --i)
		{
			koef = value % 10;
			zaltaLinElement.SetUVQuad(_uv, 120 + 4 * i, new Rect(418, 24 * koef, 24, 24), _mulUV);
			value /= 10;
		}
		_mustRedraw = true;
	}

	/// <summary>
	/// Vertices 132 to 187 cover both score bars, including panels, digits and progress strips.
	/// Transparent black hides them without touching the geometry; UnhideBars restores white.
	/// </summary>
	public override void HideBars()
	{
		for (int i = 132; i < 132 + 4 * 14; i++)
			_colors[i] = new Color(0, 0, 0, 0);
		_mustRedraw = true;
	}

	public override void UnhideBars()
	{
		for (int i = 132; i < 132 + 4 * 14; i++)
			_colors[i] = Color.white;
		_mustRedraw = true;
	}

	/// <summary>
	/// Draws into the left-hand bar slots whatever the team, using 30-pixel glyphs at texture x
	/// 388. The marker x runs from 10 + corr at 0 to 370 at 1; corr 0 with percent 0.5 gives 190.
	/// This method does not raise _mustRedraw, so its callers do.
	/// </summary>
	public override void SetRealyLeftBar(int value, float percent)
	{
		int koef;
		for (int i = 2; i >= 0; --i)
		{
			koef = value % 10;
			zaltaLinElement.SetUVQuad(_uv, 140 + 4 * i, new Rect(388, 30 * koef, 30, 30), _mulUV);
			value /= 10;
		}
		zaltaLinElement.SetVerticesQuad(_vertices, 152 + 4, new Rect(10 + corr + (360 - corr) * percent, 66, 2, 7), _depth - 0.1f);
	}
	/// <summary>
	/// Mirror of SetRealyLeftBar for the right-hand slots: the marker starts at 1012 − corr and
	/// moves left as percent grows, reaching 652 at 1.
	/// </summary>
	public override void SetRealyRightBar(int value, float percent)
	{
		int koef;
		for (int i = 2; i >= 0; --i)
		{
			koef = value % 10;
			zaltaLinElement.SetUVQuad(_uv, 168 + 4 * i, new Rect(388, 30 * koef, 30, 30), _mulUV);
			value /= 10;
		}
		zaltaLinElement.SetVerticesQuad(_vertices, 180, new Rect(1012 - corr - (360 - corr) * percent, 66, 2, 7), _depth - 0.1f);
	}
	
	/// <summary>
	/// Only a change of value causes a redraw, so a new percent with the same value is ignored.
	/// Team 1 shows this bar on the left and any other team shows it on the right.
	/// </summary>
	public override void SetLeftBar(int value, float percent)
	{
		if (value == _leftValue)
			return;
		percent = Mathf.Clamp(percent, 0f, 1f);
		_leftValue = value;
        if (_team == 1) SetRealyLeftBar(value, percent);
        else SetRealyRightBar(value, percent);
        _mustRedraw = true;
	}

	/// <summary>
	/// Counterpart of SetLeftBar, with the sides swapped the same way by team.
	/// </summary>
	public override void SetRightBar(int value, float percent)
	{
        if (value == _rightValue)
            return;
		percent = Mathf.Clamp(percent, 0f, 1f);
		_rightValue = value;
        if (_team == 1) SetRealyRightBar(value, percent);
        else SetRealyLeftBar(value, percent);
		_mustRedraw = true;
	}

	public override void SetTime(float value) {SetTime(value, true);}
	/// <summary>
	/// Redraws only when the whole second changes. For example, 125.7 gives _time 125, minutes 2
	/// and seconds 5, shown as 02:05 with 36-pixel glyphs at texture x 352.
	/// </summary>
	public override void SetTime(float value, bool changeColorFlag)
	{
		if (Mathf.Floor(value) == _time)
			return;
		_time = (int)Mathf.Floor(value);
		int minutes = _time / 60;
		zaltaLinElement.SetUVQuad(_uv, 196, new Rect(352, 36 * (minutes / 10), 36, 36), _mulUV);
		zaltaLinElement.SetUVQuad(_uv, 200, new Rect(352, 36 * (minutes % 10), 36, 36), _mulUV);
		int seconds = _time % 60;
		zaltaLinElement.SetUVQuad(_uv, 204, new Rect(352, 36 * (seconds / 10), 36, 36), _mulUV);
		zaltaLinElement.SetUVQuad(_uv, 208, new Rect(352, 36 * (seconds % 10), 36, 36), _mulUV);
		_mustRedraw = true;
		// The colour is chosen from the unfloored value: red under 15, yellow under 60, otherwise
		// white. It is applied to the four digits and the separator quad at 212.
		if (changeColorFlag) {
			Color newColor;
			if (value < 15)
				newColor = Color.red;
			else if (value < 60)
				newColor = Color.yellow;
			else
				newColor = Color.white;
			for (int i = 0; i < 4; i++)
			{
				SetColorQuad(196 + 4 * i, newColor);
				SetColorQuad(212, newColor);
			}
		}
	}
	
	/// <summary>
	/// Mirrors the x of the two bar panels (vertices 132–139 and 160–167) as 10.24 − x. This
	/// happens only when the team actually changes, so passing the same team again does not flip
	/// them back.
	/// </summary>
	public override void ChangeTeam(int team)
	{
		if (team != _team)
		{
			for (int i = 0; i < 8; i++)
			{
				_vertices[132 + i].x = 10.24f - _vertices[132 + i].x;
				_vertices[160 + i].x = 10.24f - _vertices[160 + i].x;
			}
		}
		_team = team;
		_mustRedraw = true;
	}
	
	/// <summary>
	/// corr is set before anything reads it, and base.Init runs before InitMesh, which reads
	/// zaltaLinElement._manager, materialID and _depth. The setters that follow need the arrays
	/// from InitMesh; they pass their -1 guards and fill the readouts with zeros.
	/// </summary>
	public override void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
	{
	    if (!zaltaLinManager.iPad)
	    {
	        corr = 32;
	        corrUV = 442;
	    }

		@object = this;
		base.Init(manager, leftUpPosition, depth, layer);
		InitMesh();
		SetHealth(0);
		SetArmor(0);
		SetLeftBar(0, 0f);
		SetRightBar(0, 0f);
		// Volume is 0 while Reset runs SelectWeapon, so the click is not heard at start-up; then it
		// is restored for the weapon slots.
		float volume = audio.volume;
		audio.volume = 0;
		Reset();
		audio.volume = volume;
	}
	
	/// <summary>
	/// The panel width splits into exactly eight slots: 808 / 101 = 8 and (808 − 64) / 93 = 8.
	/// Rect.Contains excludes the right edge, so weaponNumber stays in 0–7. With corr 32, x 300
	/// gives floor((300 − 142) / 93) = 1.
	/// </summary>
	public override zaltaLinElement Press(int fingerId, Vector2 position)
	{
		position = ConvertPosition(position);
		position.y = position.y + (zaltaLinManager.SCREEN_HEIGHT * zaltaLinManager.iPhoneMul);
	    Rect topPanel;

        if (zaltaLinManager.iPad)
        {
            topPanel = new Rect(110, 0, 808, 62);
        }
        else
        {
            topPanel = new Rect(110 + corr, 0, 808 - 2 * corr, 62);
        }

	    if (topPanel.Contains(position)) {
	        int weaponNumber;
	        if (zaltaLinManager.iPad)
	        {
	            weaponNumber = (int)Mathf.Floor((position.x - topPanel.x) / 101f);
	        }
	        else
	        {
	            weaponNumber = (int)Mathf.Floor((position.x - topPanel.x) / 93f);
	        }
			// Only owned weapons switch, and WeaponScript is given the 1-based number.
			if (_isWeapon[weaponNumber]) {
				SelectWeapon(weaponNumber);
				if (playerWeapon == null)
					playerWeapon = (WeaponScript)GameObject.FindWithTag("PlayerWeapon").GetComponent(typeof(WeaponScript));
				if (playerWeapon != null)
					playerWeapon.changeWeaponTo(weaponNumber + 1);
			}
		}
		// Returns null whether or not a slot was hit.
		return null;
	}

	/// <summary>
	/// Moves each slot at 4 units per second, so a full slide takes 0.25 s. Owned slots rise toward
	/// 1 and dropped ones fall to 0. A slot that is still at -1 after Reset and is not owned snaps
	/// to 0, while an owned one climbs from -1.
	/// </summary>
	public override void Render(float deltaTime) {
		for (int i = 0; i < 8; i++) {
			if (_isWeapon[i] && (_weaponPosition[i] < 1)) {
				_weaponPosition[i] = Mathf.Min(_weaponPosition[i] + deltaTime * 4, 1);
				SetWeaponAndAmmoPosition(i);
				_mustRedraw = true;
			} else if (!_isWeapon[i] && (_weaponPosition[i] > 0)) {
				_weaponPosition[i] = Mathf.Max(_weaponPosition[i] - deltaTime * 4, 0);
				SetWeaponAndAmmoPosition(i);
				_mustRedraw = true;
			} else if (_weaponPosition[i] < 0) {
				_weaponPosition[i] = 0;
				SetWeaponAndAmmoPosition(i);
				_mustRedraw = true;
			}
		}
		// Uploads all four arrays and the bounds at most once per frame, and only when a setter or
		// the animation changed something.
		if (_mustRedraw)
		{
			_mustRedraw = false;
			_mesh.vertices = _vertices;
			_mesh.colors = _colors;
			_mesh.uv = _uv;
			_mesh.triangles = _triangles;
			_mesh.RecalculateBounds();
		}
	}
	
	/// <summary>
	/// Each element is a quad of four consecutive vertices, so one colour covers all four corners.
	/// </summary>
	void SetColorQuad(int offset, Color color)
	{
		_colors[offset + 0] = _colors[offset + 1] = _colors[offset + 2] = _colors[offset + 3] = color;
	}
	
	/// <summary>
	/// _mulUV turns texture pixel rects into UVs using 1 / texture size. Panels sit at _depth and
	/// their digits and overlays 0.1 closer. The vertex and triangle offsets here must match the
	/// ones the setters rewrite later.
	/// </summary>
	void InitMesh() {
		Texture t = zaltaLinElement._manager.materialList[materialID].mainTexture;
		_mulUV = new Vector2(1.0f / t.width, 1.0f / t.height);
		_mesh = new Mesh();
		_vertices = new Vector3[27 * 8];
		_colors = new Color[27 * 8];
		_uv = new Vector2[27 * 8];
		_triangles = new int[3 * 2 * 67];
		
		for (int i = 0; i < 8; i++)
			SetWeaponAndAmmoPosition(i);

        CreatePicture1x1MeshPart(new Rect(-5 + corr, -4, 120, 64), new Rect(232,   0, 120, 64), activeColor, _depth, _mulUV, _vertices, _colors, _uv, 96 + 0 * 4, _triangles, 192 + 0 * 6);
		CreatePicture1x1MeshPart(new Rect(-5 + corr, -4, 120, 64), new Rect(232,  64, 120, 64), Color.green, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 100 + 0 * 4, _triangles, 198 + 0 * 6);

		for (int i = 0; i < 3; i++)
			CreatePicture1x1MeshPart(new Rect(45 + 18 * i + corr, 16, 24, 24), new Rect(418,   0, 24, 24), Color.white, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 104 + 4 * i, _triangles, 204 + 6 * i);

        CreatePicture1x1MeshPart(new Rect(909 - corr, -4, 120, 64), new Rect(232, 128, 120, 64), activeColor, _depth, _mulUV, _vertices, _colors, _uv, 116 + 0 * 4, _triangles, 222 + 0 * 6);
		
		for (int i = 0; i < 3; i++)
			CreatePicture1x1MeshPart(new Rect(917 + 18 * i - corr, 16, 24, 24), new Rect(418,   0, 24, 24), Color.white, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 120 + 4 * i, _triangles, 228 + 6 * i);
		
		CreatePicture1x3MeshPart(new Rect(426, 54, 172, 70), new Rect(232, 332, 102, 70), Color.white, _depth, _mulUV, _vertices, _colors, _uv, 188 + 0 * 4, _triangles, 354 + 0 * 45);
	
		for (int i = 0; i < 2; i++)
		{
			CreatePicture1x1MeshPart(new Rect(442 + 30 * i, 70, 36, 36), new Rect(352,   0, 36, 36), Color.white, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 196 + 4 * i, _triangles, 372 +  6 * i);
			CreatePicture1x1MeshPart(new Rect(516 + 30 * i, 70, 36, 36), new Rect(352,   0, 36, 36), Color.white, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 204 + 4 * i, _triangles, 384 +  6 * i);
		}
		CreatePicture1x1MeshPart(		        new Rect(494,  70, 36,  36), new Rect(352, 360, 36, 36), Color.white, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 212 + 0 * 4, _triangles, 396 + 0 * 6);
		
		
		// The trailing -26 and 26 are extra arguments given only to the two bar panels, which
		// ChangeTeam later mirrors.
		CreatePicture1x3MeshPart(new Rect(-4 + corr, 54, 438 - corr, 70), new Rect(232, 192, 102, 70), Color.white, _depth, _mulUV, _vertices, _colors, _uv, 132 + 0 * 4, _triangles, 246 + 0 * 45, -26);

        for (int i = 0; i < 3; i++)
			 CreatePicture1x1MeshPart(new Rect(298 + 24 * i, 82, 30, 30), new Rect(388,   0, 30, 30), Color.white, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 140 + 4 * i, _triangles, 264 + 6 * i);

        CreatePicture1x3MeshPart(new Rect(8 + corr, 66, 364 - corr, 7), new Rect(248, 466, 4, 7), Color.white, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 152 + 0 * 4, _triangles, 300 + 0 * 6);
		
		CreatePicture1x3MeshPart(new Rect(590, 54, 438 - corr, 70), new Rect(232, 262, 102, 70), Color.white, _depth, _mulUV, _vertices, _colors, _uv, 160 + 0 * 4, _triangles, 282 + 0 * 45, 26);

        for (int i = 0; i < 3; i++)
			 CreatePicture1x1MeshPart(new Rect(650 + 24 * i, 82, 30, 30), new Rect(388,   0, 30, 30), Color.white, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 168 + 4 * i, _triangles, 318 + 6 * i);

        CreatePicture1x3MeshPart(new Rect(652, 66, 364 - corr, 7), new Rect(248, 466, 4, 7), Color.white, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 180 + 0 * 4, _triangles, 336 + 0 * 6);

		SetMesh(_mesh);
		_mustRedraw = true;
	}
	
	/// <summary>
	/// Rebuilds one slot's icon and ammo strip from _weaponPosition and _ammo. y = -4 − 64 × (1 −
	/// pos) puts the icon 64 pixels higher when hidden. The icon image moves from texture x 0 to
	/// 116 once ammo is above 0, in row 64 × type, and an empty strip is drawn transparent.
	/// </summary>
	void SetWeaponAndAmmoPosition(int type) {
		float ammo = _ammo[type];
		float pos = _weaponPosition[type];
	    if (zaltaLinManager.iPad)
	    {
	        CreatePicture1x1MeshPart(new Rect(101 + 101 * type, -4 - 64 * (1f - pos), 116, 64), new Rect((ammo <= 0) ? 0 : 116, 64 * type, 116, 64), type != _currentWeapon ? inactiveColor : activeColor, _depth, _mulUV, _vertices, _colors, _uv, 0 + 4 * type, _triangles, 0 + 6 * type);
	        CreatePicture1x3MeshPart(
	            new Rect(101 + 101 * type + 20, 42 - 64 * (1f - pos), (16 + 60 * ammo), 12),
	            new Rect(232, 466, 16, 12),
	            (ammo <= 0) ? new Color(0, 0, 0, 0) : activeColor, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 32 + 8 * type, _triangles, 48 + 18 * type);
	    }
	    else
	    {
	        // Narrower layout: slots are 93 pixels apart from x 128, icons are read corrUV further
	        // right in the texture, and strips grow by up to 51 pixels.
	        CreatePicture1x1MeshPart(new Rect(128 + 93 * type, -64 * (1f - pos), 116, 64), new Rect(corrUV + ((ammo <= 0) ? 0 : 116), 64 * type, 116, 64), type != _currentWeapon ? inactiveColor : activeColor, _depth, _mulUV, _vertices, _colors, _uv, 0 + 4 * type, _triangles, 0 + 6 * type);
	        CreatePicture1x3MeshPart(
	            new Rect(128 + 93 * type + 24, 42 - 64 * (1f - pos), (16 + 51 * ammo), 12),
	            new Rect(232, 478, 16, 12),
	            (ammo <= 0) ? new Color(0, 0, 0, 0) : activeColor, _depth - 0.1f, _mulUV, _vertices, _colors, _uv, 32 + 8 * type, _triangles, 48 + 18 * type);
	    }
	}
	
	public override void Main() {
	}
}
