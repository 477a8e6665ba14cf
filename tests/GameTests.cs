/*
 * Runs the game through its host in xUnit tests: each test starts from an empty save folder, sends
 * text commands (click, slider, wait, mouse, touch, tilt, axis) or single engine steps, then
 * checks the scene objects found by type and the XML save on disk. The constructor resets the
 * engine log and random seed before Game.Start, so spawns and timings repeat run to run.
 * Game.Start can be called again within a test to restart from whatever save is on disk, so a save
 * must be written before the start or level load that should read it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Each test starts the game as the host does, with a save folder of its own, and plays it through
// the host's commands and scenes.
public class GameTests : IDisposable
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test gets its own folder, removed in
	/// Dispose.
	/// </summary>
	readonly string dir = Directory.CreateTempSubdirectory().FullName;

	public GameTests()
	{
		// Each test gets a fresh in-memory log.
		Engine.log = new StringWriter();
		// A fixed seed keeps spawn positions and timings the same on every run.
		UnityEngine.Random.seed = 1;
		Game.Start(dir);
	}

	public void Dispose()
	{
		// Recursive, so the save and anything else the game wrote go with the folder.
		Directory.Delete(dir, true);
	}

	/// <summary>
	/// The file the game reads at start and writes on progress; Save and Saved use this same path.
	/// </summary>
	string SavePath { get { return Path.Combine(dir, "plyrdata.sav"); } }

	/// <summary>
	/// Commands run in order, each one finished before the next; a "wait" advances game time by the
	/// given seconds.
	/// </summary>
	static void Do(params string[] commands)
	{
		foreach(string command in commands)
			Game.Do(command);
	}

	static T Find<T>() where T : UnityEngine.Object
	{
		return UnityEngine.Object.FindObjectOfType<T>();
	}

	static T[] FindAll<T>() where T : UnityEngine.Object
	{
		// Tests index into this array and compare it as a sequence, so they depend on the order
		// the engine returns.
		return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
	}

	void Save(PlayerData data)
	{
		// File.Create replaces any earlier save.
		using(FileStream file = File.Create(SavePath))
			new XmlSerializer(typeof(PlayerData)).Serialize(file, data);
	}

	PlayerData Saved()
	{
		// Throws on a file that is not a PlayerData document, so only use it where the game has
		// written the save.
		using(FileStream file = File.OpenRead(SavePath))
			return (PlayerData)new XmlSerializer(typeof(PlayerData)).Deserialize(file);
	}

	// MainScene at a level, as a tapped mission opens it; its first frame is left to the test.
	GlobalsScripts Play(int level, int difficulty = 0)
	{
		// Progress equal to Level keeps the mission unlocked; Difficulty defaults to 0, the easy
		// setting.
		Save(new PlayerData { Level = level, Progress = level, Difficulty = difficulty });
		Engine.LoadLevel(GameConstants.GAMESCENE);
		return Find<GlobalsScripts>();
	}

	// Enemies come straight at the ship, past the base wall.
	static void SpawnAheadOfShip(GlobalsScripts globals, float y = 1)
	{
		// Equal min and max pin every spawn to one point: x 0, height y, 30 ahead in z.
		globals.badMinX = globals.badMaxX = 0;
		globals.badMinY = globals.badMaxY = y;
		globals.badSpawnZ = 30;
	}

	[Fact]
	public void MenuPlaysOpensOptionsAndClearsTheSave()
	{
		// With no save, the play button opens the tutorial; once Progress is 1 it opens level
		// select instead.
		Do("click GoToLevelSelection");
		Assert.NotNull(Find<tutorialScript>());
		Save(new PlayerData { Progress = 1, Level = 1 });
		Game.Start(dir);
		Do("click GoToLevelSelection");
		Assert.NotNull(Find<LevelSelectScreen>());
		Game.Start(dir);
		Do("click GoToOptionsMenu");
		Assert.NotNull(Find<optionsMenuScript>());
		Game.Start(dir);
		Do("click ClearSaveFile");
		Assert.False(File.Exists(SavePath));
		Assert.Equal("Save Data Cleared.", Find<GlobalsScripts>().txtObjective.text);
		Assert.Equal(0, Find<GlobalsScripts>().playerData.Progress);
	}

	[Fact]
	public void ProgressIsWrittenAndReadBackBetweenScenesAndRuns()
	{
		// Slider 1 then save stores Difficulty 1, and a restart reads it back; a save that fails
		// to parse starts with defaults.
		Do("click GoToOptionsMenu", "slider 1", "click SaveSettings");
		Assert.Equal(1, Find<GlobalsScripts>().playerData.Difficulty);
		Game.Start(dir);
		Assert.Equal(1, Find<GlobalsScripts>().playerData.Difficulty);
		File.WriteAllText(SavePath, "not a save");
		Game.Start(dir);
		Assert.Equal(0, Find<GlobalsScripts>().playerData.Difficulty);
	}

	[Fact]
	public void LevelStopsAtTheMissionCountAndProgressNeverFallsBelowIt()
	{
		// Mission 4 is the last one, so completing it leaves Level at 4.
		GlobalsScripts globals = Play(4);
		Engine.Step();
		globals.currentKills = globals.objectiveKills;
		Do("wait 5.1");
		Assert.Equal(4, Saved().Level);
		// On load Progress is raised to Level: 1 becomes 3.
		Save(new PlayerData { Progress = 1, Level = 3 });
		Game.Start(dir);
		Assert.Equal(3, Find<GlobalsScripts>().playerData.Progress);
	}

	[Fact]
	public void OptionsShowAndStoreTheDifficulty()
	{
		Save(new PlayerData { Difficulty = 1 });
		Game.Start(dir);
		Do("click GoToOptionsMenu", "wait 0.02");
		GlobalsScripts globals = Find<GlobalsScripts>();
		// The slider opens at the stored difficulty.
		Assert.Equal(1, Find<Slider>().value);
		// 0.4 rounds to 0, the easy setting.
		Do("slider 0.4");
		Assert.Equal("Difficulty set to Easy", globals.txtObjective.text);
		Assert.Equal(0, globals.playerData.Difficulty);
		// Only 1 says Hard, though 0.6 is stored rounded.
		Do("slider 0.6");
		Assert.Equal("Difficulty set to Easy", globals.txtObjective.text);
		Assert.Equal(1, globals.playerData.Difficulty);
		Do("slider 1");
		Assert.StartsWith("Difficulty set to Hard", globals.txtObjective.text);
		Do("click SaveSettings");
		// Saving returns to the menu scene, where the planet is.
		Assert.NotNull(Find<planetspin>());
		Assert.Equal(1, Saved().Difficulty);
	}

	[Fact]
	public void LevelSelectLaysOutTheMissionsAndStartsOnlyUnlockedOnes()
	{
		Save(new PlayerData { Progress = 2, Level = 1 });
		Game.Start(dir);
		Do("click GoToLevelSelection", "wait 0.04");
		MissionSelector[] nodes = FindAll<MissionSelector>();
		// Four missions numbered 1 to 4; with Progress 2, only the first two have their halo on.
		Assert.Equal(new[] { 1, 2, 3, 4 }, nodes.Select(n => n.mission.Number));
		Assert.Equal(new Vector3(7, 0, 16), nodes[1].transform.position);
		Assert.Equal(new[] { true, true, false, false }, nodes.Select(n => ((Behaviour)n.GetComponent("Halo")).enabled));
		Assert.Single(FindAll<ParticleSystem>(), p => p.name == "missionBridge(Clone)");

		// A drag up the screen scrolls the map up, as far as the last mission.
		Do("mouse 320 200", "wait 0.1", "mouse 320 400", "wait 0.1", "mouseup");
		// Dragging 200 pixels up moves the camera root from 8 to 24 in z.
		Assert.Equal(24, Find<CameraPulse>().root.z);
		// Touching where no open mission is leaves the level select screen up.
		Do("touch 180 240");
		Assert.NotNull(Find<LevelSelectScreen>());
		Do("mouse 320 400", "wait 0.1", "mouse 320 0", "wait 0.1", "mouseup");
		Assert.Equal(8, Find<CameraPulse>().root.z);
		// Touching mission 2 saves Level 2 and loads the main scene.
		Do("touch 460 400");
		Assert.Equal(2, Saved().Level);
		Assert.NotNull(Find<PlyrControl>());

		Game.Start(dir);
		// A touch near the bottom edge goes back to the menu.
		Do("click GoToLevelSelection", "touch 320 40");
		Assert.NotNull(Find<planetspin>());
	}

	[Fact]
	public void MainSceneTakesItsMissionFromMissionsXml()
	{
		GlobalsScripts globals = Play(2);
		// One step lets the scene read its mission before the checks.
		Engine.Step();
		// Mission 2: scouts every 6 s, fighters every 8 s, no bombers, 8 kills in 120 s.
		Assert.Equal(new float[] { 6, 8, 0 }, globals.baddieTypesSpawnDelay);
		Assert.Equal(MissionTypes.KillShips, globals.missionType);
		Assert.Equal(8, globals.objectiveKills);
		Assert.Equal(250, globals.playerControl.fuel);
		Assert.Equal(80, globals.playerControl.ammo);
		Assert.True(globals.timed);
		Assert.InRange(globals.time, 119.9f, 120);
		Assert.StartsWith("Mission 2:", globals.txtObjective.text);
		Assert.Null(Find<tutorialScript>());
	}

	[Fact]
	public void ThrustAndTurnFlyTheShipAndTheHudFollows()
	{
		PlyrControl ship = Play(1).playerControl;
		// One second of thrust costs 1 to 10 of the starting 250 fuel.
		Do("click StartThrusting", "wait 1", "click StopThrusting");
		Assert.InRange(ship.transform.position.y, 5, 30);
		Assert.InRange(ship.fuel, 240, 249);
		Assert.Equal(Mathf.RoundToInt(ship.fuel).ToString(), ship.fuelLabel.text);
		// Tilt plus a full horizontal axis leaves the ship rolled about 30 degrees.
		Do("tilt 1", "wait 0.5", "tilt 0", "axis Horizontal 1", "wait 0.2", "axis Horizontal 0");
		Assert.InRange(ship.zRot, -31, -29);
		Do("axis Vertical 1", "wait 1", "axis Vertical 0");
		Assert.True(ship.transform.position.x > 3);
		// With no thrust for 15 s the ship settles on the ground at y 1.
		Do("wait 15");
		Assert.Equal(1, ship.transform.position.y);
		Assert.Equal(ship.ammo.ToString(), ship.ammoLabel.text);
		Assert.Equal(ship.health / ship.maxHealth, ship.healthBar.value);
		Assert.Equal("00000000", ship.scoreLabel.text);
		// Mission 1 needs 5 kills.
		Assert.Equal("Kills: 0 / 5", ship.txtObjectiveState.text);
	}

	[Fact]
	public void DifficultySetsThrustTheSpeedCapAndFireChecks()
	{
		// fireFreq is private, so it is read by reflection.
		FieldInfo fireFreq = typeof(BadguyScript).GetField("fireFreq", BindingFlags.Instance | BindingFlags.NonPublic);
		GlobalsScripts globals = Play(2);
		Do("click StartThrusting", "wait 2");
		// Easy: acceleration 0.5, climb capped at 20, shooting enemies check fire every 2 s.
		Assert.Equal(0.5f, globals.playerControl.accelSpeed);
		Assert.Equal(20, globals.playerControl.vertSpeed);
		Assert.Equal(2f, fireFreq.GetValue(FindAll<BadguyScript>().First(b => b.doesShoot)));
		// Hard: half the acceleration, climb speed passes 20, fire checks every 0.5 s.
		globals = Play(2, 1);
		Do("click StartThrusting", "wait 4.5");
		Assert.Equal(0.25f, globals.playerControl.accelSpeed);
		Assert.True(globals.playerControl.vertSpeed > 20);
		Assert.Equal(0.5f, fireFreq.GetValue(FindAll<BadguyScript>().First(b => b.doesShoot)));
	}

	[Fact]
	public void TheShipBouncesOffTheBoundsAndAHardTiltOnTheGroundHurts()
	{
		PlyrControl ship = Play(1).playerControl;
		Do("click StartThrusting", "wait 5", "click StopThrusting");
		Assert.InRange(ship.transform.position.y, 50, 60.5f);
		// At 39.9 with speed 20, one 0.04 s frame would reach 40.7, so the bound pushes the ship
		// back and reverses its speed.
		ship.transform.position = new Vector3(39.9f, 30, 0);
		ship.horzSpeed = 20;
		Do("wait 0.04");
		Assert.True(ship.transform.position.x < 40);
		Assert.True(ship.horzSpeed < 0);
		// Resting on the ground rolled 30 degrees costs about 10 health and rights the roll to
		// about 20.
		ship.transform.position = new Vector3(-20, 1, 0);
		ship.zRot = 30;
		Do("wait 0.5");
		Assert.Equal(1, ship.transform.position.y);
		Assert.InRange(ship.health, 89, 91);
		Assert.InRange(ship.zRot, 19, 21);
	}

	[Fact]
	public void ShotsFireAtTheFireRateAndAHitDamagesAndKills()
	{
		GlobalsScripts globals = Play(1);
		SpawnAheadOfShip(globals);
		Do("click StartShooting");
		BadguyScript enemy = Find<BadguyScript>();
		Do("wait 1", "click StopShooting");
		// Four shots fired in the second, counted against 60 + 10 rounds.
		Assert.Equal(60 + 10 - 4, globals.playerControl.ammo);
		Assert.Equal(1, globals.currentKills);
		Assert.True(enemy.isDead);
		Assert.Contains(FindAll<explosionScript>(), e => e.name == "explosion(Clone)");
		// With no ammo, shooting makes no shots.
		globals.playerControl.ammo = 0;
		Do("click StartShooting", "wait 2");
		Assert.Empty(FindAll<GoodLazarMove>());
	}

	[Fact]
	public void EnemiesSpawnByTypeSteerAroundTerrainFireAndFallWhenDead()
	{
		GlobalsScripts globals = Play(2);
		globals.badMinX = globals.badMaxX = -5;
		globals.badMinY = globals.badMaxY = 3;
		globals.badSpawnZ = 100;
		Do("wait 0.1");
		BadguyScript[] enemies = FindAll<BadguyScript>();
		// Within 0.1 s one scout and one fighter have spawned, as mission 2 sends no bombers.
		Assert.Equal(new[] { BadGuyTypes.SCOUT, BadGuyTypes.FIGHTER }, enemies.Select(b => b.Type));
		// The base wall ahead: left of centre, they veer right and climb, then fly on once over it.
		Assert.Equal(enemies[0].defaultVelocity + new Vector3(10, 10, 0), enemies[0].rigidbody.velocity);
		Do("wait 1");
		Assert.True(enemies[0].transform.position.y > 7);
		Assert.Equal(enemies[0].defaultVelocity, enemies[0].rigidbody.velocity);

		// A 10-point hit kills it: the damage particles start and it falls until it crashes.
		enemies[0].GetHit(10);
		Do("wait 0.02");
		Assert.True(enemies[0].badParticles.enableEmission);
		Assert.False(enemies[0].goodParticles.enableEmission);
		Do("wait 3");
		Assert.Contains(FindAll<explosionScript>(), e => e.name == "crashExplosion(Clone)");

		// Scouts every 6 s, fighters every 8 s, bombers never.
		Do("wait 3");
		// About 7.1 s in, scouts have spawned at 0 and 6 s, fighters only at 0, so the gap is 6.
		Assert.InRange(globals.baddieTypesLastSpawn[0] - globals.baddieTypesLastSpawn[1], 5.9f, 6.1f);
		Assert.Equal(0, globals.baddieTypesLastSpawn[2]);
		Assert.Empty(FindAll<BomberScript>());

		// Steps until an enemy shot exists, giving up after 1000 frames.
		badLazarMove shot = null;
		for(int i = 0; i < 1000 && shot == null; i++)
		{
			Engine.Step();
			shot = Find<badLazarMove>();
		}
		Assert.Same(globals.playerBody, shot.player);
		// A copy of the shot placed on the ship takes 10 health in one frame.
		globals.playerBody.position = new Vector3(-20, 1, 0);
		UnityEngine.Object.Instantiate(shot.gameObject, globals.playerBody.position, new Quaternion());
		float health = globals.playerControl.health;
		Do("wait 0.02");
		Assert.Equal(health - 10, globals.playerControl.health);
	}

	[Fact]
	public void ABomberThatGetsPastTheShipFailsTheMission()
	{
		GlobalsScripts globals = Play(3);
		// Spawning bombers at height 20 sends them past the ship within 4 s.
		SpawnAheadOfShip(globals, 20);
		Do("wait 4");
		Assert.Contains("A bomber got through!", globals.txtObjective.text);
		Do("wait 5");
		Assert.NotNull(Find<planetspin>());
		// A failed mission leaves Level at 3.
		Assert.Equal(3, Saved().Level);
	}

	[Fact]
	public void ReachingTheGoalSavesAndReturnsToTheMenu()
	{
		GlobalsScripts globals = Play(1);
		Engine.Step();
		// Five fighter kills meet mission 1's goal of 5; at 200 each the score reaches 1000.
		for(int i = 0; i < 5; i++)
			globals.ScoreAKill(BadGuyTypes.FIGHTER);
		Do("wait 1");
		Assert.StartsWith("Objective Completed", globals.txtObjective.text);
		// The save is not yet changed while the completed message shows.
		Assert.Equal(1, Saved().Level);
		Do("wait 4.5");
		Assert.NotNull(Find<planetspin>());
		PlayerData saved = Saved();
		// Once the menu loads, money and score are 1000 and Level and Progress move to the next
		// mission.
		Assert.Equal(new[] { 1000, 1000, 2, 2 }, new[] { saved.Money, saved.Score, saved.Level, saved.Progress });
	}

	[Fact]
	public void BeingShotDownOrRunningOutOfTimeReturnsUnsaved()
	{
		GlobalsScripts globals = Play(1);
		Engine.Step();
		// 100 damage is enough to shoot the ship down.
		globals.playerControl.Damage(100);
		Do("wait 1");
		Assert.Equal("You've been shot down!!", globals.txtObjective.text);
		Do("wait 5");
		Assert.NotNull(Find<planetspin>());
		// A loss leaves Level where it was.
		Assert.Equal(1, Saved().Level);

		globals = Play(2);
		Engine.Step();
		// Half a second left runs out during the 1 s wait.
		globals.time = 0.5f;
		Do("wait 1");
		Assert.Contains("Objective not Completed in Time", globals.txtObjective.text);
		// The goal reached after the loss is shown does not win.
		globals.currentKills = globals.objectiveKills;
		Do("wait 5");
		Assert.NotNull(Find<planetspin>());
		Assert.Equal(2, Saved().Level);
	}

	[Fact]
	public void KillShipsCountsEveryKillAndKillBombersOnlyBombers()
	{
		GlobalsScripts globals = Play(1);
		Engine.Step();
		// Scout 100 plus bomber 300 gives 400; in mission 1 both count as kills.
		globals.ScoreAKill(BadGuyTypes.SCOUT);
		globals.ScoreAKill(BadGuyTypes.BOMBER);
		Assert.Equal(2, globals.currentKills);
		Assert.Equal(400, globals.score);
		globals = Play(3);
		Engine.Step();
		// Fighter 200 plus bomber 300 gives 500; mission 3 counts only the bomber as a kill,
		// though both score.
		globals.ScoreAKill(BadGuyTypes.FIGHTER);
		globals.ScoreAKill(BadGuyTypes.BOMBER);
		Assert.Equal(1, globals.currentKills);
		Assert.Equal(500, globals.score);
	}

	[Fact]
	public void TheLandingPadRefillsOncePerResupplyEffect()
	{
		PlyrControl ship = Play(1).playerControl;
		Engine.Step();
		// On the pad the first frame gives health up to 100, ammo +10 and fuel +50.
		ship.health = 95;
		ship.ammo = 5;
		ship.fuel = 100;
		Do("wait 0.02");
		Assert.Equal(new float[] { 100, 15, 150 }, new[] { ship.health, ship.ammo, ship.fuel });
		// No second refill by 4.92 s; one more arrives by 5.12 s.
		Do("wait 4.9");
		Assert.Equal(15, ship.ammo);
		Do("wait 0.2");
		Assert.Equal(new float[] { 25, 200 }, new[] { ship.ammo, ship.fuel });
	}

	[Fact]
	public void TheTutorialFollowsThePlayerThenSendsScoutsAndThreeKillsWin()
	{
		// Level 0 is the tutorial; each message waits for the step before it.
		GlobalsScripts globals = Play(0);
		Do("wait 5.1");
		Assert.StartsWith("This short tutorial", globals.txtObjective.text);
		Do("wait 5");
		Assert.StartsWith("First, tilt", globals.txtObjective.text);
		Do("wait 2", "tilt 1", "wait 0.1", "tilt 0");
		Assert.StartsWith("Good. Now, press the power button", globals.txtObjective.text);
		Do("click StartThrusting", "wait 1.5");
		Assert.StartsWith("Excellent.", globals.txtObjective.text);
		Do("wait 5");
		Assert.StartsWith("Press the Shoot button", globals.txtObjective.text);
		// No enemies are sent before the shooting step.
		Assert.False(globals.sendBadGuys);
		Do("click StopThrusting", "click StartShooting", "wait 1.1", "click StopShooting");
		Assert.StartsWith("Good. Now, enemy scouts are inbound", globals.txtObjective.text);
		Do("wait 4.1");
		Assert.Equal(new[] { BadGuyTypes.SCOUT, BadGuyTypes.SCOUT }, FindAll<BadguyScript>().Select(b => b.Type));
		for(int i = 0; i < 3; i++)
			globals.ScoreAKill(BadGuyTypes.SCOUT);
		Do("wait 5.1");
		// Finishing the tutorial saves mission 1 as Level and Progress.
		Assert.Equal(new[] { 1, 1 }, new[] { Saved().Level, Saved().Progress });
	}

	[Fact]
	public void MusicLayersFadeInWithFlyingAndShootingAndOutAfter()
	{
		GlobalsScripts globals = Play(1);
		// Flying brings in the second music layer; shooting later brings in the third.
		Do("click StartThrusting", "wait 0.5", "click StopThrusting", "wait 2");
		Assert.InRange(globals.musicB.time, 0.01f, 0.1f);
		Assert.True(globals.musicB.volume > 0);
		Assert.Equal(0, globals.musicC.volume);
		Do("click StartShooting", "wait 1", "click StopShooting");
		Assert.InRange(globals.musicC.time, 2, 3);
		Assert.True(globals.musicC.volume > 0);
		// After 30 s of neither, both extra layers are back at zero volume.
		Do("wait 30");
		Assert.True(globals.musicB.volume <= 0);
		Assert.True(globals.musicC.volume <= 0);
	}

	[Fact]
	public void ExplosionsGoWhatLeavesThePlayVolumeGoesTheCameraSwaysThePlanetSpins()
	{
		// The menu planet turns within one second.
		Transform planet = Find<planetspin>().transform;
		Quaternion turned = planet.rotation;
		Do("wait 1");
		Assert.NotEqual(turned, planet.rotation);

		GlobalsScripts globals = Play(1);
		// Enemies at height 70 stay clear of the shot, so it lives until removed.
		globals.badMinY = globals.badMaxY = 70;
		Do("click StartShooting", "click StopShooting", "wait 1");
		// A shot still exists after one second and is gone by two.
		Assert.Single(FindAll<GoodLazarMove>());
		Do("wait 1");
		Assert.Empty(FindAll<GoodLazarMove>());
		// A crash explosion is removed between 2.9 and 3.1 s.
		UnityEngine.Object.Instantiate(globals.crashExplosion, Vector3.zero, new Quaternion());
		Do("wait 2.9");
		Assert.Single(FindAll<explosionScript>());
		Do("wait 0.2");
		Assert.Empty(FindAll<explosionScript>());

		Save(new PlayerData { Progress = 1 });
		Game.Start(dir);
		Do("click GoToLevelSelection", "wait 0.5");
		// The level select camera keeps moving while its root stays at (0, 30, 8).
		Vector3 swayed = Find<Camera>().transform.position;
		Do("wait 0.5");
		Assert.NotEqual(swayed, Find<Camera>().transform.position);
		Assert.Equal(new Vector3(0, 30, 8), Find<CameraPulse>().root);
	}
}
