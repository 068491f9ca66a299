/*
 * Segmented level bar made of a left arrow, a right arrow and elementCount segments between them,
 * all in one mesh. Pressing the track sets the value from the finger's x, while holding an arrow
 * makes Render step the value down or up on each frame. Each change hides the segments above the
 * value through their alpha and reports the value as a 0–100 integer through _manager.Click.
 * SendMsg sets the value from outside without reporting it, and isWorking turns touch input off.
 */
using UnityEngine;

[System.Serializable]
public class zaltaLinSliderDiscret : zaltaLinElement
{
	public bool isWorking = true;

	public Rect arrowRect;
	//visual element refer a slider element
	public Rect elementRect;
	public int elementCount;

	private float _value = 1.0f;
	/// <summary>
	/// -1 means idle, 0 the left arrow is held, 1 the right arrow is held, and 2 a drag on the
	/// track.
	/// </summary>
	private int _mode = -1;

	//use in Press(), Release()
	private int _LachedFinger = -1;

	//use in Init(), Remove()
	private Mesh _mesh;

	//use in UpdateMesh()
	private Color[] _colors;

	public override void setWorkingTo(bool flag) {
		isWorking = flag;
	}

	public override void Init (zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
	{
		base.Init (manager, leftUpPosition, depth, layer);

		InitMesh();
		SetMesh(_mesh);
		UpdateMesh();
	}

	public override zaltaLinElement Press(int fingerId, Vector2 startTouchPosition)
	{
		// With isWorking false, presses are refused, but Render and SendMsg still act.
		if (!isWorking) return null;

		startTouchPosition = ConvertPosition(startTouchPosition);

		if ((_LachedFinger<0)&&(rect.Contains(startTouchPosition)))
		{
			_LachedFinger = fingerId;

			// The arrow zones are arrowRect.width wide at each end of rect and span its full
			// height; anything between them is the track.
			if (new Rect(rect.x, rect.y, arrowRect.width, rect.height).Contains(startTouchPosition)) _mode = 0; //arrow left
			else if (new Rect(rect.x+rect.width-arrowRect.width, rect.y, arrowRect.width, rect.height).Contains(startTouchPosition)) _mode = 1; //arrow right
			else {_mode = 2; SetValue(startTouchPosition);}

			return this;
		}

		return null;
	}
	
	public override bool Move(Vector2 position, Vector2 startPosition)
	{
		position = ConvertPosition(position);

		// Only a drag that began on the track changes the value. A held arrow keeps stepping in
		// Render even if the finger moves off it.
		if (_mode == 2) SetValue(position);


		return true;
	}

	public override void Release (Vector2 position, Vector2 startPosition, Vector2 speed)
	{
		_LachedFinger = -1;

		position = ConvertPosition(position);

		// Clearing the mode stops arrow stepping.
		_mode = -1;
	}

	private void SetValue (Vector2 position)
	{
		// Example: rect.x 0, width 300 and arrows 50 give a track from 50 to 250; x 150 gives 0.5,
		// and Click sends 50. The int cast truncates.
		_value = Mathf.Clamp((position.x - (rect.x+arrowRect.width))/(rect.width-2*arrowRect.width), 0.0f, 1.0f);

		UpdateMesh();

		_manager.Click(elementID, (int)(_value*100));
	}

	public override void Render (float deltaTime)
	{
		// The value changes by 0.5 per second, so a held arrow crosses the whole range in two
		// seconds and reports on every frame.
		if (_mode == 0) {_value = Mathf.Clamp(_value-deltaTime*0.5f, 0.0f, 1.0f); UpdateMesh(); _manager.Click(elementID, (int)(_value*100));}
		else if (_mode == 1) {_value = Mathf.Clamp(_value+deltaTime*0.5f, 0.0f, 1.0f); UpdateMesh();  _manager.Click(elementID, (int)(_value*100));}
	}

	private void InitMesh()
	{
		Texture texture = _manager.materialList[materialID].mainTexture;
		_mulUV = new Vector2(1.0f/texture.width, 1.0f/texture.height);
		
		_mesh = new Mesh();

		// Each quad uses four vertices and six indices: the two arrows fill slots 0 and 1, and
		// segment i fills slot 2 + i.
		int count = (2+elementCount)*4;
		Vector3[] vertices = new Vector3[count];
		_colors = new Color[count];
		Vector2[] uv = new Vector2[count];
		// The right arrow's source rect has a negative width, which mirrors the left arrow image
		// for the right end.
		int[] triangles = new int[(2+elementCount)*6];



		//fill arrow left
		CreatePicture1x1MeshPart(new Rect(rect.x, rect.y, arrowRect.width, arrowRect.height), //rect
		                            arrowRect, Color.white, _depth, _mulUV, 
		                            vertices, _colors, uv, 0,
		                            triangles, 0);
		
		//fill arrow right
		CreatePicture1x1MeshPart(new Rect(rect.x+rect.width-arrowRect.width, rect.y, arrowRect.width, arrowRect.height), //rect
		                            new Rect(arrowRect.x+arrowRect.width, arrowRect.y, -arrowRect.width, arrowRect.height), 
		                            Color.white, _depth, _mulUV,
		                            vertices, _colors, uv, 4,
		                            triangles, 6);


		//fill slider
		for(int i=0; i<elementCount; i++)
		{
			// Segment i is centred (i + 0.5) * track / elementCount past the left arrow. Example:
			// a 200 px track with 10 segments puts the centres 10, 30, … 190 px into it.
			CreatePicture1x1MeshPart(new Rect(rect.x+arrowRect.width+ (i+0.5f) * (rect.width-2*arrowRect.width)/elementCount - elementRect.width*0.5f, 
			                                  rect.y, elementRect.width, elementRect.height), //rect
			                         elementRect, Color.white, _depth, _mulUV, 
			                         vertices, _colors, uv, 8+i*4,
			                         triangles, 12+i*6);
		}

		_mesh.vertices = vertices;
		_mesh.colors = _colors;
		_mesh.uv = uv;
		
		_mesh.triangles = triangles;
		// Bounds are computed once from the full vertex set, since later updates change only
		// colours.
		_mesh.RecalculateBounds();
	}

	private void UpdateMesh()
	{
		for(int i=0; i<elementCount; i++)
		{
			//make transparent
			Color colorPart = (_value*elementCount - 0.5f <= i)? new Color(0,0,0,0): Color.white;

			for(int ii=0; ii<4; ii++)
			{
				_colors[8+i*4+0] = colorPart;
				_colors[8+i*4+1] = colorPart;
				_colors[8+i*4+2] = colorPart;
				_colors[8+i*4+3] = colorPart;
			}
		}

		// The array is assigned back so the mesh takes the new colours.
		_mesh.colors = _colors;
	}


	public override void SendMsg (int elementID, int value)
	{
		if (elementID == this.elementID)
		{
			// value is a percentage. No Click is sent, so a value set from outside is not echoed
			// back.
			_value = Mathf.Clamp(value*0.01f, 0.0f, 1.0f);
			UpdateMesh();
		} else base.SendMsg (elementID, value);
	}

}
