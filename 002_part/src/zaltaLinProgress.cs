/*
 * Draws a bar of elementCount tiles placed side by side, each tile showing pictureRect. UpdateMesh
 * only changes vertex colors to show value as a fraction from 0 to 1. SendMsg with this elementID
 * sets value to the message value divided by 1000, and messages for other IDs go to the base
 * class. Render advances an internal counter and sends it to this element each frame, so the bar
 * fills over two seconds and then stays full.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class zaltaLinProgress : zaltaLinElement
{
	public zaltaLinProgress()
	{
		value = 1f;
		elementCount = 10;
		// These sizes fit the default of 10 tiles; InitMesh reallocates them from the actual
		// elementCount.
		_vertices = new Vector3[60];
		_colors = new Color[60];
		_uv = new Vector2[60];
		_triangles = new int[180];
	}

	public override void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
	{
		base.Init(manager, leftUpPosition, depth, layer);
		this.InitMesh();
		this.UpdateMesh();
		SetMesh(_mesh);
	}

	private void InitMesh()
	{
		Texture mainTexture = zaltaLinElement._manager.materialList[(int)materialID].mainTexture;
		_mulUV = new Vector2(1f / (float)mainTexture.width, 1f / (float)mainTexture.height);
		_mesh = new Mesh();
		_vertices = new Vector3[elementCount * 4];
		_colors = new Color[elementCount * 4];
		_uv = new Vector2[elementCount * 4];
		_triangles = new int[elementCount * 6];
		for (int i = 0; i < elementCount; i++)
		{
			// Tile i starts at rect.x + i * pictureRect.width; with 16-wide pictures, tile 3
			// starts at x + 48.
			CreatePicture1x1MeshPart(new Rect(rect.x + (float)i * pictureRect.width, rect.y, pictureRect.width, pictureRect.height), pictureRect, Color.white, _depth, _mulUV, _vertices, _colors, _uv, i * 4, _triangles, i * 6);
		}
		_mesh.vertices = _vertices;
		_mesh.colors = _colors;
		_mesh.uv = _uv;
		_mesh.triangles = _triangles;
		_mesh.RecalculateBounds();
	}

	private void UpdateMesh()
	{
		for (int i = 0; i < elementCount; i++)
		{
			Color white = Color.white;
			// With value 0.35 and 10 tiles: tiles 0 to 2 stay white, tile 3 is scaled by 0.5, and
			// the rest are scaled to zero. With value 1, all tiles stay white.
			if (i == Mathf.Floor(value * (float)elementCount))
			{
				white *= value * (float)elementCount % 1f;
			}
			if (i > Mathf.Floor(value * (float)elementCount))
			{
				white *= 0f;
			}
			_colors[i * 4] = (_colors[i * 4 + 1] = (_colors[i * 4 + 2] = (_colors[i * 4 + 3] = white)));
		}
		_mesh.colors = _colors;
	}

	public override void SendMsg(int elementID, int value)
	{
		if (elementID == this.elementID)
		{
			if (value >= 0)
			{
				// A message value of 500 gives 0.5; negative values only refresh the colors.
				this.value = Mathf.Clamp(0.001f * (float)value, 0f, 1f);
			}
			UpdateMesh();
		}
		else
		{
			base.SendMsg(elementID, value);
		}
	}

	public override void Render(float deltaTime)
	{
		// Grows by 0.5 per second, so the value sent reaches 1000 after two seconds.
		_v += deltaTime * 0.5f;
		SendMsg(elementID, (int)(_v * 1000f));
		base.Render(deltaTime);
	}

	public virtual void Main()
	{
	}

	public Rect pictureRect;

	public float value;

	public int elementCount;

	private Mesh _mesh;

	private Vector3[] _vertices;

	private Color[] _colors;

	private Vector2[] _uv;

	private int[] _triangles;

	private float _v;
}
