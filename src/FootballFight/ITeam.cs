namespace FootballFight
{
    /// <summary>
    /// A side of the battle; sides are told apart by their runtime type.
    /// </summary>
    public interface ITeam
    {
    }
}
