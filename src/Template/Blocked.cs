namespace Template
{
	/// <summary>
	/// A level not yet open: its button does not react.
	/// </summary>
	public class Blocked : LevelState
	{
		public Blocked() : base(false)
		{
		}
	}
}
