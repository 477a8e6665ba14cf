using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tutorial for level 0 only. Each introN flag fires its hint once, in order, gated on elapsed time
/// and on the ship's tilt, height and ammo.
/// </summary>
public class tutorialScript : MonoBehaviour {

	public Text txtObjective;
	public Animator txtAnim;

	public Button btnPower;
	public Button btnShoot;
	public Rigidbody ship;
	public GlobalsScripts globals;
	public PlyrControl player;
	public GameObject badGuyScout;
	bool intro1 = false, intro2 = false, intro3 = false, intro4 = false, intro5 = false, intro6 = false;
	float timeLastStep;
	float timeTutorialStart;

	// Use this for initialization
	void Start () {
		// this script is only active on level 0 / title...
		if(globals.playerData.Level != 0) {
			// On any other level the whole object goes, so no tutorial state survives.
			Destroy(this.gameObject);
			return;
		}

		// make sure bad guys don't start right away
		globals.badGuy = badGuyScout;
		// Kept false until the player has fired; step six turns it on.
		globals.sendBadGuys = false;

		// prep the tutorial
		timeTutorialStart = Time.time;
		globals.ShowTextBlock ("Welcome to Space Combat Lander.");

		globals.objectiveKills = 3;
		globals.missionType = MissionTypes.KillShips;
		// Sets the 200 baseline that step six compares against, so any shot lowers it and counts
		// as firing.
		player.ammo = 200;
		}
	
	// Update is called once per frame
	void Update () {

		if (Time.time - timeTutorialStart > 5f && !intro1) {
			globals.ShowTextBlock ("This short tutorial will teach you how to fly your Combat Lander.");
			intro1 = true;
		}

		if (Time.time - timeTutorialStart > 10f && !intro2) {
			globals.ShowTextBlock ("First, tilt your screen left to right to change the angle of the craft.");
			intro2 = true;
		}

		if (Time.time - timeTutorialStart > 12f) {
			// Any nonzero quaternion z counts as a tilt, however small.
			if (ship.rotation.z != 0 && !intro3) {
				intro3 = true;
				globals.ShowTextBlock ("Good. Now, press the power button to apply thrust. Fly above the base wall.");
				timeLastStep = Time.time; // advance the next step from the tilt
			}
		}

		// Needs intro3, so flying up before the tilt does not skip step three.
		if (Time.time - timeLastStep > 1f) {
			// fly over the 7 up
			if (ship.position.y > 7 && intro3 && !intro4) {
				intro4 = true;
				globals.ShowTextBlock ("Excellent. Note that your lander accelerates upward in the direction it's pointed.");
				timeLastStep = Time.time; // advance the next step
			}

		}

		if (Time.time - timeLastStep > 5f) {
			if (ship.position.y > 7 && intro4 && !intro5) {
				intro5 = true;
				globals.ShowTextBlock ("Press the Shoot button to fire your ship's weapon.");
				timeLastStep = Time.time; // advance the next step
			}
		}

		// Needs intro5, so firing before the shoot hint does not skip it.
		if (Time.time - timeLastStep > 1f && !intro6 && intro5 && player.ammo < 200) {
			intro6 = true;
			globals.ShowTextBlock ("Good. Now, enemy scouts are inbound. Fly up there and take three of them out!");
			timeLastStep = Time.time; // advance the next step

			// send in the enemies
			globals.sendBadGuys = true;

		}
	}
}
