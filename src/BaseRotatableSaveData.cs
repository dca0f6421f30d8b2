/*
 * Builds a footprint record for a placed object from its saved string "tag$location/rotation/...".
 * Parse looks up the prefab info for the tag, reads the tile size of that prefab for the saved
 * rotation, and returns a rectangle at the parsed location with that size. An empty string, or a
 * tag with no prefab info, gives null.
 */
using UnityEngine;
using IsoEngine;
using System;

public class BaseRotatableSaveData 
{
	/// <summary>
	/// The location comes from the second '$' field and the size in tiles from the rotated prefab.
	/// </summary>
	public IsoEngine.Rectangle rect;
	public Hospital.RotatableObject controller;
	public string tag;
	/// <summary>
	/// Holds the whole string passed to Parse, unchanged.
	/// </summary>
	public string rawData;
	/// <summary>
	/// Parse never sets this field.
	/// </summary>
	public int ID;

	public static BaseRotatableSaveData Parse(string rotatableStr)
	{
		if(!string.IsNullOrEmpty(rotatableStr))
		{
			var ar = rotatableStr.Split('/');
			if(ar.Length>0)
			{
				var	spa = ar[0].Split('$');
				
				if(spa.Length>0)
				{
					var prefabInfo = Hospital.HospitalAreasMapController.Map.GetPrefabInfo(spa[0]);
					if(prefabInfo!=null)
					{
						var loc = Vector2i.Parse(spa[1]);
						// ar[1] must be a Rotation name such as North; Enum.Parse throws for any
						// other text.
						var rect = new IsoEngine.Rectangle (loc, GetObjectSizeFromShopInfo(prefabInfo.infos, (Hospital.Rotation) Enum.Parse(typeof(Hospital.Rotation), ar[1])));
						var data = new BaseRotatableSaveData () {tag = spa[0], controller = prefabInfo.infos.roomController, rect = rect, rawData = rotatableStr};
						return data;
					}
				}
			}
		}
		return null;
	}

	public BaseRotatableSaveData()
	{
	}

	/// <summary>
	/// Reads tilesX and tilesY from the prefab that matches rot; a rotation other than the four
	/// named ones gives a zero size.
	/// </summary>
	private static Vector2i GetObjectSizeFromShopInfo(Hospital.BaseRoomInfo info, Hospital.Rotation rot)
	{
		switch (rot) 
		{
			case Hospital.Rotation.North:
				return new Vector2i ((int)info.NorthPrefab.gameObject.GetComponent<IsoEngine.IsoObjectPrefabController>().prefabData.tilesX,
					(int)info.NorthPrefab.gameObject.GetComponent<IsoEngine.IsoObjectPrefabController>().prefabData.tilesY);
			case Hospital.Rotation.South:
				return new Vector2i ((int)info.SouthPrefab.gameObject.GetComponent<IsoEngine.IsoObjectPrefabController>().prefabData.tilesX,
					(int)info.SouthPrefab.gameObject.GetComponent<IsoEngine.IsoObjectPrefabController>().prefabData.tilesY);
			case Hospital.Rotation.West:
				return new Vector2i ((int)info.WestPrefab.gameObject.GetComponent<IsoEngine.IsoObjectPrefabController>().prefabData.tilesX,
					(int)info.WestPrefab.gameObject.GetComponent<IsoEngine.IsoObjectPrefabController>().prefabData.tilesY);
			case Hospital.Rotation.East:
				return new Vector2i ((int)info.EastPrefab.gameObject.GetComponent<IsoEngine.IsoObjectPrefabController>().prefabData.tilesX,
					(int)info.EastPrefab.gameObject.GetComponent<IsoEngine.IsoObjectPrefabController>().prefabData.tilesY);
			default:
				return Vector2i.zero;
		}
	}
}
