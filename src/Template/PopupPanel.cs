namespace Template
{
	/// <summary>
	/// A popup of a scene.
	/// </summary>
	public class PopupPanel : DefaultPanel
	{
	}
}
