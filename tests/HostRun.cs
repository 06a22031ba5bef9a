using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The example host started as a player starts it (the README's start, built), driven by typed
/// commands. Each Do sends commands, then "look", and returns all that was printed up to the end
/// of that look.
/// </summary>
public sealed class HostRun : IDisposable
{
	readonly Process host;
	readonly StringBuilder errors = new StringBuilder();
	public string Prefs { get; }

	public HostRun(string prefs = null, params string[] args)
	{
		Prefs = prefs ?? NewPrefs();
		var info = new ProcessStartInfo("dotnet") {
			RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
			WorkingDirectory = Path.GetTempPath()
		};
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		info.ArgumentList.Add("--prefs");
		info.ArgumentList.Add(Prefs);
		foreach (string arg in args) {
			info.ArgumentList.Add(arg);
		}
		host = Process.Start(info);
		host.ErrorDataReceived += (s, e) => { if (e.Data != null) { lock (errors) { errors.AppendLine(e.Data); } } };
		host.BeginErrorReadLine();
	}

	/// <summary>Runs the commands (separated by ';'), then a look; returns the printed lines.</summary>
	public string Do(string commands)
	{
		host.StandardInput.Write(commands.Replace(";", "\n") + "\nlook\n");
		host.StandardInput.Flush();
		var output = new StringBuilder();
		string line;
		while ((line = host.StandardOutput.ReadLine()) != null) {
			output.AppendLine(line);
			if (line == "== end") {
				break;
			}
		}
		lock (errors) {
			Assert.True(errors.Length == 0, errors.ToString());
		}
		return output.ToString();
	}

	/// <summary>Ends the input; returns what was printed until the host stopped.</summary>
	public string End(string commands = "")
	{
		host.StandardInput.Write(commands.Replace(";", "\n") + "\n");
		host.StandardInput.Close();
		string rest = host.StandardOutput.ReadToEnd();
		Assert.True(host.WaitForExit(60000), "the host did not end");
		return rest;
	}

	/// <summary>The lines of the last look in an output.</summary>
	public static string Look(string output)
	{
		int start = output.LastIndexOf("== look", StringComparison.Ordinal);
		return output.Substring(start);
	}

	/// <summary>A new prefs file path, holding the given lines (none: a first install).</summary>
	public static string NewPrefs(params string[] lines)
	{
		string path = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");
		if (lines.Length > 0) {
			File.WriteAllLines(path, lines);
		}
		return path;
	}

	public void Dispose()
	{
		if (!host.HasExited) {
			host.Kill();
		}
		host.Dispose();
	}
}
