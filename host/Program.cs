using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

// Does the engine player's part: starts in the menu, takes the player's input a command a line and
// prints what the screen would show.
public static class Game
{
	public static void Start(string dataPath)
	{
		Scenes.Register();
		// A null path leaves persistentDataPath as it is. The tests pass a folder of their own so
		// that their saves stay apart.
		if(dataPath != null)
			Application.persistentDataPath = dataPath;
		// Input is static and survives a scene load. A restart therefore clears the axes, tilt,
		// touches and mouse that earlier commands left set.
		Input.axes.Clear();
		Input.acceleration = Vector3.zero;
		Input.touches = new Touch[0];
		Input.mouseButton = false;
		Engine.LoadLevel(GameConstants.MAINMENU);
	}

	static float F(string s)
	{
		// The invariant culture makes "0.5" parse the same under any locale.
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	public static void Do(string line)
	{
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if(w.Length == 0)
			return;
		switch(w[0])
		{
		case "wait":
			Engine.Run(F(w[1]));
			break;
		case "axis":
			Input.axes[w[1]] = F(w[2]);
			break;
		case "tilt":
			Input.acceleration = new Vector3(F(w[1]), 0, 0);
			break;
		case "touch":
			// A tap: the finger is down for one frame.
			Input.touches = new[] { new Touch { position = new Vector2(F(w[1]), F(w[2])), phase = TouchPhase.Began } };
			Engine.Step();
			Input.touches = new Touch[0];
			break;
		case "mouse":
			Input.mouseButton = true;
			Input.mousePosition = new Vector3(F(w[1]), F(w[2]), 0);
			break;
		case "mouseup":
			Input.mouseButton = false;
			break;
		case "click":
			// A button is picked by the name of the method it calls, as in "click StartThrusting".
			Button button = Array.Find(UnityEngine.Object.FindObjectsOfType(typeof(Button)), b => ((Button)b).onClick.Method.Name == w[1]) as Button;
			if(button == null)
			{
				Engine.log.WriteLine("no button for " + w[1]);
				return;
			}
			button.onClick();
			Engine.Step();
			break;
		case "slider":
			// This takes the first slider that has a change handler.
			Slider slider = Array.Find(UnityEngine.Object.FindObjectsOfType(typeof(Slider)), s => ((Slider)s).onValueChanged != null) as Slider;
			slider.value = F(w[1]);
			Engine.Step();
			break;
		case "look":
			foreach(GameObject go in Engine.objects)
			{
				Halo halo = go.GetComponent(typeof(Halo)) as Halo;
				Engine.log.WriteLine("{0} {1}{2}", go.name, go.transform.position, halo != null && !halo.enabled ? " (dimmed)" : "");
			}
			break;
		default:
			Engine.log.WriteLine("unknown command: " + line);
			break;
		}
	}

	static void Main()
	{
		Engine.log = Console.Out;
		Start(null);
		string line;
		while((line = Console.ReadLine()) != null)
			Do(line);
	}
}
