namespace Template
{
	/// <summary>
	/// A level passed with the best result.
	/// </summary>
	public class Golded : LevelState
	{
		public Golded() : base(true)
		{
		}
	}
}
