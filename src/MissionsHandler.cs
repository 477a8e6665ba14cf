/*
 * Loads the mission list from an XML TextAsset in Awake. In a scene with sendBadGuys set, Start
 * copies the selected mission's settings into GlobalsScripts. The mission is chosen by
 * playerData.Level and found with a binary search, so the XML must list missions in Number order.
 * These settings drive the spawn timers, kill goal and time limit, and the player's fuel and ammo.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class MissionsHandler : MonoBehaviour 
{

	public MissionsCollection missions;
	public GlobalsScripts globals;
	public TextAsset MissionsFile;
	public BadGuys badGuyList;
	
	public int MissionsCount
	{
		get
		{
			return missions.missionsList.Count;
		}
	}
	
	/// <summary>
	/// Awake runs before any Start, so LevelSelectScreen and Start here both find the list already
	/// loaded.
	/// </summary>
	public void Awake()
	{
		LoadMissions();
	}
	// Use this for initialization
	void Start () 
	{
		// GlobalsScripts uses this as the upper limit for Level after a win.
		globals.maxLevel = MissionsCount;
		
		if(globals != null && globals.sendBadGuys)
			InitializeMission();
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
	
	private void InitializeMission()
	{
		int level = globals.playerData.Level;
		// This is set even at level 0, where the early return leaves the spawn delays unset and
		// GlobalsScripts falls back to its single badGuy prefab.
		globals.badGuyList = badGuyList;
		if(level < 1)
		{
		
			return;
		}
		
		List<Mission> missions = this.missions.missionsList;
		int foundIndex;
		Mission foundMission;
		Mission findMission = new Mission();
		findMission.Number = level;
		
		// BinarySearch compares missions by Number through CompareTo; a level with no matching
		// mission gives a negative index.
		foundIndex = missions.BinarySearch(findMission);
		foundMission = this.missions.missionsList[foundIndex];
		
		globals.baddieTypesSpawnDelay = new float[3];
		
		// The mission's own array replaces the new one, so the globals and the mission share the
		// same delays.
		globals.baddieTypesSpawnDelay = foundMission.badGuySpawnDelays;
		// Last-spawn times start at 0, so each type first appears once game time passes its delay.
		globals.baddieTypesLastSpawn = new float[foundMission.badGuySpawnDelays.Length];
		
		globals.txtObjective.text = foundMission.Description;
		globals.missionType = foundMission.Type;
		globals.objectiveKills = foundMission.Goal;
		globals.playerControl.fuel = foundMission.Fuel;
		globals.playerControl.ammo = foundMission.Ammo;
		// A MissionTime of 0 means the mission has no time limit.
		globals.timed = (foundMission.MissionTime > 0);
		globals.time = foundMission.MissionTime;
		
	}
	
	public void LoadMissions()
	{
		StringReader sr = new StringReader(MissionsFile.text);
		XmlSerializer serializer = new XmlSerializer(typeof(MissionsCollection));
		missions = serializer.Deserialize(sr) as MissionsCollection;

	}

	
	/// <summary>
	/// Writes a one-mission sample file in the XML format that LoadMissions reads.
	/// </summary>
	private void GenerateSample()
	{
		MissionsCollection missions = new MissionsCollection();
		
		List<Mission> missionsList = missions.missionsList;
		
		Mission m = new Mission();
		m.Number = 1;
		m.Type = MissionTypes.KillShips;
		m.Goal = 10;
		m.MissionTime = 0;
		missionsList.Add(m);
		FileStream fs = new FileStream(@"C:\" + "test.xml", FileMode.Create);
		XmlSerializer serializer = new XmlSerializer(typeof(MissionsCollection));
		serializer.Serialize(fs,missions);
		return;
	}
}
