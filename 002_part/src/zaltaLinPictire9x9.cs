/*
 * Builds, once during Init, a mesh of 16 vertices and 54 triangle indices (enough for 18
 * triangles) that maps pictureRect of the material texture onto the element's rect.
 * CreatePicture9x9MeshPart fills the arrays starting at offset 0.
 */
using System;
using UnityEngine;

[Serializable]
public class zaltaLinPictire9x9 : zaltaLinElement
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
		_mulUV = new Vector2(1f / (float)mainTexture.width, 1f / (float)mainTexture.height);
		_mesh = new Mesh();
		Vector3[] vertices = new Vector3[16];
		Color[] colors = new Color[16];
		Vector2[] uv = new Vector2[16];
		int[] triangles = new int[54];
		CreatePicture9x9MeshPart(rect, pictureRect, Color.white, _depth, _mulUV, vertices, colors, uv, 0, triangles, 0);
		_mesh.vertices = vertices;
		_mesh.colors = colors;
		_mesh.uv = uv;
		_mesh.triangles = triangles;
		// Bounds are recalculated after the vertices are assigned, so that culling uses the final
		// geometry.
		_mesh.RecalculateBounds();
	}

	public virtual void Main()
	{
	}

	public Rect pictureRect;

	private Mesh _mesh;
}
