namespace FootballFight
{
    /// <summary>
    /// A player's state; the battle tells states apart by their runtime type.
    /// </summary>
    public interface IPlayerState
    {
    }
}
