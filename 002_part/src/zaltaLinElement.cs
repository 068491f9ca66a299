/*
 * Base node of a UI tree laid on the GameObject hierarchy, where each child Transform carrying a
 * zaltaLinElement is a child element. Init runs once from the root down: it shifts each rect by
 * its parent's, lowers depth by 0.5 per level, sets the layer, and attaches mesh components where
 * a material is set. Press, Render, SendMsg, SetVisibility and GetElement recurse through children
 * the same way, so subclasses override them to act on their own node. The static helpers write
 * sprite, three-part and nine-part quads into arrays the caller sizes and owns.
 */
using UnityEngine;
using System;


[System.Serializable]
public class zaltaLinElement : MonoBehaviour {
	/// <summary>
	/// Pixel rect with y growing downward; the mesh code negates y. Init adds the parent element's
	/// x and y to it, so afterwards its position sums those of every ancestor element.
	/// </summary>
	public Rect rect; //is element zone
	/// <summary>
	/// Index into _manager.materialList; a negative value means no MeshFilter is added, so SetMesh
	/// and SetColor need a value of 0 or more.
	/// </summary>
	public int materialID = -1;
	/// <summary>
	/// Key for GetElement and SetVisibility; the default -1 also matches any element left
	/// unnumbered.
	/// </summary>
	public int elementID = -1;
	public float depthOffset;
	
	//Internal variables
	[HideInInspector] public float _depth;
	/// <summary>
	/// Shared by every element for materialList and ConvertPosition; Init takes a manager argument
	/// but does not assign it, so it must be set beforehand.
	/// </summary>
	public static zaltaLinManager _manager;
	
	[HideInInspector] public Vector3 _leftUpPosition;						//this is 2d position little wrong placed
	/// <summary>
	/// Scales texture pixel coordinates to UV in CreateSpriteMesh; nothing in this class assigns
	/// it.
	/// </summary>
	[HideInInspector] public Vector2 _mulUV;
	
	private MeshFilter _meshFilter;
	
	/// <summary>
	/// Must run once per element, parent before child: the child reads the parent's rect after the
	/// parent's own Init has shifted it, and a second call would add the offset again.
	/// </summary>
	public virtual void Init(zaltaLinManager manager, Vector2 leftUpPosition, float depth, int layer) {
	    zaltaLinElement element;
		if (transform.parent) {
			element = transform.parent.GetComponent<zaltaLinElement>();
			if (element) {
				rect.x += element.rect.x;
				rect.y += element.rect.y;
			}
		}
		_leftUpPosition = leftUpPosition;
		// Example: a root called with depth 10 and depthOffset 0 gets 10; its children are called
		// with 9.5 and add their own depthOffset, grandchildren get 9.0.
		_depth = depth + depthOffset;
		gameObject.layer = layer;
		Vector2 newLeftUpPosition = leftUpPosition + new Vector2(rect.x,rect.y);
		if (materialID >= 0) AddMeshFilter(); //is something renderable
		foreach (Transform child in transform) {
			zaltaLinElement childElement = child.GetComponent<zaltaLinElement>();
			if (childElement) childElement.Init(manager, newLeftUpPosition, _depth - 0.5f, layer);
		}
	}
	
	/// <summary>
	/// Depth-first in child order over active children only; the first non-null result wins and
	/// later siblings are not asked. The base element never claims a press itself.
	/// </summary>
	public virtual zaltaLinElement Press(int fingerId, Vector2 position) {
		zaltaLinElement retVal = null;
		foreach (Transform child in transform) {
			zaltaLinElement childElement = child.GetComponent<zaltaLinElement>();
			if (childElement && childElement.gameObject.active) {
				retVal = childElement.Press(fingerId,position);
				if (retVal) return retVal;
			}
		}
	    return null;
	}
	
	/// <summary>
	/// Base versions keep no touch state: Move accepts every move and Release does nothing.
	/// </summary>
	public virtual bool Move(Vector2 position, Vector2 startPosition) {
	    return true;
	}
	
