/*
 * Holds an array of file name strings as a serializable Unity ScriptableObject asset.
 */
using System;
using UnityEngine;

[Serializable]
public class CarBundleFileList : ScriptableObject
{
    public string[] Files;
}
