// The tests' player: builds the scenes with the host's builders and types the host's commands.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Host;
using StandIn;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	public static class Play
	{
		/// <summary>The port WWW_HOSTS points ws.belberia.com at; the server runs there only while a test starts it.</summary>
		public static readonly int Port;

		static Play()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			Port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
		}

		[ModuleInitializer]
		internal static void Init()
		{
			Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".json"));
			Environment.SetEnvironmentVariable("WWW_HOSTS", "ws.belberia.com=127.0.0.1:" + Port);
			Scenes.Register();
		}

		/// <summary>A fresh start: no objects, empty PlayerPrefs (or the given save), then the scene after one second.</summary>
		public static void Start(string scene = "Arena", string saveJson = null)
		{
			Engine.Reset();
			Engine.Seed(7);
			Engine.Clipboard = "";
			PlayerPrefs.DeleteAll();
			if (saveJson != null) ProfileManager.SaveGame(new Version(0, 0), Encryption.EncryptString(saveJson), false);
			Engine.LoadScene(scene);
			Engine.Run(1);
		}

		/// <summary>Runs the commands one a line and returns what they printed.</summary>
		public static string Do(params string[] commands)
		{
			StringWriter output = new StringWriter();
			foreach (string command in commands) Commands.Execute(command, output);
			return output.ToString();
		}

		/// <summary>The text a `show` prints for the object at the path ending.</summary>
		public static string Shown(string path)
		{
			string line = Do("show").Split('\n').FirstOrDefault(l => l.Contains(path + ": "));
			return line?.Substring(line.IndexOf(": ") + 2).TrimEnd('\r');
		}

		/// <summary>Taps the screen where `objects` lists the object; false when it lists none.</summary>
		public static bool Tap(string name)
		{
			string line = Do("objects").Split('\n').FirstOrDefault(l => l.Contains(name + " ("));
			if (line == null) return false;
			string[] xy = line.Substring(line.LastIndexOf('(') + 1).TrimEnd(')', '\r').Split(", ");
			Do("tap " + xy[0] + " " + xy[1]);
			return true;
		}

		/// <summary>Shoots at the blocks on screen until none is left or the shots run out.</summary>
		public static void ShootBlocks(int shots)
		{
			for (int i = 0; i < shots && Tap("Block(Clone)"); i++) { }
		}

		/// <summary>The program itself, started afresh on the PlayerPrefs file: types the commands, then quit, and returns what it printed.</summary>
		public static string Run(string playerPrefsFile, params string[] commands)
		{
			ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\"") { RedirectStandardInput = true, RedirectStandardOutput = true };
			info.Environment["PLAYERPREFS_FILE"] = playerPrefsFile;
			using Process p = Process.Start(info);
			p.StandardInput.Write(string.Join("\n", commands) + "\nquit\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}

		/// <summary>The game-server stand-in on the tests' port, in its own folder, until disposed.</summary>
		public static IDisposable Server()
		{
			string dir = Directory.CreateTempSubdirectory("game-server").FullName;
			DirectoryInfo bin = new DirectoryInfo(AppContext.BaseDirectory); // tests/Game.Tests/bin/<configuration>/net10.0
			string dll = Path.Combine(bin.Parent.Parent.Parent.Parent.Parent.FullName, "stubs/Server/bin", bin.Parent.Name, "net10.0/Server.dll");
			ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\"") { WorkingDirectory = dir, RedirectStandardOutput = true };
			info.Environment["PORT"] = Port.ToString();
			Process p = Process.Start(info);
			for (int i = 0; i < 100; i++)
			{
				try { using (new TcpClient("127.0.0.1", Port)) break; }
				catch (SocketException) { System.Threading.Thread.Sleep(100); }
			}
			return new Stop(p);
		}

		sealed class Stop : IDisposable
		{
			readonly Process p;
			public Stop(Process p)
			{
				this.p = p;
			}
			public void Dispose()
			{
				p.Kill();
				p.WaitForExit();
			}
		}
	}
}
