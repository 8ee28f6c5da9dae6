// Runs the player as a user does: a child process with a command script and its own data folder.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public sealed class Play : IDisposable
{
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "td-test-" + Guid.NewGuid().ToString("N"));

	public Play(string prefs = null)
	{
		Directory.CreateDirectory(DataPath);
		if (prefs != null) File.WriteAllText(Path.Combine(DataPath, "PlayerPrefs.txt"), prefs.Replace(";", "\n"));
	}

	/// <summary>Plays the commands (one a line) and returns everything the player printed.</summary>
	public string Run(string commands)
	{
		string script = Path.Combine(DataPath, "commands.txt");
		File.WriteAllText(script, commands.Replace(";", "\n"));
		string player = Path.Combine(AppContext.BaseDirectory, "Player.dll");
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false };
		info.ArgumentList.Add(player);
		info.ArgumentList.Add(script);
		info.Environment["GAME_DATA_PATH"] = DataPath;
		using (Process p = Process.Start(info))
		{
			string output = p.StandardOutput.ReadToEnd() + p.StandardError.ReadToEnd();
			Assert.True(p.WaitForExit(120000), "player did not finish");
			return output;
		}
	}

	/// <summary>Plays in this process on a fresh engine, in this data folder: commands (';' between
	/// them) and actions run between them, where a step must see or do what the output cannot.
	/// Tests that use it share the collection "Engine in process", so that they never overlap.</summary>
	public string InProcess(params object[] steps) { return InProcess(new Steps(steps)); }

	public string InProcess(TextReader commands)
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataPath);
		AppContext.SetSwitch("System.Runtime.Serialization.EnableUnsafeBinaryFormatterSerialization", true);
		Engine.Reset();
		Program.RegisterScenes();
		StringWriter output = new StringWriter();
		try { Player.Run(commands, output); }
		finally { Engine.Reset(); }
		return output.ToString();
	}

	sealed class Steps : TextReader
	{
		readonly Queue<object> steps;
		public Steps(object[] steps) { this.steps = new Queue<object>(steps.SelectMany(s => s is string ? ((string)s).Split(';') : new[] { s })); }
		public override string ReadLine()
		{
			while (steps.Count > 0 && steps.Peek() is Action) ((Action)steps.Dequeue())();
			return steps.Count > 0 ? (string)steps.Dequeue() : null;
		}
	}

	/// <summary>The part of the output that follows the last echo of the command.</summary>
	public static string After(string output, string command)
	{
		int at = output.LastIndexOf("> " + command + "\n", StringComparison.Ordinal);
		Assert.True(at >= 0, "no '" + command + "' in output");
		return output.Substring(at);
	}

	public string Pref(string key)
	{
		foreach (string line in File.ReadAllLines(Path.Combine(DataPath, "PlayerPrefs.txt")))
			if (line.StartsWith(key + "=")) return line.Substring(key.Length + 1);
		return null;
	}

	public void Dispose() { try { Directory.Delete(DataPath, true); } catch (IOException) { } }
}
