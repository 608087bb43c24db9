namespace Template
{
	/// <summary>
	/// A level that has been passed.
	/// </summary>
	public class Completed : LevelState
	{
		public Completed() : base(true)
		{
		}
	}
}
