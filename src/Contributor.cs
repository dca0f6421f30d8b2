/*
 * Pairs a save ID with a score; IsFaked reports a contributor whose save ID is null or empty.
 */
using System;
using UnityEngine;
using Hospital;

public class Contributor : BaseUserModel, Hospital.CacheManager.IGetPublicSave
{
    public int score;
	
    public Contributor(string SaveID, int score) : base(SaveID)
    {
        this.score = score;
	}

    public bool IsFaked()
    {
		return String.IsNullOrEmpty(GetSaveID());
    }

	public int GetScore()
    {
        return this.score;
    }
}
