using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

// Builds the four scenes that GameConstants names, wired as an inspector would: plain boxes, no art.
public static class Scenes
{
	public static void Register()
	{
		// Each scene name that GameConstants gives maps to the builder that lays out that scene.
		Engine.scenes[GameConstants.MAINMENU] = Menu;
		Engine.scenes[GameConstants.OPTIONSMENU] = OptionsMenu;
		Engine.scenes[GameConstants.LEVELSELECT] = LevelSelect;
		Engine.scenes[GameConstants.GAMESCENE] = MainScene;
	}

	static GameObject Make(string name, float x, float y, float z, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		// The parent is set first so that the position below is taken relative to it.
		go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		return Make(name, 0, 0, 0, parent).AddComponent<T>();
	}

	static GameObject Box(GameObject go, float x, float y, float z)
	{
		go.AddComponent<Collider>().size = new Vector3(x, y, z);
		return go;
	}

	static Button Button(string name, Action onClick)
	{
		Button button = Add<Button>(name);
		button.onClick = onClick;
		return button;
	}

	static GlobalsScripts Globals()
	{
		GlobalsScripts globals = Add<GlobalsScripts>("globals");
		globals.playerData = new PlayerData();
		globals.txtObjective = Add<Text>("txtObjective");
		// The Animator sits on the same object as txtObjective.
		globals.txtAnim = globals.txtObjective.gameObject.AddComponent<Animator>();
		return globals;
	}

	static MissionsHandler Missions(GlobalsScripts globals)
	{
		MissionsHandler handler = Add<MissionsHandler>("missions");
		handler.globals = globals;
		// Missions.xml is read from the program's folder, not the save folder. A missing file
		// throws when the scene is built.
		handler.MissionsFile = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Missions.xml")));
		handler.badGuyList = new BadGuys();
		return handler;
	}

	static void Menu()
	{
		GlobalsScripts globals = Globals();
		Button("btnPlay", globals.GoToLevelSelection);
		Button("btnOptions", globals.GoToOptionsMenu);
		Button("btnClear", globals.ClearSaveFile);
		Add<planetspin>("planet");
	}

	static void OptionsMenu()
	{
		optionsMenuScript options = Add<optionsMenuScript>("options");
		options.globals = Globals();
		options.difficultySlider = Add<Slider>("difficultySlider");
		options.difficultySlider.onValueChanged = options.DifficultyChanged;
		Button("btnSave", options.SaveSettings);
	}

	static void LevelSelect()
	{
		LevelSelectScreen screen = Add<LevelSelectScreen>("levelSelect");
		screen.globals = Globals();
		screen.missionsHandler = Missions(screen.globals);
		GameObject node = Engine.Prefab(Box(Make("missionNode", 0, 0, 0), 4, 2, 4));
		node.AddComponent<MissionSelector>();
		node.AddComponent<Halo>();
		screen.missionObj = node;
		screen.missionBridgeEffect = Engine.Prefab(Add<ParticleSystem>("missionBridge").gameObject);
		screen.levelCamera = Make("levelCamera", 0, 30, 8).AddComponent<Camera>();
		screen.cameraMover = screen.levelCamera.gameObject.AddComponent<CameraPulse>();
		// The camera sways by 0.2 on each axis around its root.
		screen.cameraMover.xMagnitude = screen.cameraMover.yMagnitude = screen.cameraMover.zMagnitude = 0.2f;
		screen.cameraMin = 8;
		screen.lastPosition = new Vector2(-1, 0);
		Box(Make("menuBlock", 0, 0, -2), 6, 1, 2).AddComponent<MainMenuButtonBlock>();
	}

	static GameObject Explosion(string name)
	{
		GameObject go = Engine.Prefab(Make(name, 0, 0, 0));
		go.AddComponent<ParticleSystem>();
		go.AddComponent<explosionScript>();
		return go;
	}

	// A moving box with a Rigidbody that the physics step carries along.
	static GameObject Mover(string name, float x, float y, float z)
	{
		GameObject go = Engine.Prefab(Box(Make(name, 0, 0, 0), x, y, z));
		go.AddComponent<Rigidbody>();
		return go;
	}

	static T Enemy<T>(string name, int type) where T : BadguyScript, new()
	{
		GameObject go = Mover(name, 4, 2, 4);
		Add<ParticleSystem>("goodParticles", go.transform);
		// Bad particles start off. After a hit, the tests expect them on and the good ones off.
		Add<ParticleSystem>("badParticles", go.transform).enableEmission = false;
		Engine.Prefab(go);
		T enemy = go.AddComponent<T>();
		enemy.Type = type;
		return enemy;
	}

