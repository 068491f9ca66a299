/*
 * Returns a level's XML text by file name. Awake stores the scene's instance in a static field,
 * and LoadXML finds the name's position in _fileNames and reads the TextAsset of the XMLPrefab at
 * the same position in xmlPrefabs.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class XMLManager : MonoBehaviour
{
	public XMLPrefab[] xmlPrefabs;
	
	private static XMLManager _xmlManager;
	
	/// <summary>
	/// Order must match xmlPrefabs entry by entry.
	/// </summary>
	private static string[] _fileNames= new string[]{"level_01_nik_low_end.xml","level_02s.xml","level_03s.xml","level_04s.xml","level_01m.xml","level_02m.xml","level_03m.xml","level_04m.xml","level_05m.xml"};

	/// <summary>
	/// An unknown name is logged and gives an empty string; a known one needs Awake to have run.
	/// </summary>
	public static string LoadXML(string _FileName)
	{
		var _index = 0;
		while(_index < UnityScript.Lang.Extensions.get_length(_fileNames))
		{
			if(_fileNames[_index] == _FileName)
			{
				break;
			}
			_index = ((_index) + (1));
		}
		if(_index >= UnityScript.Lang.Extensions.get_length(_fileNames))
		{
			Debug.Log((((("XMLManager.LoadXML(): NO SUCH XML FILE \"") + (_FileName))) + ("\"")));
			return string.Empty;
		}
		var _textAsset = ((XMLPrefab)UnityEngine.Object.Instantiate(_xmlManager.xmlPrefabs[_index]));
		// Destroy is deferred to the end of the frame, so the copy's text can still be read on the
		// next line.
		UnityEngine.Object.Destroy(_textAsset.gameObject);
		return _textAsset.@file.text;
	}

	public virtual void Awake()
	{
		_xmlManager = this;
	}

	public virtual void Main()
	{
	}

}
