/*
 * Draws one textured quad: during Init it builds a sprite mesh that shows the pictureRect area of
 * the element's material texture at the element's rect, then installs that mesh.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class zaltaLinPictire : zaltaLinElement
{
	public override void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer)
	{
		base.Init(manager, leftUpPosition, depth, layer);
		this.InitMesh();
		SetMesh(_mesh);
	}

	private void InitMesh()
	{
		Texture mainTexture = zaltaLinElement._manager.materialList[(int)materialID].mainTexture;
		// Turns texel coordinates into 0-to-1 UVs; for a 256-pixel-wide texture the factor is
		// 1/256.
		_mulUV = new Vector2(1f / (float)mainTexture.width, 1f / (float)mainTexture.height);
		_mesh = CreateSpriteMesh(pictureRect, Color.white, _depth, rect);
	}

	public override void SetUV(Rect rect)
	{
		// Before Init has built the mesh, there is nothing to update.
		if (!(UnityEngine.Object)_mesh)
		{
			return;
		}
		// UV y is taken as 1 minus the texel y, because pictureRect counts texel rows from the top
		// of the texture.
		_mesh.uv = new Vector2[]
		{
			new Vector2(rect.xMin * _mulUV.x, 1f - rect.yMax * _mulUV.y),
			new Vector2(rect.xMin * _mulUV.x, 1f - rect.yMin * _mulUV.y),
			new Vector2(rect.xMax * _mulUV.x, 1f - rect.yMin * _mulUV.y),
			new Vector2(rect.xMax * _mulUV.x, 1f - rect.yMax * _mulUV.y)
		};
		_mesh.uv2 = new Vector2[]
		{
			new Vector2(0f, 0f),
			new Vector2(0f, 1f),
			new Vector2(1f, 1f),
			new Vector2(1f, 0f)
		};
	}

	public virtual void Main()
	{
	}

	public Rect pictureRect;

	protected Mesh _mesh;
}
