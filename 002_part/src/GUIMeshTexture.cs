/*
 * Builds, in the editor, a single quad mesh that shows one pixel rectangle of the material's main
 * texture, sized at its pixel size times MainMenuCamera.PIXEL_SIZE and tinted with one color.
 * Update calls UpdateSettings only while in the editor and only when update is set; the result is
 * kept in _mesh and assigned as the filter's shared mesh.
 */
using System;
using UnityEngine;

/** GUI mesh for Texture.
  */
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(Renderer))]
[ExecuteInEditMode]
[Serializable]
public class GUIMeshTexture : MonoBehaviour {

	public Rect textureRect;

	public Color color = Color.white;

	public bool update;

	private Mesh _mesh;

	private void UpdateSettings()
	{
		if (!update)
			return;

		MeshFilter mf = (MeshFilter)GetComponent(typeof(MeshFilter));
		Mesh mesh = mf.sharedMesh;
		// A fresh mesh is created at the first rebuild instead of editing the shared one, so other
		// objects using the old shared mesh are not touched; later rebuilds reuse it.
		if (!_mesh || mesh != _mesh)
			mf.sharedMesh = _mesh = new Mesh();
		mesh = _mesh;

		Texture tex = renderer.sharedMaterial.mainTexture;

		Vector2 texSize = new Vector2(tex.width, tex.height);
		// Converts the pixel rect to 0..1 fractions; e.g. (64,0,32,16) on a 256x128 texture gives
		// (0.25, 0, 0.125, 0.125).
		Rect mappingRect = new Rect(textureRect.x / tex.width, textureRect.y / tex.height,
									textureRect.width / tex.width, textureRect.height / tex.height);

		Vector3[] vertex = new Vector3[] {
			new Vector3(-textureRect.width, -textureRect.height, 0) * MainMenuCamera.PIXEL_SIZE / 2f,
			new Vector3(-textureRect.width,  textureRect.height, 0) * MainMenuCamera.PIXEL_SIZE / 2f,
			new Vector3( textureRect.width,  textureRect.height, 0) * MainMenuCamera.PIXEL_SIZE / 2f,
			new Vector3( textureRect.width, -textureRect.height, 0) * MainMenuCamera.PIXEL_SIZE / 2f };
		mesh.vertices = vertex;

		// Set mesh colors
		Color[] color = new Color[] { this.color,
									  this.color,
								      this.color,
									  this.color, };
		mesh.colors = color;

		// V is flipped with 1 - y, so textureRect.y counts down from the texture's top edge,
		// matching the vertex corner order above.
		Vector2[] uv = new Vector2[] {
			new Vector2(mappingRect.xMin, 1f - mappingRect.yMax),
			new Vector2(mappingRect.xMin, 1f - mappingRect.yMin),
			new Vector2(mappingRect.xMax, 1f - mappingRect.yMin),
			new Vector2(mappingRect.xMax, 1f - mappingRect.yMax),
		};
		mesh.uv = uv;

		// Two triangles, 0-1-2 and 2-3-0, over corners bottom-left, top-left, top-right and
		// bottom-right.
		int[] triangles = new int[] { 0, 1, 2, 2, 3, 0 };
		mesh.triangles = triangles;
	}

	virtual public void Start ()
	{
	}

	virtual public void Update ()
	{
		if (Application.isEditor && update)
			UpdateSettings();
	}
}
