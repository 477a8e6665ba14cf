/*
 * Holds the per-scene game state and the saved player progress. Awake loads PlayerData from an XML
 * file under persistentDataPath. Each Update then spawns enemies on timers, checks win and loss
 * conditions and fades the music layers. Enemies report kills through ScoreAKill, and a win or
 * loss shows a message for 5 seconds before returning to the main menu; a win also raises Level
 * and Progress and saves. Scene buttons call the GoTo methods, and MissionsHandler copies the
 * chosen mission's settings into this object.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Saved progress: Level is the mission to play, and Progress is the highest mission unlocked.
/// </summary>
[Serializable]
public class PlayerData
{
	public int Money;
	public int Score;
	public int Progress;
	public int Level;
	public int Difficulty;
	
	public PlayerData()
	{
	
		Money = 0;
		Score = 0;
		Progress = 0;
		Level = 0;
		Difficulty = 0;
	}
}

[Serializable]
public class GlobalsScripts : MonoBehaviour 
{	
	public Text txtObjective;
	public Animator txtAnim;
	public PlayerData playerData;
	public int score = 0;
	public int objectiveKills = 0;
	public int currentKills = 0;
	
	public float badMinX;
	public float badMaxX;
	public float badMinY;
	public float badMaxY;
	public float badSpawnZ;
	
	public bool sendBadGuys = false;
	public GameObject badGuy;
	public BadGuys badGuyList;
	public float baddieSpawnDelay;
	
	/// <summary>
	/// Time after which the single-prefab fallback spawns again; SpawnBadGuy sets it.
	/// </summary>
	float nextBaddieSpawn;
	/// <summary>
	/// Indexed by the BadGuyTypes constants; a delay of zero or less switches that type off.
	/// </summary>
	public float[] baddieTypesLastSpawn;
	public float[] baddieTypesSpawnDelay;
	
	float victoryTime = 0;
	private bool victoryMessage = false;
	private bool missionLost = false;
	
	public bool playerDead = false;
	public int maxLevel;
	
	public MissionTypes missionType;
	
	public float time = 0;
	public bool timed = false;
		
	public float lastShot;
	public float lastMove;
	
	/// <summary>
	/// Set once a music layer has been aligned to musicA's playback time.
	/// </summary>
	bool syncB = false;
	bool syncC = false;
	
	public AudioSource musicA;
	public AudioSource musicB;
	public AudioSource musicC;
	
	public Rigidbody playerBody;
	public PlyrControl playerControl;
	
	public GameObject crashExplosion;

	// Use this for initialization
	void Awake () 
	{
		LoadGame();
	}
	
	public void GoToScene()
	{
		Application.LoadLevel(GameConstants.GAMESCENE);
	}
	
	public void GoToLevelSelection()
	{
		// A player with no progress skips the selection screen and goes straight to the game.
		if(playerData.Progress > 0)
		{
			Application.LoadLevel(GameConstants.LEVELSELECT);
		}
		else
		{
			Application.LoadLevel(GameConstants.GAMESCENE);
		}
	}
	
	public void GoToMainMenu()
	{
		Application.LoadLevel(GameConstants.MAINMENU);
	}
	
	public void GoToOptionsMenu()
	{
		Application.LoadLevel(GameConstants.OPTIONSMENU);
	}
	
	void Update()
	{
		RunBadGuys();
		CheckGameState();
	}
	
	private void RunBadGuys()
	{
		// Uses per-type timers when a mission has supplied delays, and otherwise falls back to the
		// one badGuy prefab at baddieSpawnDelay intervals.
		if(baddieTypesSpawnDelay != null && baddieTypesSpawnDelay.Length > 0 && sendBadGuys)
		{
			// With a scout delay of 3 and the last spawn at 10 s, the next scout spawns on the
			// first frame after 13 s.
			if(Time.time - baddieTypesLastSpawn[BadGuyTypes.SCOUT] > baddieTypesSpawnDelay[BadGuyTypes.SCOUT] && baddieTypesSpawnDelay[BadGuyTypes.SCOUT] > 0)
			{
				baddieTypesLastSpawn[BadGuyTypes.SCOUT] = Time.time;
				SpawnBadGuy(badGuyList.scout);
			}
			
			if(Time.time - baddieTypesLastSpawn[BadGuyTypes.FIGHTER] > baddieTypesSpawnDelay[BadGuyTypes.FIGHTER] && baddieTypesSpawnDelay[BadGuyTypes.FIGHTER] > 0)
			{
				baddieTypesLastSpawn[BadGuyTypes.FIGHTER] = Time.time;
				SpawnBadGuy(badGuyList.fighter);
			}
			
			if(Time.time - baddieTypesLastSpawn[BadGuyTypes.BOMBER] > baddieTypesSpawnDelay[BadGuyTypes.BOMBER] && baddieTypesSpawnDelay[BadGuyTypes.BOMBER] > 0)
			{
				baddieTypesLastSpawn[BadGuyTypes.BOMBER] = Time.time;
				SpawnBadGuy(badGuyList.bomber);
			}
		
		}
		else if(badGuy != null && sendBadGuys)
		{
			if(Time.time > nextBaddieSpawn)
			{
				this.SpawnBadGuy(badGuy);
			}
		}
	}
	
	private void SpawnBadGuy(GameObject _badGuy)
	{
		float spawnX = UnityEngine.Random.Range(badMinX,badMaxX);
		float spawnY = UnityEngine.Random.Range(badMinY,badMaxY);
		// Every spawn sets this, so per-type spawns also push back the fallback timer.
		nextBaddieSpawn = Time.time + baddieSpawnDelay;
		
		GameObject badGuy = Instantiate(_badGuy,new Vector3(spawnX,spawnY,badSpawnZ), new Quaternion()) as GameObject;
		
		// GoodLazarMove recognises its targets by this name.
		badGuy.name = "badguy";
		BadguyScript bgs = badGuy.GetComponent( typeof(BadguyScript) ) as BadguyScript;
		// The enemy gets this component before its Start runs, which reads difficulty and the
		// player from it.
		bgs._globals = this.gameObject.GetComponent( typeof(GlobalsScripts) ) as GlobalsScripts;
	}
	
	private void CheckGameState()
	{
		// An objectiveKills of zero means the mission has no kill goal. A mission once lost is not
		// completed in its last 5 seconds.
		if(objectiveKills != 0 && currentKills >= objectiveKills && !missionLost)
		{
			CompleteMission();
		}

		// LoseMission must be called on each frame for its 5-second timer to finish, so these
		// checks repeat while their conditions hold.
		if(playerDead)
		{
			LoseMission("You've been shot down!!");
		}
		
		// Only an exact zero counts as running out of time.
		if(timed && time == 0)
		{
			LoseMission("Mission Failed: \r\n Objective not Completed in Time!");
		}
		
		RunMusic();
		
	}
	
	/// <summary>
	/// KillShips counts every kill and KillBombers counts only type 2. Score grows by 100 × (type + 1)
	/// on every kill, so a scout adds 100 and a type-2 kill adds 300.
	/// </summary>
	public void ScoreAKill(int badGuyType)
	{
		switch(missionType)
		{
			case MissionTypes.KillShips:
			currentKills++;
			break;
			
			case MissionTypes.KillBombers:
			if(badGuyType.Equals(BadGuyTypes.BOMBER))
			{
				currentKills++;
			}
			break;
		}
	
		score += 100 * (badGuyType + 1);
	}
	
	private void CompleteMission()
	{
		
		// victoryMessage is shared with LoseMission, so whichever outcome comes first shows its
		// message and starts the 5-second timer.
		if(!victoryMessage)
		{
			victoryMessage = true;
			victoryTime = Time.time;
			
			ShowTextBlock("Objective Completed: \r\n Returning to Base.");
		}
			
		if(Time.time - victoryTime > 5) // 5 seconds?
		{
			WinSaveAndExit();
		}  
	}
	public void LoseMission(string message)
	{
		if(!victoryMessage)
		{
			victoryMessage = true;
			missionLost = true;
			victoryTime = Time.time;
			
			ShowTextBlock(message);
		}
			
		if(Time.time - victoryTime > 5) // 5 seconds?
		{
			LoseAndExit();
		}
	}
	
	private void WinSaveAndExit()
	{
		// Money is set to the mission score, not added to the old amount.
		playerData.Money = score;
		playerData.Score = score;
		// Level moves to the next mission, up to maxLevel, and Progress is raised to at least that
		// level.
		if(playerData.Level < maxLevel)
			playerData.Level ++;
		
		if(playerData.Progress < playerData.Level)
			playerData.Progress = playerData.Level;
		
		this.SaveGame();
		
		// Save the score to the save file and goto menu.
		Application.LoadLevel(GameConstants.MAINMENU);
	}
	
	private void LoseAndExit()
	{
		// Goto menu
		Application.LoadLevel(GameConstants.MAINMENU);
	}
	
	public void ShowTextBlock(string txt)
	{
		Color txtColor = txtObjective.color;
		// Restores the text's alpha, then restarts the fadeout animation from its beginning on
		// layer 0.
		txtColor.a = 255;
		txtObjective.color = txtColor;
		txtObjective.text = txt;
		txtAnim.Play("fadeout", 0,0); 
	}
	
	public void RunMusic()
	{
		// Volume changes by 0.05 per second, so a full fade in or out takes 20 seconds.
		float fadeRate = 0.05f * Time.deltaTime;
		if(musicA != null)
		{
			// Movement within the last 8 seconds brings in musicB; a lastMove of 0 means no
			// movement yet.
			if(Time.time - lastMove < 8 && lastMove != 0)
			{
				if(!syncB)
				{
					// B is aligned to A's playback time once, so the two layers stay in step.
					musicB.time = musicA.time;
					syncB = true;
				}
				
				if(musicB.volume < 1)
				{
					musicB.volume += fadeRate;
				}

			}
			else if(musicB.volume > 0)
			{
				musicB.volume -= fadeRate;
			}
			
			// Shooting within the last 8 seconds brings in musicC, which is aligned and faded the
			// same way as musicB.
			if(Time.time - lastShot < 8 && lastShot != 0)
			{
				if(!syncC)
				{
					musicC.time = musicA.time;
					syncC = true;
				}
				if(musicC.volume < 1)
				{
					musicC.volume += fadeRate;
				}
			}
			else if(musicC.volume > 0)
			{
				musicC.volume -= fadeRate;
			}
		}
	}

	public void SaveGame()
	{
		// LoadGame and ClearSaveFile use the same file name.
		string destination = Application.persistentDataPath + "/plyrdata.sav";
		XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
		FileStream file = File.Create(destination);

		serializer.Serialize(file, playerData);
		file.Close();
	}

	public void LoadGame()
	{
		string destination = Application.persistentDataPath + "/plyrdata.sav";
		if(File.Exists(destination))
		{
			XmlSerializer serializer = new XmlSerializer(typeof(PlayerData));
			FileStream file = File.Open(destination, FileMode.Open);
			try
			{
				// If the XML cannot be read, the current playerData is kept.
				playerData = (PlayerData)serializer.Deserialize(file);
			}
			catch(InvalidOperationException)
			{
				// Unreadable save data; keep the current player data.
			}
			score = playerData.Score;
			file.Close();
			
			// Ensures the mission being played counts as unlocked.
			if(playerData.Level > playerData.Progress)
			{
				playerData.Progress = playerData.Level;
			}
		}
	}
	
	public void ClearSaveFile()
	{
		string destination = Application.persistentDataPath + "/plyrdata.sav";
		File.Delete(destination);
		// Resets the player data to zeros in memory only; nothing is written until SaveGame runs.
		playerData = new PlayerData();
		ShowTextBlock("Save Data Cleared.");
	}
	
	
}
