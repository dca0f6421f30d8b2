/*
 * Asset listing stages, each with UnityEvent actions and a checkpoint position that defaults to
 * the origin.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class RoadMap : ScriptableObject
{
	public RoadMap.Stage[] stages;

	[Serializable]
	public class Stage
	{
		public UnityEvent[] ActionsToDo;
		public Vector3 checkpoint = Vector3.zero;
	}
}
