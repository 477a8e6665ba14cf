using UnityEngine;
using UnityEngine.UI;

//Menu system for setting difficulty - saves data to global, and writes to file
public class optionsMenuScript : MonoBehaviour {
	public GlobalsScripts globals;
	public Slider difficultySlider;

	// Use this for initialization
	void Start () {
				difficultySlider.value = globals.playerData.Difficulty;
		}
	
	// Update is called once per frame
	void Update () {
			}

	public void SaveSettings(){
				// Settings are saved before the Menu scene loads.
				globals.SaveGame ();
				Application.LoadLevel (GameConstants.MAINMENU);
		}

	public void DifficultyChanged(){
		// Only a slider value of 1 means Hard; any other value is Easy. The stored value is
		// rounded.
		string message = difficultySlider.value == 1 ? "Hard: More difficult controls, Enemies shoot ALOT" : "Easy";
				globals.ShowTextBlock (string.Format ("Difficulty set to {0}", message));
				globals.playerData.Difficulty = Mathf.RoundToInt (difficultySlider.value);
		}
}