	public virtual void Release(Vector2 position, Vector2 startPosition, Vector2 speed) {
	}
	
	/// <summary>
	/// Subtracts the element's world offset from the manager, turned into pixels by dividing by
	/// PIXEL_SIZE and iPhoneMul, then half the screen size, and scales the result by iPhoneMul so
	/// subclasses can test it against rect.
	/// </summary>
	public virtual Vector2 ConvertPosition(Vector2 position) {
		return (position - (Vector2)((transform.position - _manager.transform.position) / zaltaLinManager.PIXEL_SIZE / zaltaLinManager.iPhoneMul) - new Vector2(zaltaLinManager.SCREEN_WIDTH * 0.5f, zaltaLinManager.SCREEN_HEIGHT * 0.5f)) * zaltaLinManager.iPhoneMul;
	}
	
	/// <summary>
	/// Draws nothing itself; passes deltaTime to every child element, including inactive ones.
	/// </summary>
	public virtual void Render(float deltaTime) {
		foreach (Transform child in transform) {
			zaltaLinElement childElement = child.GetComponent<zaltaLinElement>();
			if (childElement) childElement.Render(deltaTime);
		}
	}
	
	/// <summary>
	/// The early return means the material is assigned only on the first call, so a later
	/// materialID change has no effect here.
	/// </summary>
	private void AddMeshFilter() {
		if (_meshFilter) {
			return;
		}
		_meshFilter = GetComponent<MeshFilter>();
		if (!_meshFilter) _meshFilter = gameObject.AddComponent<MeshFilter>();
		MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
		if (!renderer) meshRenderer = gameObject.AddComponent<MeshRenderer>();
		meshRenderer.sharedMaterial = _manager.materialList[materialID];
	}

