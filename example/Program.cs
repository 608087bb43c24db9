using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Example
{
	/// <summary>
	/// Plays Unity's part: builds the scenes, loads Menu and takes one typed command a line.
	/// </summary>
	public static class Program
	{
		public static void Main()
		{
			Scenes.Register();
			SceneManager.LoadScene("Menu");
			Engine.Step(Host.FrameTime);
			Console.WriteLine("Commands: click NAME, wait SECONDS, focus, show, quit");
			string line;
			while ((line = Console.ReadLine()) != null && Host.Execute(line))
			{
			}
		}
	}
}
