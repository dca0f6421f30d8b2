/*
 * Describes one asset bundle entry, parsed from a '#'-separated string of name, class name, URL
 * and version, plus a separate key.
 */
using System;
using UnityEngine;

public class GameAssetBundleInfo 
{
    public string className;
    public string key;
    public string name;
    public string url;
    public int version;

    public GameAssetBundleInfo(string key, string unparsedData)
	{
        const string splitChar = "#";
        string[] splitArray = unparsedData.Split(new string[] { splitChar }, StringSplitOptions.None);

        // Empty fields are kept, so "a##c#1" still gives four parts; any other count throws.
        if(splitArray.Length != 4)
		{
            throw new System.Exception("Invalid length of array - split by '#'");
		}

        this.key = key;
        this.name = splitArray[0];
        this.className = splitArray[1];
        this.url = splitArray[2];
        // int.Parse throws if the version part is not an integer.
        this.version = int.Parse(splitArray[3]);
    }
}
