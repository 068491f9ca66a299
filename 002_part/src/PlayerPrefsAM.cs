/*
 * Keeps string settings in a static Hashtable saved as a text file in the app's private files
 * directory, named from BUNDLE_IDENTIFIER. The first HasKey, reached through every getter, setter
 * and delete, runs Init, which creates the directory, loads the file and starts a 10-second timer
 * that rewrites the whole file; Save writes at once. Each entry is one line, "key"="value", with
 * ints and floats kept as text.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using System.Timers;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class PlayerPrefsAM
{
	public static string BUNDLE_IDENTIFIER = "com.bratalin.ironwars.hd";
	
	private static string _path = ((("/data/data/") + (BUNDLE_IDENTIFIER))) + ("/files/");
	private static string _fileName = ((_path) + ("PlayerPrefsAM.ini"));
	
	private static Hashtable _hashtable;
	private static Timer _timer;
	private static object _lock = new object();

	/// <summary>
	/// Runs once: a non-null table means loading is done.
	/// </summary>
	private static void Init()
	{
		if(_hashtable != null)
		{
			return;
		}
		if(!Directory.Exists(_path))
		{
			Directory.CreateDirectory(_path);
		}
		// Writes the whole table every 10 seconds on a timer thread, separate from Unity's main
		// thread; _lock keeps the writes and the changes of the table apart.
		_timer = new Timer((float)10000);
		_timer.Elapsed += new ElapsedEventHandler(OnTimedEvent);
		_timer.Start();
		Load();
	}

	private static void Load()
	{
		if(!File.Exists(_fileName))
		{
			_hashtable = new Hashtable();
			return;
		}
		string _data= File.ReadAllText(_fileName);
		FromString(_data);
	}

	public static void Save()
	{
		OnTimedEvent(null, null);
	}

	/// <summary>
	/// Runs on the timer's thread as well as from Save; the lock keeps a write from overlapping a
	/// change to the table.
	/// </summary>
	private static void OnTimedEvent(object source, ElapsedEventArgs e)
	{
		lock(_lock)
		{
			File.WriteAllText(_fileName, ToString());
		}
	}

	/// <summary>
	/// Keys and values must contain no double quote or newline, or FromString will split them
	/// differently.
	/// </summary>
	public static string ToString()
	{
		var _str= string.Empty;
		foreach (DictionaryEntry _entry in _hashtable)
		{
			_str = (string)RuntimeServices.Coerce(RuntimeServices.InvokeBinaryOperator("op_Addition", _str, RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", RuntimeServices.InvokeBinaryOperator("op_Addition", "\"", _entry.Key), "\"=\""), _entry.Value), "\"\n")), typeof(string));
		}
		return _str;
	}

	/// <summary>
	/// Rebuilds the table: a line "vol"="0.5" splits on the quoted equals sign into "vol and 0.5",
	/// then the outer quotes are cut off. Empty lines are skipped; a repeated key makes
	/// Hashtable.Add throw.
	/// </summary>
	public static void FromString(string data)
	{
		_hashtable = new Hashtable();
		var _lines= Regex.Split(data, "\n");
		string[] _valuePair;
		for(var _i= 0; _i < _lines.Length; _i++)
		{
			if(UnityScript.Lang.Extensions.get_length(_lines[_i]) == 0)
			{
				continue;
			}
			_valuePair = Regex.Split(_lines[_i], "\"=\"");
			_valuePair[0] = Regex.Split(_valuePair[0], "\"")[1];
			_valuePair[1] = Regex.Split(_valuePair[1], "\"")[0];
			_hashtable.Add(_valuePair[0], _valuePair[1]);
		}
	}

	public static void SetInt(string key, int value)
	{
		SetValue(key, value.ToString());
	}

	public static int GetInt(string key)
	{
		return GetInt(key, 0);
	}

	/// <summary>
	/// The default is used only when the key is absent, not when its text fails to parse.
	/// </summary>
	public static int GetInt(string key, int defaultValue)
	{
		var _value= defaultValue;
		if(HasKey(key))
		{
			_value = UnityScript.Lang.UnityBuiltins.parseInt(GetValue(key));
		}
		return _value;
	}

	public static void SetFloat(string key, float value)
	{
		// Invariant culture keeps the decimal point the same on every device locale.
		SetValue(key, value.ToString(CultureInfo.InvariantCulture));
	}

	public static float GetFloat(string key)
	{
		return GetFloat(key, (float)0);
	}

	public static float GetFloat(string key, float defaultValue)
	{
		var _value= defaultValue;
		if(HasKey(key))
		{
			_value = UnityScript.Lang.UnityBuiltins.parseFloat(GetValue(key));
		}
		return _value;
	}

	public static void SetString(string key, string value)
	{
		SetValue(key, value);
	}

	public static string GetString(string key)
	{
		return GetString(key, string.Empty);
	}

	public static string GetString(string key, string defaultValue)
	{
		var _value= defaultValue;
		if(HasKey(key))
		{
			_value = GetValue(key);
		}
		return _value;
	}

	public static bool HasKey(string key)
	{
		Init();
		return _hashtable.ContainsKey(key);
	}

	public static void DeleteKey(string key)
	{
		if(HasKey(key))
		{
			lock(_lock)
			{
				_hashtable.Remove(key);
			}
		}
	}

	/// <summary>
	/// Empties the whole table; the file follows at the next timer write or Save.
	/// </summary>
	public static void DeleteAll(string key)
	{
		Init();
		lock(_lock)
		{
			_hashtable.Clear();
		}
	}

	/// <summary>
	/// Relies on Init having run; the public getters call HasKey first.
	/// </summary>
	private static string GetValue(string key)
	{
		return (string)RuntimeServices.Coerce(_hashtable[key], typeof(string));
	}

	/// <summary>
	/// New keys are added and existing ones overwritten; the file catches up at the next write.
	/// </summary>
	private static void SetValue(string key, string value)
	{
		lock(_lock)
		{
			if(HasKey(key))
			{
				_hashtable[key] = (object)value;
			}
			else
			{
				_hashtable.Add(key, value);
			}
		}
	}

	public virtual void Main()
	{
	}

}
