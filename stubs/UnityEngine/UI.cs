// Stand-in for the Unity engine's UI: each change of a Text or Slider is shown through Engine.log.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		string shown;
		public Color color = new Color(0, 0, 0, 1);

		public string text
		{
			get { return shown; }
			set
			{
				if(value != shown)
					Engine.Show(name, value);
				shown = value;
			}
		}
	}

	// Setting a new value calls onValueChanged, as the inspector wires it.
	public class Slider : Behaviour
	{
		float current;
		string shown;
		public System.Action onValueChanged;

		public float value
		{
			get { return current; }
			set
			{
				if(value == current)
					return;
				current = value;
				if(value.ToString("0.##") != shown)
					Engine.Show(name, shown = value.ToString("0.##"));
				if(onValueChanged != null)
					onValueChanged();
			}
		}
	}

	// Pressing calls onClick, as the inspector wires it.
	public class Button : Behaviour
	{
		public System.Action onClick;
	}
}
