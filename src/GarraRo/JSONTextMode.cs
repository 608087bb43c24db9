/*
 * Two text layouts for JSON output: compact or indented.
 */
namespace GarraRo
{
	public enum JSONTextMode {
		Compact,
		Indent
	}
}
