/*
 * Bomber enemy that behaves like BadguyScript and also loses the mission once its z passes the
 * player's.
 */
using UnityEngine;

public class BomberScript : BadguyScript 
{

	// Use this for initialization
	protected override void Start () 
	{
		base.Start ();
	}
	
	protected override void Update () 
	{
		base.Update ();
		
		// This repeats every frame while the bomber is past the player, and LoseMission needs
		// repeated calls to reach its exit.
		if(rigidbody.position.z < _globals.playerBody.position.z)
		{
			_globals.LoseMission("Mission failed...\r\nA bomber got through!");
		}
	}


}
