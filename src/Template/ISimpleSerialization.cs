/*
 * Contract for objects that convert themselves to and from a string.
 */
namespace Template
{
	public interface ISimpleSerialization
	{
		string Serialize();
		void Deserialize(string value);
	}
}
