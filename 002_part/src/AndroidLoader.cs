/*
 * Splash screen for Android. Start reads assets/logo/settings.xml from the APK, the zip at
 * Application.dataPath, and hands the image paths for vendor, publisher and developer to
 * LoadImages in that order. Update then fades each image in on the object's GUITexture, holds it
 * and fades it out, and a touch can shorten the current phase. _time counts down one cycle of
 * fadeTime*2+displayTime per image. When the settings file is missing or the last image has ended,
 * LoadApplication destroys this object and loads sceneName.
 */
using System.Text;
using Boo.Lang.Runtime;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class AndroidLoader : MonoBehaviour
{
	public float displayTime= 2;
	public float fadeTime= 1;
	public float minFadeTime= 0.5f;
	public string sceneName;
	
	private Texture2D[] _splashTextures= new Texture2D[3];
	
	/// <summary>
	/// Seconds left in the current image's cycle.
	/// </summary>
	private float _time;
	private int _currentTexture;
	/// <summary>
	/// Screen width over height, compared with each texture's aspect in SetNextTexture.
	/// </summary>
	private float _aspect;
	private bool _canShow;
	private bool _clickFlag;

	public virtual void Awake()
	{
		// With the defaults, each image lasts 1*2+2 = 4 seconds.
		_time = ((fadeTime) * (2)) + displayTime;
		_aspect = ((1f) * (Screen.width)) / Screen.height;
	}

	/// <summary>
	/// Scans every file entry and returns the bytes of one named exactly fileName, or null if none
	/// matches; with duplicate names the last one wins.
	/// </summary>
	private byte[] LoadFileFromAPK(string fileName)
	{
		byte[] _fileData = null;
		ZipFile _zipFile = null;
		var _fs = File.OpenRead(Application.dataPath);
		_zipFile = new ZipFile(_fs);
		foreach (ZipEntry _entry in _zipFile)
		{
		    if (!_entry.IsFile)				     
			{
		        continue;
		    }
		    var _entryName = _entry.Name;
		    if (fileName != _entryName)			     
			{
		        continue;
		    }
		    var _entrySize = ((int)(_entry.Size));
		    _fileData = new byte[_entrySize];
		    var _inputStream = _zipFile.GetInputStream(_entry);
		    _inputStream.Read(_fileData, 0, _entrySize);
		}
		// IsStreamOwner makes Close also close the stream opened on the APK.
		_zipFile.IsStreamOwner = true;
		_zipFile.Close();
		return _fileData;
	}

	public virtual void Start()
	{
		var _config = LoadFileFromAPK("assets/logo/settings.xml");
		if(_config == null)
		{
			LoadApplication();
		}
		else
		{
			var _configString= Encoding.UTF8.GetString(_config);
			var _xmlParser= new XMLParser();
			var _parsedXML= _xmlParser.ParseString(_configString);
			var _textNames= new string[3];
			// Starts at 1 because ParseString puts the logo_settings attributes first; a role
			// absent from the file leaves a null name.
			for(var _element= 1; _element < UnityScript.Lang.Extensions.get_length(_parsedXML); _element++)
			{
				var _curentEl = _parsedXML[_element][(object)"imageID"];
				if(object.Equals(_curentEl, "vendor"))
				{
					_textNames[0] = _parsedXML[_element][(object)"imagePath"].ToString();
				}
				else if(object.Equals(_curentEl, "publisher"))
				{
					_textNames[1] = _parsedXML[_element][(object)"imagePath"].ToString();
				}
				else if(object.Equals(_curentEl, "developer"))
				{
					_textNames[2] = _parsedXML[_element][(object)"imagePath"].ToString();
				}
			}
			LoadImages(_textNames);
		}
	}

	/// <summary>
	/// The first image that decodes is shown at once: _currentTexture is set one below its slot and
	/// SetNextTexture steps onto it. A null name matches no entry, so its slot stays null.
	/// </summary>
	private void LoadImages(string[] fileNames)
	{
		for(var _index= 0; _index < 3; _index++)
		{
			var _imgData= LoadFileFromAPK(fileNames[_index]);
			if(_imgData == null)
			{
				_splashTextures[_index] = null;
				continue;
			}
			_splashTextures[_index] = new Texture2D(0, 0);
			if((_splashTextures[_index].LoadImage(_imgData)) && (!_canShow))
			{
				_splashTextures[_index].filterMode = FilterMode.Bilinear;
				_splashTextures[_index].wrapMode = TextureWrapMode.Clamp;
				_currentTexture = ((_index) - (1));
				SetNextTexture();
				_canShow = true;
			}
		}
		// If nothing was shown, SetNextTexture walks the array from the start, skipping null slots
		// and loading the scene once past the end.
		if(!_canShow)
		{
			_currentTexture = -1;
			SetNextTexture();
			_canShow = true;
		}
	}

	public virtual void Update()
	{
		if(!_canShow)
		{
			return;
		}
		
		if(_clickFlag)
		{
			Click();
		}
		_time -= Time.deltaTime;
		InputUpdate(Time.deltaTime);
		if(_time <= 0)
		{
			_time = ((fadeTime) * (2)) + displayTime;
			SetNextTexture();
		}
		
		// Alpha ramps from 0 to 0.5, holds, then ramps back down. With the defaults, _time 3.5
		// gives 0.5*(4-3.5)/1 = 0.25.
		if(_time > ((fadeTime) + (displayTime)))
		{
			guiTexture.color = new Color(0.5f, 0.5f, 0.5f, ((((0.5f) * (((((fadeTime) * (2)) + displayTime) - _time)))) / (fadeTime)));
		}
		else if(_time > fadeTime)
		{
			guiTexture.color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		}
		else
		{
			guiTexture.color = new Color(0.5f, 0.5f, 0.5f, ((((0.5f) * (_time))) / (fadeTime)));
		}
	}

	/// <summary>
	/// Null slots are skipped by recursing.
	/// </summary>
	private void SetNextTexture()
	{
		_currentTexture++;
		if(_currentTexture >= UnityScript.Lang.Extensions.get_length(_splashTextures))
		{
			LoadApplication();
			_clickFlag = false;
			return;
		}
		var _currTex= _splashTextures[_currentTexture];
		if(!(_currTex != null))
		{
			SetNextTexture();
			return;
		}
		guiTexture.texture = _currTex;
		var _texAspect= ((1f) * (_currTex.width)) / _currTex.height;
		float _width;
		float _height;
		// Fit the whole image on screen: a texture wider than the screen fills the width, a
		// narrower one the height.
		if(_texAspect > _aspect)
		{
			_width = Screen.width;
			_height = ((((1f) * (Screen.width)) / _currTex.width)) * (_currTex.height);
		}
		else
		{
			_height = Screen.height;
			_width = ((((1f) * (Screen.height)) / _currTex.height)) * (_currTex.width);
		}
		// The negative half-size offsets centre the rectangle on the GUITexture's position.
		guiTexture.pixelInset = new Rect((((-_width) * (0.5f))), (((-_height) * (0.5f))), _width, _height);
		guiTexture.color = new Color(0.5f, 0.5f, 0.5f, (float)0);
		_clickFlag = false;
	}

	private void LoadApplication()
	{
		for(var _index= 0; _index < 3; _index++)
		{
			_splashTextures[_index] = null;
		}
		_splashTextures = null;
		// Deactivating first stops further Update calls before the scene changes.
		gameObject.active = _canShow = false;//swhich off update and draw calls
		UnityEngine.Object.Destroy(gameObject);
		Application.LoadLevel(sceneName);
	}

	/// <summary>
	/// A touch in the first minFadeTime of a cycle waits, the flag staying set. During fade-in,
	/// _time jumps to the fade-out point with the same alpha: 3.2 becomes 0.8, both alpha 0.4 with
	/// the defaults. During the hold, it jumps to the start of fade-out.
	/// </summary>
	private void Click()
	{
		if(_time > (((((fadeTime) * (2)) + displayTime) - minFadeTime)))
		{
			return;
		}
		if(_time > ((fadeTime) + (displayTime)))
		{
			_time = ((((fadeTime) * (2)) + displayTime) - _time);
			_clickFlag = false;
		}
		else if(_time > fadeTime)
		{
			_time = fadeTime;
			_clickFlag = false;
		}
	}

	private void InputUpdate(float deltaTime)
	{
		var _touchCount= Input.touchCount;
		for(var _index= 0; _index < _touchCount; _index++)
		{
			if(Input.GetTouch(_index).phase == TouchPhase.Began)
			{
				_clickFlag = true;
			}
		}
	}

	public virtual void Main()
	{
	}

}
