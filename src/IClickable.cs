// implement this interface for any OnMouse clickable button. Create one script and add it to each button. This will make things much easier. I hope.

public interface IClickable
{
	/// <summary>
	/// Callback raised on mouse up, not mouse down.
	/// </summary>
	void Click(); // used to be OnMouseDown.. changed to OnMouseUp. this is a callback for this
}
