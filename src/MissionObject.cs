/*
 * Data types read from the missions XML. Mission holds one mission's goal, limits and per-type
 * spawn delays and sorts by Number, MissionsCollection wraps the list, and BadGuys groups the
 * three enemy prefabs.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BadGuys
{
	public GameObject scout;
	public GameObject fighter;
	public GameObject bomber;
}

[Serializable]
public class Mission : IComparable
{
	public int Number { get; set; }
	public MissionTypes Type { get; set; }
	public int Goal { get; set; }
	public float MissionTime { get; set; }
	public string Description { get; set; }
	public int Ammo { get; set; }
	public float Fuel { get; set; }
	
	/// <summary>
	/// Three delays indexed by BadGuyTypes, in the same order that GlobalsScripts uses.
	/// </summary>
	public float[] badGuySpawnDelays;
	
	public Mission()
	{
		badGuySpawnDelays = new float[3];
	}
	
	public int CompareTo(object obj)
	{
		if(obj is Mission)
		{
			Mission otherMission = obj as Mission;
			// Negative, zero or positive according to Number, which gives ascending order.
			return this.Number - otherMission.Number;
		}
		else
		{
			throw new System.InvalidOperationException();
		}
	}
}

[Serializable]
public class MissionsCollection
{
	/// <summary>
	/// Each mission appears as a repeated Missions element directly under the root.
	/// </summary>
	[XmlElement(ElementName = "Missions")]
	public List<Mission> missionsList;
	
	public MissionsCollection()
	{
		missionsList = new List<Mission>();
	}
}
