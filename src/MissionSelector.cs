/*
 * One mission marker on the selection map. Its halo is switched off while the mission is locked,
 * and clicking an unlocked mission saves it as the level to play and opens the game scene.
 */
using System;
using UnityEngine;

public class MissionSelector : MonoBehaviour, IClickable {

	public GlobalsScripts globals;
	public Mission mission;
	private Component halo;

	// Use this for initialization
	void Start () 
	{
		if(globals.playerData.Progress < mission.Number)
		{
			// The Halo component is found by name, and its enabled property is set through
			// reflection.
			halo = this.GetComponent("Halo");
			halo.GetType().GetProperty("enabled").SetValue(halo, false, null);
		}
	}
	

	public void Click()
	{
		if(globals.playerData.Progress >= mission.Number)
		{
			globals.playerData.Level = mission.Number;
			globals.SaveGame();
			globals.GoToScene();
		}
	}
	
	void Update () 
	{
	
	}
}
