/*
 * Turns each typed line into an action on the running scene and reports false only for quit, so
 * the caller's loop stops. Click presses a named button, wait hands seconds to Engine.Run, focus
 * turns focus off and on, and show prints a text snapshot of the scene built by Show. Click, focus
 * and show are followed by one Engine.Step of FrameTime; wait, blank and unknown lines are not.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Template;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
	/// <summary>
	/// The typed commands: what a player's taps, the passing of time and the window's focus are in Unity.
	/// </summary>
	public static class Host
	{
		/// <summary>
		/// One frame at 60 frames a second, about 0.0167 seconds.
		/// </summary>
		public const float FrameTime = 1f / 60;

		/// <summary>
		/// Runs one command; false once the command is quit.
		/// </summary>
		public static bool Execute(string line)
		{
			// Splits into at most two pieces, so "click Play Button" gives the command "click" and
			// the argument "Play Button".
			string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			string command = words.Length > 0 ? words[0] : "";
			string argument = words.Length > 1 ? words[1].Trim() : "";
			switch (command)
			{
				case "quit":
					return false;
				case "click":
					Click(argument);
					break;
				case "wait":
					// The invariant culture makes "0.5" parse the same under any system locale;
					// text that is not a number throws FormatException.
					Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture));
					return true;
				case "focus":
					// Losing focus before regaining it means both focus changes are seen, even
					// when the window already had focus.
					Engine.Focus(false);
					Engine.Focus(true);
					break;
				case "show":
					Console.Write(Show());
					break;
				// A blank line does nothing, not even a frame step.
				case "":
					return true;
				default:
					Console.WriteLine("Unknown command: " + command);
					return true;
			}
			Engine.Step(FrameTime);
			return true;
		}

		public static bool Click(string name)
		{
			// Inactive objects are not returned by FindObjectsOfType, so buttons inside closed
			// popups cannot be clicked; a non-interactable button with the same name is also
			// skipped.
			Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.name == name && b.interactable);
			if (button == null)
			{
				Console.WriteLine("There is no active button " + name);
				return false;
			}
			try
			{
				button.onClick.Invoke();
			}
			catch (Exception e)
			{
				// A listener's exception is logged, not rethrown, and the click still counts as
				// done.
				Debug.LogError(e.ToString());
			}
			return true;
		}

		public static string Show()
		{
			var text = new StringBuilder();
			text.AppendLine("Scene: " + SceneManager.GetActiveScene().name);
			text.AppendLine("Open panels: " + string.Join(", ", Object.FindObjectsOfType<DefaultPanel>().Select(p => p.name)));
			foreach (Text label in Object.FindObjectsOfType<Text>()) text.AppendLine(label.name + ": " + label.text);
			// Grouping by parent puts one fighter's part sprites on a single line, such as
			// "Fighter1: Hat=... Head=...".
			foreach (var group in Object.FindObjectsOfType<Image>().Where(i => i.sprite != null).GroupBy(i => i.transform.parent))
			{
				text.AppendLine(group.Key.name + ": " + string.Join(" ", group.Select(i => i.name + "=" + i.sprite.name)));
			}
			foreach (Button button in Object.FindObjectsOfType<Button>().Where(b => !b.interactable))
			{
				text.AppendLine(button.name + " (not interactable)");
			}
			return text.ToString();
		}
	}
}
