using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game's scene through the Unity stand-in's frame loop, against the stand-in server that
/// it starts once on a free port.
/// </summary>
static class Harness
{
	static Process server;
	static int port;

	public static string Root
	{
		get
		{
			string folder = AppContext.BaseDirectory;
			while (!File.Exists(Path.Combine(folder, "stubs", "server", "server.js")))
			{
				folder = Path.GetDirectoryName(folder);
			}
			return folder;
		}
	}

	/// <summary>
	/// host:port of the stand-in server, started on first use and stopped with the test run.
	/// </summary>
	public static string Server()
	{
		if (server == null)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Launch();
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => server.Kill();
			Environment.SetEnvironmentVariable("GAME_SERVER", "localhost:" + port);
		}
		return Environment.GetEnvironmentVariable("GAME_SERVER");
	}

	static void Launch()
	{
		ProcessStartInfo start = new ProcessStartInfo("node", "server.js") { WorkingDirectory = Path.Combine(Root, "stubs", "server"), RedirectStandardOutput = true };
		start.Environment["PORT"] = port.ToString();
		server = Process.Start(start);
		Assert.StartsWith("listening", server.StandardOutput.ReadLine());
	}

	/// <summary>
	/// Stops the stand-in server and starts it again on its port: every connection drops.
	/// </summary>
	public static void RestartServer()
	{
		server.Kill();
		server.WaitForExit();
		Launch();
	}

	/// <summary>
	/// A new scene with the user (and friends) that the sign-in settings name, in the lobby.
	/// </summary>
	public static Game Start(string user = null, string friends = null)
	{
		Server();
		Engine.Reset();
		GInput.isClearance = false;
		GInput.topClearance = false;
		for (int i = 0; i < 3; i++)
		{
			GInput.Clear();
		}
		Environment.SetEnvironmentVariable("GAME_USER", user);
		Environment.SetEnvironmentVariable("GAME_FRIENDS", friends);
		PlayerPrefs.SetInt("botdelay", 600);
		Game game = Scene.Build();
		Assert.True(Until(() => game.lNet.isConnect && game.mCash > 0), "joined the lobby and read the chips");
		return game;
	}

	public static void Frames(float seconds)
	{
		for (int frame = (int)System.Math.Round(seconds / 0.05f); frame > 0; frame--)
		{
			Engine.Frame(0.05f);
		}
	}

	/// <summary>
	/// Runs frames until the condition holds, or answers false after the seconds (real time).
	/// </summary>
	public static bool Until(Func<bool> condition, float seconds = 20f)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition())
		{
			if (clock.Elapsed.TotalSeconds > seconds)
			{
				return false;
			}
			Engine.Frame(0.05f);
			Thread.Sleep(5);
		}
		return true;
	}

	public static void Click(string path)
	{
		Assert.True(Engine.Click(path), "no active object " + path);
		Frames(0.15f);
	}

	public static string Text(string path)
	{
		GameObject found = GameObject.Find(path);
		return found == null ? null : found.GetComponent<TextMesh>() != null ? found.GetComponent<TextMesh>().text : found.GetComponent<UnityEngine.UI.Text>().text;
	}

	/// <summary>
	/// Whether an active object shows the text.
	/// </summary>
	public static bool Shows(string text)
	{
		return System.Linq.Enumerable.Any(Engine.Objects, o => o.activeInHierarchy && o.TryGetComponent(typeof(TextMesh), out Component mesh) && ((TextMesh)mesh).text == text);
	}

	public static string Message(Game game)
	{
		return game.mInterfaces[9].activeSelf ? game.mInterfaces[9].transform.Find("Canvas/MessageText").GetComponent<UnityEngine.UI.Text>().text : null;
	}
}

/// <summary>
/// The start in a process of its own: a second player, driven by its command lines.
/// </summary>
sealed class Peer : IDisposable
{
	readonly Process process;
	readonly StringBuilder output = new StringBuilder();

	public Peer(string user, string friends = null)
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "Start.dll") { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardInput = true, RedirectStandardOutput = true };
		start.Environment["GAME_SERVER"] = Harness.Server();
		start.Environment["GAME_USER"] = user;
		start.Environment["GAME_FRIENDS"] = friends ?? string.Empty;
		process = Process.Start(start);
		process.OutputDataReceived += (sender, e) => { lock (output) { output.AppendLine(e.Data); } };
		process.BeginOutputReadLine();
	}

	public void Send(string command)
	{
		process.StandardInput.WriteLine(command);
	}

	/// <summary>
	/// Asks for its screen until it shows the text, while this scene runs on.
	/// </summary>
	public bool Shows(string text, float seconds = 20f)
	{
		Stopwatch asked = Stopwatch.StartNew();
		return Harness.Until(() =>
		{
			lock (output)
			{
				if (output.ToString().Contains(text))
				{
					return true;
				}
				if (asked.Elapsed.TotalSeconds > 0.5)
				{
					output.Clear();
					Send("show");
					asked.Restart();
				}
				return false;
			}
		}, seconds);
	}

	public void Dispose()
	{
		Send("quit");
		if (!process.WaitForExit(5000))
		{
			process.Kill();
		}
	}
}
