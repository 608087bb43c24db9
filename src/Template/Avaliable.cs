namespace Template
{
	/// <summary>
	/// A level that can be played.
	/// </summary>
	public class Avaliable : LevelState
	{
		public Avaliable() : base(true)
		{
		}
	}
}
