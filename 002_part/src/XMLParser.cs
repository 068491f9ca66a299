/*
 * Minimal parser for the splash settings. It returns attribute tables, first for the opening
 * logo_settings tag, then one per self-closing logo tag inside it, in document order. It slices
 * the string by index instead of using an XML reader, so attributes must be split by single
 * spaces, values quoted with no spaces or '=', and a space must precede "/>".
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;


[Serializable]
public class XMLParser
{

	public virtual Hashtable[] ParseString(string aXMLString)
	{
		var _tagsNames= new UnityScript.Lang.Array();
		aXMLString = RemoveXMLHeaderTag(aXMLString);
		var _systemTag= GetElementAttributes(aXMLString, "logo_settings");
		_tagsNames.Push((object)_systemTag);
		aXMLString = RemoveSystemTag(aXMLString);
		var _currentTag= GetElementAttributes(aXMLString, "logo");
		// Stops when no "<logo " followed by '>' remains.
		while(_currentTag != null)
		{
			_tagsNames.Push((object)_currentTag);
			aXMLString = RemoveBodyTag(aXMLString);
			_currentTag = GetElementAttributes(aXMLString, "logo");
		}
		return (System.Collections.Hashtable[])(object)_tagsNames.ToBuiltin(typeof(System.Collections.Hashtable));
	}

	private Hashtable GetElementAttributes(string aXMLString, string aElementName)
	{
		var _tagBegin= aXMLString.IndexOf((RuntimeServices.op_Addition(RuntimeServices.op_Addition("<", aElementName), " ")));
		// Uses the first '>' in the whole string, so the wanted element must be the first tag
		// left.
		var _tagEnd= aXMLString.IndexOf(">");
		if((_tagBegin > -1) && (_tagEnd > _tagBegin))
		{
			var _attributesHashTable= new Hashtable();
			// The +2 skips '<' and the space after the name; for <logo imageID="vendor" /> the
			// slice is imageID="vendor" /.
			var _attributesStartIndex= ((((_tagBegin) + (2))) + (UnityScript.Lang.Extensions.get_length(aElementName)));
			var _attributesEndIndex= ((_tagEnd) - (_attributesStartIndex));
			var _attributesString= aXMLString.Substring(_attributesStartIndex, _attributesEndIndex);
			_attributesString = _attributesString.Trim();
			var _attributesList= _attributesString.Split(new Char []{" "[0]});
			for(var _index= 0; _index < UnityScript.Lang.Extensions.get_length(_attributesList); _index++)
			{
				var _attribute= _attributesList[_index].ToString();
				if(_attribute != "/")
				{
					var _pairArr = (UnityScript.Lang.Array)_attribute.Split(new Char []{"="[0]});
					var _elementName= ((_pairArr[0])).ToString();
					var _elementNameValue= ((_pairArr[1])).ToString();
					// Cuts the first and last character, the quotes around the value.
					_attributesHashTable[_elementName] = _elementNameValue.Substring(1, ((UnityScript.Lang.Extensions.get_length(_elementNameValue)) - (2)));
				}
			}
			return _attributesHashTable;
		}
		return null;
	}

	/// <summary>
	/// Drops everything through the first "/&gt;", leaving the text after the tag just read.
	/// </summary>
	private string RemoveBodyTag(string aXMLString)
	{
		var _tagStart= aXMLString.IndexOf("<logo ");
		var _tagEnd= aXMLString.IndexOf("/>");
		if((_tagStart > -1) && (_tagEnd > _tagStart))
		{
			var _cutIndex= ((_tagEnd) + (2));
			aXMLString = aXMLString.Substring(_cutIndex);
		}
		return aXMLString;
	}

	/// <summary>
	/// Keeps only the content between the end of the opening logo_settings tag and its closing tag.
	/// </summary>
	private string RemoveSystemTag(string aXMLString)
	{
		var _tagStart= aXMLString.IndexOf(">");
		var _tagEnd= aXMLString.IndexOf("</logo_settings>");
		if((_tagStart > -1) && (_tagEnd > _tagStart))
		{
			var _cutIndex= ((_tagStart) + (1));
			var _cutCount= ((_tagEnd) - (_cutIndex));
			aXMLString = aXMLString.Substring(_cutIndex, _cutCount);
		}
		return aXMLString;
	}

	private string RemoveXMLHeaderTag(string aXMLString)
	{
		var _tagStart= aXMLString.IndexOf("<?xml");
		var _tagEnd= aXMLString.IndexOf("?>");
		if((_tagStart > -1) && (_tagEnd > _tagStart))
		{
			var _cutIndex= ((_tagEnd) + (2));
			aXMLString = aXMLString.Substring(_cutIndex);
		}
		return aXMLString;
	}

	public virtual void Main()
	{
	}

}
