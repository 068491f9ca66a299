/*
 * Builds, once during Init, a mesh of 8 vertices and 18 triangle indices (six triangles) that maps
 * pictureRect of the material texture onto the element's rect. CreatePicture1x3MeshPart writes
 * into the arrays starting at offset 0.
 */
using System;
using UnityEngine;

[Serializable]
public class zaltaLinPicture1x3 : zaltaLinElement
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
		Vector3[] vertices = new Vector3[8];
		Color[] colors = new Color[8];
		Vector2[] uv = new Vector2[8];
		int[] triangles = new int[18];
		// Offsets of 0 write into the start of the arrays sized just above.
		CreatePicture1x3MeshPart(rect, pictureRect, Color.white, _depth, _mulUV, vertices, colors, uv, 0, triangles, 0);
		_mesh.vertices = vertices;
		_mesh.colors = colors;
		_mesh.uv = uv;
		_mesh.triangles = triangles;
		_mesh.RecalculateBounds();
	}

	public virtual void Main()
	{
	}

	public Rect pictureRect;

	private Mesh _mesh;
}
