/*
 * Holds pages as rows of GameObjects and maps a world position to the page covering it, using
 * MainMenuCamera's page size.
 */
using UnityEngine;

[System.Serializable]
public class Row {
	public GameObject[] pages;
}

[System.Serializable]
public class MenuContainer : MonoBehaviour {
	public Row[] rows;
	public Vector3 zoomPosition;

	public virtual GameObject GetPageFromCoord(Vector2 coord) {
		// Rows run downward and columns rightward: y = -6.4 with 3.2-high pages gives row 2;
		// positions outside the grid or on null rows return null.
		var i = -Mathf.RoundToInt(coord.y / (MainMenuCamera.SCREEN_HEIGHT * MainMenuCamera.PIXEL_SIZE));
		var j =  Mathf.RoundToInt(coord.x / (MainMenuCamera.SCREEN_WIDTH * MainMenuCamera.PIXEL_SIZE));

		print (i + " " + j);

		if ( i >= rows.Length || i < 0 )
			return null;

		var row = rows[i];
		if( row != null && row.pages != null && j < row.pages.Length && j >= 0 )
			return row.pages[j];
		return null;
	}
}
