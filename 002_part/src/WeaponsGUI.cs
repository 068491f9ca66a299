/*
 * Component holding two GUITexture arrays and an array of last active objects; its Main method is
 * empty.
 */
using System;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;

[Serializable]
public class WeaponsGUI : MonoBehaviour
{

    public GUITexture[] Objects;
    public GUITexture[] AmmoLevels;
    public UnityScript.Lang.Array lastActiveObjects;

    public void Main()
{
}

}
