// The start: registers the scene builders, loads the splash and reads one command a line.
using System;
using StandIn;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			if (Environment.GetEnvironmentVariable("PLATFORM") == "Android") Engine.Platform = RuntimePlatform.Android;
			Scenes.Register();
			Engine.LoadScene("Splash");
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!Commands.Execute(line, Console.Out)) return;
			}
			PlayerPrefs.Save();
		}
	}
}