	static void MainScene()
	{
		GlobalsScripts globals = Globals();
		globals.sendBadGuys = true;
		globals.badMinX = -20;
		globals.badMaxX = 20;
		globals.badMinY = 2;
		globals.badMaxY = 30;
		globals.badSpawnZ = 150;
		globals.baddieSpawnDelay = 4;
		// These are left empty here. After the first frame the tests see per-type delays from
		// Missions.xml, for example 6, 8, 0 for mission 2.
		globals.baddieTypesSpawnDelay = new float[0];
		globals.baddieTypesLastSpawn = new float[0];
		globals.musicA = Add<AudioSource>("musicA");
		globals.musicB = Add<AudioSource>("musicB");
		globals.musicC = Add<AudioSource>("musicC");
		// Only musicA is heard at the start. Flying and shooting fade B and C in from zero.
		globals.musicB.volume = globals.musicC.volume = 0;
		globals.musicA.Play();
		globals.crashExplosion = Explosion("crashExplosion");

		// The play volume holds the spawn area ahead of the ship; what leaves it is destroyed.
		Box(Make("playVolume", 0, 40, 0), 120, 100, 340).AddComponent<BoundaryKiller>();
		// The play volume above is centred at y 40, so it spans y -10 to 90 and z -170 to 170,
		// which holds the spawn line at z 150. This ground box has its top at y 0.
		Box(Make("terrain", 0, -0.5f, 0), 200, 1, 400).tag = "terrain";
		// A base wall 80 wide and 7 high (y 0 to 7) at z 40. The steering test expects scouts to
		// climb past y 7 to clear it.
		Box(Make("terrain", 0, 3.5f, 40), 80, 7, 2).tag = "terrain";

		GameObject explosion = Explosion("explosion");
		badLazarMove badShot = Mover("badLazar", 0.5f, 0.5f, 0.5f).AddComponent<badLazarMove>();
		badShot.speed = 40;
		badShot.explosion = explosion;
		BadguyScript fighter = Enemy<BadguyScript>("fighter", BadGuyTypes.FIGHTER);
		fighter.doesShoot = true;
		fighter.lazar = badShot.gameObject;
		MissionsHandler handler = Missions(globals);
		handler.badGuyList.scout = Enemy<BadguyScript>("scout", BadGuyTypes.SCOUT).gameObject;
		handler.badGuyList.fighter = fighter.gameObject;
		handler.badGuyList.bomber = Enemy<BomberScript>("bomber", BadGuyTypes.BOMBER).gameObject;

		// The ship starts at y 1, which is the boundary's yMin, so a ship left alone rests at y 1.
		GameObject ship = Box(Make("playermodel", 0, 1, 0), 2, 2, 2);
		globals.playerBody = ship.AddComponent<Rigidbody>();
		PlyrControl player = globals.playerControl = ship.AddComponent<PlyrControl>();
		player.globals = globals;
		player.gravity = 0.15f;
		player.accelSpeed = 0.25f;
		player.rotSpeed = 1.5f;
		player.accelerometerFactor = 1;
		player.simRotationOffset = 90;
		// A ship that reaches x ±40 is turned back. The bounce test starts it at x 39.9 moving at
		// 20.
		player.boundary = new Boundary { xMin = -40, xMax = 40, yMin = 1, yMax = 60, bounciness = 0.5f };
		foreach(string name in new[] { "Flame", "lthrustPart", "rthrustPart" })
			Add<ParticleSystem>(name, ship.transform);
		foreach(string name in new[] { "thrusterNoise", "lilthrustNoise", "laserNoise" })
			Add<AudioSource>(name, ship.transform);
		player.gunLoc = Make("gunLoc", 0, 0, 2, ship.transform).transform;
		player.shot = Mover("goodLazar", 0.5f, 0.5f, 0.5f);
		player.shot.AddComponent<GoodLazarMove>().speed = 100;
		player.fireRate = 0.25f;
		// These are defaults that the mission can override. Mission 2 starts with 250 fuel and 80
		// ammo.
		player.maxFuel = player.fuel = 300;
		player.maxAmmo = 200;
		player.ammo = 100;
		player.maxHealth = player.health = 100;
		player.fuelLabel = Add<Text>("fuelLabel");
		player.ammoLabel = Add<Text>("ammoLabel");
		player.scoreLabel = Add<Text>("scoreLabel");
		player.txtObjectiveState = Add<Text>("txtObjectiveState");
		player.timeDisplay = Add<Text>("timeDisplay");
		player.timeLabel = Add<Text>("timeLabel");
		player.healthBar = Add<Slider>("healthBar");
		// The pad lies under the ship's start point, so a ship that has not moved is on it. The
		// refill test relies on this.
		player.landingPad = Box(Make("landingPad", 0, 0.5f, 0), 6, 1, 6);
		player.landingParticles = player.landingPad.AddComponent<ParticleSystem>();
		player.explosion = explosion;
		player.groundEffectParticles = Add<ParticleSystem>("groundEffect");
		player.groundEffect = player.groundEffectParticles.gameObject;

		tutorialScript tutorial = Add<tutorialScript>("tutorial");
		tutorial.txtObjective = globals.txtObjective;
		tutorial.txtAnim = globals.txtAnim;
		tutorial.btnPower = Button("btnPower", player.StartThrusting);
		// A second Button on the same object carries the release handler. The click command finds
		// buttons by method name, so "click StopThrusting" reaches it.
		tutorial.btnPower.gameObject.AddComponent<Button>().onClick = player.StopThrusting;
		tutorial.btnShoot = Button("btnShoot", player.StartShooting);
		tutorial.btnShoot.gameObject.AddComponent<Button>().onClick = player.StopShooting;
		tutorial.ship = globals.playerBody;
		tutorial.globals = globals;
		tutorial.player = player;
		tutorial.badGuyScout = handler.badGuyList.scout;
	}
}
