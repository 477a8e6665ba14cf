/*
 * Scene names passed to Application.LoadLevel by the menus and the mission flow.
 */
using UnityEngine;

public class GameConstants 
{
	
	public const string MAINMENU = "Menu";
	public const string LEVELSELECT = "LevelSelect";
	public const string OPTIONSMENU = "OptionsMenu";
	public const string GAMESCENE = "MainScene";
}
