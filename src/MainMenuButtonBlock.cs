using UnityEngine;

public class MainMenuButtonBlock : MonoBehaviour, IClickable 
{

	public void Click()
	{
		// This must match GameConstants.MAINMENU.
		Application.LoadLevel("Menu");
	}
}
