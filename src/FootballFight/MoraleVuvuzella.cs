/*
 * Empty subclass of Vuvuzella that adds nothing to the inherited constants.
 */
namespace FootballFight
{
    public class MoraleVuvuzella : Vuvuzella
    {


	}
}
