/*
 * Computes, stores and reloads shortest path lengths between all pairs of round points.
 * CreateMatrixOfDistance seeds the matrix from each point's direct links and runs Floyd–Warshall
 * over it. CreateAndSaveMatrix flattens it row by row into rounded integers joined with ';' and
 * writes them as XML, and LoadSavedMatrix reverses that. Both fill the static Matrix and take its
 * size from RoundPointsManager.roundPointList, which must already be filled.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

[System.Serializable]
public class SaveDistances : MonoBehaviour 
{
	public static UnityScript.Lang.Array[] Matrix;
	/// <summary>
	/// Distance given to pairs with no direct link.
	/// </summary>
	public static float MAX_FLOAT = 2000000;
	public static void CreateMatrixOfDistance()
	{
		Matrix = (UnityScript.Lang.Array[])new UnityScript.Lang.Array((RoundPointsManager.roundPointList.Length)).ToBuiltin(typeof(UnityScript.Lang.Array));
		for(var i=0;i<Matrix.Length;i++)
		{
			PointScript curNode = RoundPointsManager.roundPointList[i];
			// Rows are stored by ID, so every ID in 0..n-1 must appear exactly once.
			Matrix[curNode.ID] = new UnityScript.Lang.Array(Matrix.Length);
			for(var j=0;j<Matrix.Length;j++)
				Matrix[curNode.ID][j] = MAX_FLOAT;
			Matrix[curNode.ID][curNode.ID] = 0;
			foreach(PointScript neighb in curNode.connectedPoints)
				if(neighb != null)
					Matrix[curNode.ID][neighb.ID] = Vector3.Distance(neighb.transform.position, curNode.transform.position);
		}
		// k must be the outer loop so each pass can route through one more intermediate point.
		for(var k=0;k<Matrix.Length;k++)
			for(var i=0;i<Matrix.Length;i++)
				for(var j=0;j<Matrix.Length;j++)
				{
					float aij = Convert.ToSingle(Matrix[i][k]);
					float akj = Convert.ToSingle(Matrix[k][j]);
					float raz = Convert.ToSingle(Matrix[i][j]);
					Matrix[i][j] = Mathf.Min(raz, aij + akj);
				}
		Debug.Break();
	}
	public static UnityScript.Lang.Array OneDimensionArray()
	{
		var oneDimension = new UnityScript.Lang.Array(Matrix.Length*Matrix.Length);
		for(var i=0; i<Matrix.Length;i++)
		{
			for(var j=0; j<Matrix.Length;j++)
			{
				// Rounded to whole units, so loaded distances lose their fractions; e.g. 3.6 is
				// stored as 4.
				oneDimension[i*Matrix.Length + j] = Mathf.RoundToInt(Mathf.Min(Convert.ToSingle(Matrix[i][j]), MAX_FLOAT));
			}
		}
		return oneDimension;
	}

	public static void CreateAndSaveMatrix(string fileName)
	{
		Saver._FileLocation = Application.dataPath;
		CreateMatrixOfDistance();
		var tempMatrix = OneDimensionArray();
		string tempString = tempMatrix.Join(";");
		string xml = Saver.SerializeObject(tempString);
		Saver.CreateXML(xml, fileName);
	}
	
	public static void LoadSavedMatrix(string fileName)
	{
		
		Saver._FileLocation = Application.dataPath;
		string tempString = XMLManager.LoadXML(fileName);
		tempString = Saver.DeserializeObject(tempString);
		// Entry i*n + j goes back to row i, column j, matching the layout written by
		// OneDimensionArray.
		string[] tempArr = tempString.Split(";"[0]);
		Matrix = (UnityScript.Lang.Array[])new UnityScript.Lang.Array((RoundPointsManager.roundPointList.Length)).ToBuiltin(typeof(UnityScript.Lang.Array));
		for(var i=0;i<Matrix.Length;i++)
		{
			Matrix[i] = new UnityScript.Lang.Array(Matrix.Length);
			for(var j=0;j<Matrix.Length;j++)
				Matrix[i][j] = (float)UnityScript.Lang.UnityBuiltins.parseInt(tempArr[i*Matrix.Length + j]);
		}
	}
}
