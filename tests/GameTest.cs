using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a fresh engine, fresh game singletons and an empty save folder.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

	protected GameTest()
	{
		Directory.CreateDirectory(SaveFolder);
		Environment.SetEnvironmentVariable("GAME_DATA", SaveFolder);
		Engine.Reset();
		ClearSingletons();
	}

	/// <summary>Sets every static field of the game that holds an engine object to null, Singleton&lt;T&gt; hosts included; unloads the game data and its managers.</summary>
	static void ClearSingletons()
	{
		Assembly game = typeof(PelviRio.GameInstance).Assembly;
		foreach (Type type in game.GetTypes().Where(t => !t.IsGenericTypeDefinition))
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsInitOnly && !f.IsLiteral && (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)
					|| typeof(GameDataManager).IsAssignableFrom(f.FieldType) || type == typeof(GDEDataManagerEx)))
					f.SetValue(null, null);
			if (typeof(MonoBehaviour).IsAssignableFrom(type))
				typeof(PelviRio.Singleton<>).MakeGenericType(type)
					.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}
	}

	public void Dispose()
	{
		Engine.Reset();
		try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
	}
}
