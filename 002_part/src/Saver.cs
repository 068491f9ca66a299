/*
 * Converts between strings and UTF-8 bytes, wraps a string in XML with XmlSerializer, and writes
 * or reads text files. Files are placed under the static _FileLocation, which must be set before
 * CreateXML or LoadXML is called.
 */
using System;
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
[Serializable()]
public class Saver : MonoBehaviour
{
	public static string _FileLocation;

	public Saver ()
	{
	}

	// создание строки из Ut8 строки
	public static string UTF8ByteArrayToString(byte[] characters)
	{
      
		UTF8Encoding encoding = new UTF8Encoding();
		string constructedString = encoding.GetString(characters);
		return (constructedString);
	}

	// создание Ut8 строки из строки
	public static byte[] StringToUTF8ByteArray(string pXmlString)
	{
      
		UTF8Encoding encoding = new UTF8Encoding();
		byte[] byteArray = encoding.GetBytes(pXmlString);
		return byteArray;
	}

	// сериализация обьекта в строку
	public static string SerializeObject(string pObject)
	{
		string XmlizedString = null;
		MemoryStream memoryStream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(typeof(string));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		xs.Serialize(xmlTextWriter, pObject);
		// The bytes are read from the writer's underlying stream, after the serializer has written
		// into it.
		memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
		XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
		return XmlizedString;
	}

	// десериализация обьекта из строки
	public static string DeserializeObject(string pXmlizedString)
	{
		XmlSerializer xs = new XmlSerializer(typeof(string));
		MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
		XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
		// The serializer reads the UTF-8 bytes of the input directly from the memory stream.
		return (string)xs.Deserialize(memoryStream);
	}

	// запись обьекта в XML формате
	public static void  CreateXML(string _data, string _FileName)
	{
		StreamWriter writer = null;
		// The path is _FileLocation + "/" + name. If _FileLocation is null, this is the bare
		// "/name".
		FileInfo t = new FileInfo(_FileLocation + "/" + _FileName);
		if (!t.Exists)
			writer = t.CreateText();
		else
		{
			// Any existing file is deleted first, so the new data replaces it entirely.
			t.Delete();
			writer = t.CreateText();
		}
		writer.Write(_data);
		writer.Close();
	}

	// чтение обьекта из XML формата
	public static string LoadXML(string _FileName)
	{
		// OpenText throws if the file does not exist, and the whole file is returned as one
		// string.
		StreamReader r = File.OpenText(_FileLocation + "/" + _FileName);
		string s = r.ReadToEnd();
		r.Close();
		return s;
	}

	public virtual void  Main ()
	{}
}
