/*
 * Clickable block that loads the main menu scene when tapped.
 */
using UnityEngine;

public class MainMenuButtonBlock : MonoBehaviour, IClickable 
{

	public void Click()
	{
		Application.LoadLevel(GameConstants.MAINMENU);
	}
}
