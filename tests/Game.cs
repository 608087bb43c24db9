using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using Template;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>
	/// Starts the game as a fresh install and drives it as the example's command loop does, stepping frames
	/// by a fixed delta instead of real time.
	/// </summary>
	public static class Game
	{
		static Game()
		{
			Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "FootballFightTests" + Environment.ProcessId);
			Scenes.Register();
		}

		/// <summary>
		/// A new app run on an empty device: no saves, and the once-per-run setup of InappConfigurator not yet done.
		/// </summary>
		public static void Install()
		{
			Engine.Clear();
			PlayerPrefs.DeleteAll();
			foreach (string file in Directory.GetFiles(Application.persistentDataPath)) File.Delete(file);
			typeof(InappConfigurator).GetField("InitOnlyOnes", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		}

		public static void Load(string scene)
		{
			SceneManager.LoadScene(scene);
			Engine.Step(Host.FrameTime);
		}

		public static void Run(float seconds)
		{
			for (float passed = 0; passed < seconds; passed += Host.FrameTime) Engine.Step(Host.FrameTime);
		}

		public static void Click(string name)
		{
			Assert.True(Host.Click(name), "no active button " + name);
			Engine.Step(Host.FrameTime);
		}

		public static string Label(string name)
		{
			return Object.FindObjectsOfType<Text>().Single(t => t.name == name).text;
		}

		public static bool IsOpen(string panel)
		{
			return Object.FindObjectsOfType<DefaultPanel>().Any(p => p.name == panel);
		}

		public static List<string> Logged(Action action)
		{
			var lines = new List<string>();
			Application.LogCallback log = (message, stackTrace, type) => lines.Add(message);
			Application.logMessageReceived += log;
			action();
			Application.logMessageReceived -= log;
			return lines;
		}

		public static T Find<T>(string name) where T : Component
		{
			return Object.FindObjectsOfType<T>().Single(c => c.name == name);
		}
	}
}
