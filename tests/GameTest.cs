using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh run of the example for each test: its own save folder, the scenes the example builds,
/// and the printed lines collected.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly List<string> Lines = new List<string>();
	protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "hopping-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Environment.SetEnvironmentVariable(Application.DataPathVariable, DataPath);
		Engine.Reset();
		Engine.Output = Lines.Add;
		Scenes.Register();
	}

	public void Dispose()
	{
		Engine.Reset();
		Engine.Output = Console.WriteLine;
		if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
	}

	/// <summary>Runs the example's commands, one a line.</summary>
	protected void Run(params string[] commands)
	{
		foreach (string command in commands) Program.Run(command);
	}

	/// <summary>Starts the example anew on the same saves, as a second run would.</summary>
	protected void Restart()
	{
		Engine.Reset();
		Lines.Clear();
		Program.Boot();
	}

	protected static T Find<T>(string name) where T : Component
	{
		return Engine.Objects.First(o => o.name == name).GetComponent<T>();
	}

	/// <summary>The lines printed since the given count, for what one step printed.</summary>
	protected List<string> Since(int count) { return Lines.Skip(count).ToList(); }
}