	/// <summary>
	/// _meshFilter exists only after Init on an element with materialID of 0 or more.
	/// </summary>
	public virtual void SetMesh(Mesh mesh) {
		_meshFilter.sharedMesh = mesh;
	}
    
	
    /// <summary>
    /// Vertices go bottom-left, top-left, top-right, bottom-right, with y negated and scaled by
    /// PIXEL_SIZE; UV v is flipped with 1 - y. Example: rect (10, 20, 30, 40) puts vertex 0 at (10,
    /// -60) and vertex 2 at (40, -20), times PIXEL_SIZE. Triangles 0-1-2 and 2-3-0 wind clockwise.
    /// </summary>
    public virtual Mesh CreateSpriteMesh(Rect spriteRect, Color color, float depth, Rect rect) {
        Mesh retVal = new Mesh();
        Rect spriteUV = new Rect(spriteRect.x * _mulUV.x,spriteRect.y * _mulUV.y,spriteRect.width * _mulUV.x,spriteRect.height * _mulUV.y);
    
        retVal.vertices = new Vector3[] {new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth),new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth),new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth),new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth)};
        retVal.colors = new Color[] {color,color,color,color};
        retVal.uv = new Vector2[] {new Vector2(spriteUV.xMin, 1f - spriteUV.yMax),new Vector2(spriteUV.xMin, 1f - spriteUV.yMin),new Vector2(spriteUV.xMax, 1f - spriteUV.yMin),new Vector2(spriteUV.xMax, 1f - spriteUV.yMax)};
        retVal.triangles = new int[] {0,1,2,2,3,0};
        retVal.RecalculateBounds();
        
        return retVal;
    }
    
    /// <summary>
    /// Unlike CreateSpriteMesh, index 3 is top-right and 2 bottom-right, matching
    /// CreatePicture1x1MeshPart and its triangles 0-1-3, 3-2-0; the array must hold offset + 4
    /// slots.
    /// </summary>
    public static void SetVerticesQuad(Vector3[] vertices, int offset, Rect rect, float depth) {
	    vertices[offset + 0] = new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth);
	    vertices[offset + 1] = new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth);
	    vertices[offset + 3] = new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth);
	    vertices[offset + 2] = new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth);
    }

    public static void SetUVQuad(Vector2[] uv, int offset, Rect rect, Vector2 mulUV) {
	    uv[offset + 0] = new Vector2(rect.xMin * mulUV.x, 1f - rect.yMax * mulUV.y);
	    uv[offset + 1] = new Vector2(rect.xMin * mulUV.x, 1f - rect.yMin * mulUV.y);
	    uv[offset + 3] = new Vector2(rect.xMax * mulUV.x, 1f - rect.yMin * mulUV.y);
	    uv[offset + 2] = new Vector2(rect.xMax * mulUV.x, 1f - rect.yMax * mulUV.y);
    }
    
    /// <summary>
    /// Writes 4 vertices and 6 absolute indices, so parts packed into one mesh advance
    /// verticesOffset by 4 and trianglesOffset by 6.
    /// </summary>
    public static void CreatePicture1x1MeshPart(Rect rect, Rect pictureRect, Color color, float depth, Vector2 _mulUV, Vector3[] vertices, Color[] colors, Vector2[] uv, int verticesOffset, int[] triangles, int trianglesOffset) {
        vertices[verticesOffset + 0] = new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth);
        vertices[verticesOffset + 1] = new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth);
        vertices[verticesOffset + 3] = new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth);
        vertices[verticesOffset + 2] = new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth);

        uv[verticesOffset + 0] = new Vector2(pictureRect.xMin * _mulUV.x, 1f - pictureRect.yMax * _mulUV.y);
        uv[verticesOffset + 1] = new Vector2(pictureRect.xMin * _mulUV.x, 1f - pictureRect.yMin * _mulUV.y);
        uv[verticesOffset + 3] = new Vector2(pictureRect.xMax * _mulUV.x, 1f - pictureRect.yMin * _mulUV.y);
        uv[verticesOffset + 2] = new Vector2(pictureRect.xMax * _mulUV.x, 1f - pictureRect.yMax * _mulUV.y);
  
	    for(int i = 0; i < 4; i ++) colors[verticesOffset + i] = color;
        
    	triangles[trianglesOffset + 0] = verticesOffset + 0;
        triangles[trianglesOffset + 1] = verticesOffset + 1;
        triangles[trianglesOffset + 2] = verticesOffset + 3;
        triangles[trianglesOffset + 3] = verticesOffset + 3;
        triangles[trianglesOffset + 4] = verticesOffset + 2;
        triangles[trianglesOffset + 5] = verticesOffset + 0;
    }
    
    public static void CreatePicture1x3MeshPart(Rect rect, Rect pictureRect, Color color, float depth, Vector2 _mulUV, Vector3[] vertices, Color[] colors, Vector2[] uv, int verticesOffset, int[] triangles, int trianglesOffset) { //overload - default centerOffset = 0
		CreatePicture1x3MeshPart(rect, pictureRect, color, depth, _mulUV, vertices, colors, uv, verticesOffset, triangles, trianglesOffset, 0);
	}
    
    /// <summary>
    /// Eight vertices in columns of two, bottom then top: 0-1 left edge, 2-3 at xMin plus half the
    /// picture width, 4-5 at xMax minus it, 6-7 right edge, inner columns shifted by centerOffset.
    /// Example: rect width 200, picture width 40, centerOffset 0 put inner columns at 20 and 180,
    /// so each end keeps 20 pixels and the middle stretches over 160.
    /// </summary>
    public static void CreatePicture1x3MeshPart(Rect rect, Rect pictureRect, Color color, float depth, Vector2 _mulUV, Vector3[] vertices, Color[] colors, Vector2[] uv, int verticesOffset, int[] triangles, int trianglesOffset, int centerOffset) {
        vertices[verticesOffset + 0] = new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth);
        vertices[verticesOffset + 1] = new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth);
        vertices[verticesOffset + 7] = new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth);
        vertices[verticesOffset + 6] = new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth);

		Vector3 offset = new Vector3(pictureRect.width * 0.5f * zaltaLinManager.PIXEL_SIZE, 0, 0);
		Vector3 centerOffsetVector = new Vector3(centerOffset * zaltaLinManager.PIXEL_SIZE,0,0);
		vertices[verticesOffset + 2] = vertices[verticesOffset + 0] + offset + centerOffsetVector;
        vertices[verticesOffset + 3] = vertices[verticesOffset + 1] + offset + centerOffsetVector;
		vertices[verticesOffset + 4] = vertices[verticesOffset + 6] - offset + centerOffsetVector;
		vertices[verticesOffset + 5] = vertices[verticesOffset + 7] - offset + centerOffsetVector;

		pictureRect.x = pictureRect.x * _mulUV.x;
		pictureRect.y = pictureRect.y * _mulUV.y;
		pictureRect.width = pictureRect.width * _mulUV.x;
		pictureRect.height = pictureRect.height * _mulUV.y;
        uv[verticesOffset + 0] = new Vector2(pictureRect.xMin, 1f - pictureRect.yMax);
        uv[verticesOffset + 1] = new Vector2(pictureRect.xMin, 1f - pictureRect.yMin);
        uv[verticesOffset + 7] = new Vector2(pictureRect.xMax, 1f - pictureRect.yMin);
        uv[verticesOffset + 6] = new Vector2(pictureRect.xMax, 1f - pictureRect.yMax);
        // Columns 2-3 and 4-5 share the same UVs at the picture's center, so the middle segment
        // stretches one texel column while the ends map their halves at pixel scale when
        // centerOffset is 0.
        Vector2 uvoffset = new Vector2(pictureRect.width * 0.5f + centerOffset * _mulUV.x,0);
        uv[verticesOffset + 2] = uv[verticesOffset + 0] + uvoffset;
		uv[verticesOffset + 3] = uv[verticesOffset + 1] + uvoffset;
		uv[verticesOffset + 4] = uv[verticesOffset + 0] + uvoffset;
		uv[verticesOffset + 5] = uv[verticesOffset + 1] + uvoffset;
	    for(int i = 0; i < 8; i ++) colors[verticesOffset + i] = color;
        // Segment i uses vertices 2i to 2i+3: triangles 2i, 2i+1, 2i+3 and 2i+3, 2i+2, 2i.
        for(int i = 0; i < 3; i ++) {
			triangles[trianglesOffset + i * 6 + 0] = verticesOffset + 0 + i * 2;
	        triangles[trianglesOffset + i * 6 + 1] = verticesOffset + 1 + i * 2;
	        triangles[trianglesOffset + i * 6 + 2] = verticesOffset + 3 + i * 2;
	        triangles[trianglesOffset + i * 6 + 3] = verticesOffset + 3 + i * 2;
	        triangles[trianglesOffset + i * 6 + 4] = verticesOffset + 2 + i * 2;
	        triangles[trianglesOffset + i * 6 + 5] = verticesOffset + 0 + i * 2;
        }
    }
    
    /// <summary>
    /// Sixteen vertices in four columns of four, index = column * 4 + row, rows running bottom to
    /// top. Inner columns and rows sit half the picture's width or height in from the edges, so
    /// corners keep their pixel size while edges and center stretch; writes 54 indices.
    /// </summary>
    public static void CreatePicture9x9MeshPart(Rect rect, Rect pictureRect, Color color, float depth, Vector2 _mulUV, Vector3[] vertices, Color[] colors, Vector2[] uv, int verticesOffset, int[] triangles, int trianglesOffset) {
        vertices[verticesOffset + 0] = new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth);
        vertices[verticesOffset + 3] = new Vector3(rect.xMin * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth);
        vertices[verticesOffset + 15] = new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMin * zaltaLinManager.PIXEL_SIZE, depth);
        vertices[verticesOffset + 12] = new Vector3(rect.xMax * zaltaLinManager.PIXEL_SIZE, -rect.yMax * zaltaLinManager.PIXEL_SIZE, depth);

		Vector3 offset = new Vector3(pictureRect.width * 0.5f * zaltaLinManager.PIXEL_SIZE, 0, 0);
		Vector3 verticalOffset = new Vector3(0, pictureRect.height * 0.5f * zaltaLinManager.PIXEL_SIZE, 0);
		vertices[verticesOffset + 1] = vertices[verticesOffset + 0] + verticalOffset;
		vertices[verticesOffset + 4] = vertices[verticesOffset + 0] + offset;
		vertices[verticesOffset + 5] = vertices[verticesOffset + 0] + offset + verticalOffset;
		vertices[verticesOffset + 2] = vertices[verticesOffset + 3] - verticalOffset;
        vertices[verticesOffset + 7] = vertices[verticesOffset + 3] + offset;
		vertices[verticesOffset + 6] = vertices[verticesOffset + 3] + offset - verticalOffset;
		vertices[verticesOffset + 14] = vertices[verticesOffset + 15] - verticalOffset;
        vertices[verticesOffset + 11] = vertices[verticesOffset + 15] - offset;
		vertices[verticesOffset + 10] = vertices[verticesOffset + 15] - offset - verticalOffset;
		vertices[verticesOffset + 13] = vertices[verticesOffset + 12] + verticalOffset;
        vertices[verticesOffset + 8] = vertices[verticesOffset + 12] - offset;
		vertices[verticesOffset + 9] = vertices[verticesOffset + 12] - offset + verticalOffset;

		pictureRect.x = pictureRect.x * _mulUV.x;
		pictureRect.y = pictureRect.y * _mulUV.y;
		pictureRect.width = pictureRect.width * _mulUV.x;
		pictureRect.height = pictureRect.height * _mulUV.y;
        uv[verticesOffset + 0] = new Vector2(pictureRect.xMin, 1f - pictureRect.yMax);
        uv[verticesOffset + 3] = new Vector2(pictureRect.xMin, 1f - pictureRect.yMin);
        uv[verticesOffset + 15] = new Vector2(pictureRect.xMax, 1f - pictureRect.yMin);
        uv[verticesOffset + 12] = new Vector2(pictureRect.xMax, 1f - pictureRect.yMax);
        // Inner UV lines all fall on the picture's center (uv 1 equals uv 2, uv 4 equals uv 8), so
        // the middle row and column sample a single texel line.
        Vector2 uvoffset = new Vector2(pictureRect.width * 0.5f,0);
        Vector2 uvverticalOffset = new Vector2(0, pictureRect.height * 0.5f);
		uv[verticesOffset + 1] = uv[verticesOffset + 0] + uvverticalOffset;
		uv[verticesOffset + 4] = uv[verticesOffset + 0] + uvoffset;
		uv[verticesOffset + 5] = uv[verticesOffset + 0] + uvoffset + uvverticalOffset;
		uv[verticesOffset + 2] = uv[verticesOffset + 3] - uvverticalOffset;
        uv[verticesOffset + 7] = uv[verticesOffset + 3] + uvoffset;
		uv[verticesOffset + 6] = uv[verticesOffset + 3] + uvoffset - uvverticalOffset;
		uv[verticesOffset + 14] = uv[verticesOffset + 15] - uvverticalOffset;
        uv[verticesOffset + 11] = uv[verticesOffset + 15] - uvoffset;
		uv[verticesOffset + 10] = uv[verticesOffset + 15] - uvoffset - uvverticalOffset;
		uv[verticesOffset + 13] = uv[verticesOffset + 12] + uvverticalOffset;
        uv[verticesOffset + 8] = uv[verticesOffset + 12] - uvoffset;
		uv[verticesOffset + 9] = uv[verticesOffset + 12] - uvoffset + uvverticalOffset;
	    for(int i = 0; i < 16; i ++) colors[verticesOffset + i] = color;
        // y walks columns despite its name: cell base b = y * 4 + i is column y, row i; triangles
        // b, b+1, b+5 and b+5, b+4, b cover it.
        for(int y = 0; y < 3; y ++) {
  	        for(int i = 0; i < 3; i ++) {
			    triangles[trianglesOffset + y * 18 + i * 6 + 0] = verticesOffset + y * 4 + i + 0;
	            triangles[trianglesOffset + y * 18 + i * 6 + 1] = verticesOffset + y * 4 + i + 1;
	            triangles[trianglesOffset + y * 18 + i * 6 + 2] = verticesOffset + y * 4 + i + 5;
	            triangles[trianglesOffset + y * 18 + i * 6 + 3] = verticesOffset + y * 4 + i + 5;
	            triangles[trianglesOffset + y * 18 + i * 6 + 4] = verticesOffset + y * 4 + i + 4;
	            triangles[trianglesOffset + y * 18 + i * 6 + 5] = verticesOffset + y * 4 + i + 0;
			}
        }
    }
    
    
    /// <summary>
    /// Forwards to every child whatever its elementID or active state, so the message reaches the
    /// whole subtree unless an override stops forwarding.
    /// </summary>
    public virtual void SendMsg(int elementID, int value) {
	    foreach (Transform child in transform) {
			zaltaLinElement childElement = child.GetComponent<zaltaLinElement>();
			if (childElement) childElement.SendMsg(elementID,value);
		}
    }
    
    /// <summary>
    /// A match hands its subtree to Active.SetRecursive and stops descending. Others recurse only
    /// while active, so an element under an inactive ancestor is unreachable here; every active
    /// branch holding the same elementID is changed.
    /// </summary>
    public virtual void SetVisibility(int elementID, bool isVisible) {
	    if (elementID == this.elementID) {
			Active.SetRecursive(this, isVisible);
	    } else if (gameObject.active) {
			foreach (Transform child in transform) {
				zaltaLinElement childElement = child.GetComponent<zaltaLinElement>();
				if (childElement) childElement.SetVisibility(elementID,isVisible);
			}
		}
	}
	
    /// <summary>
    /// Pre-order search returning the first match, inactive children included; GetElement(-1)
    /// returns this element if its elementID was left at the default.
    /// </summary>
    public virtual zaltaLinElement GetElement(int elementID) {
        if (this.elementID == elementID) return this;
		foreach (Transform child in transform) {
	    	zaltaLinElement childElement = child.GetComponent<zaltaLinElement>();
			if (childElement) {
				zaltaLinElement retVal = childElement.GetElement(elementID);
				if (retVal) return retVal;
			}
		}
		return null;
    }
    
    /// <summary>
    /// Mesh.colors returns a copy, so the array is edited and assigned back; since the mesh is
    /// shared, every renderer using it changes color.
    /// </summary>
    public virtual void SetColor(Color color) {
	    Color[] colors = _meshFilter.sharedMesh.colors;
        for(int i = 0; i < colors.Length; i ++ )colors[i] = color;
        _meshFilter.sharedMesh.colors = colors;
    }
	
	// Overridden by the elements that have them; the base element does nothing.
	public virtual void SetUV(Rect rect) {}
	public virtual void SetIcon(int number) {}
	public virtual void SetText(string text) {}
	public virtual void SetTextRight(string text, object color) {}
	public virtual string GetText() { return string.Empty; }
	public virtual float GetCenterX() { return 0; }
	public virtual void UpdateArrows() {}
	public virtual void UpdateList() {}
	public virtual void setWorkingTo(bool flag) {}
	
	// The HUD methods of GameElements.
	public virtual void Reset() {}
	public virtual void SelectWeapon(int type) {}
	public virtual void DropWeapon(int weaponType) {}
	public virtual void SetAmmo(int type, float percent) {}
	public virtual void SetHealth(int value) {}
	public virtual void SetArmor(int value) {}
	public virtual void HideBars() {}
	public virtual void UnhideBars() {}
	public virtual void SetRealyLeftBar(int value, float percent) {}
	public virtual void SetRealyRightBar(int value, float percent) {}
	public virtual void SetLeftBar(int value, float percent) {}
	public virtual void SetRightBar(int value, float percent) {}
	public virtual void SetTime(float value) {}
	public virtual void SetTime(float value, bool changeColorFlag) {}
	public virtual void ChangeTeam(int team) {}
	
	public virtual void Main() {}
}
