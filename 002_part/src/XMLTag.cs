/*
 * Tree node: a name, a value and a list of child tags, initially empty.
 */
using System;
using UnityScript.Lang;


[Serializable]
public class XMLTag
{
	public string Name;
	public object Value;
	public UnityScript.Lang.Array Children= new UnityScript.Lang.Array();

	public XMLTag(string aName, object aValue)
	{
		Name = aName;
		Value = aValue;
	}

	public virtual void Main()
	{
	}

}
