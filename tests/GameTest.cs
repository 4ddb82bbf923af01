using System;
using System.Collections.Generic;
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

	/// <summary>A save with these status values, then the game starts and its start-up popups have come up.</summary>
	protected static string StartWith(params (UserStatus.StatusType type, long value)[] values)
	{
		UserStatus status = new UserStatus(0);
		foreach ((UserStatus.StatusType type, long value) in values)
			status.Status[(int)type] = value;
		status.Save();
		Player.LoadScene("GameInitLoading");
		Player.Wait(8f);
		return Player.Show();
	}

	/// <summary>The game starts, Play opens the level after the cleared ones, the boosters (start view
	/// indexes) are picked, the level starts and its targets have shown; gives the board.</summary>
	protected static PuzzleSceneInstance Play(int level, params int[] boosters)
	{
		StartWith();
		UserStatusManager.Instance.SetClearedLevel(level - 1);
		Player.Click("GameInitLoading.OnStartLevel");
		Player.Wait(1f);
		foreach (int booster in boosters)
			Player.Click("UIStartLevelView.SelectBooster", booster.ToString());
		Player.Click("UIStartLevelView.EnterLevel");
		Player.Wait(2f);
		return GameObject.Find("Node_0_0")?.GetComponent<PuzzleNode>().Node.StayingBlock.PuzzleCoreScene;
	}

	/// <summary>What the game logged while the action ran.</summary>
	protected static string Logged(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	/// <summary>Moves left in the level being played.</summary>
	protected static int Moves()
	{
		return GameMain.Instance.Level.GetLimitCounter(GameMain.LimitType.Move);
	}

	/// <summary>The game quits and starts again on the same save folder.</summary>
	protected void Restart()
	{
		Engine.Reset();
		ClearSingletons();
	}

	/// <summary>Sets every static field of the game that holds an engine object, a plain singleton (a field of its own class) or loaded game data to null, Singleton&lt;T&gt; hosts included.</summary>
	static void ClearSingletons()
	{
		UserStatusManager.bFirstTimeInLoading = true;
		I2.Loc.LocalizationManager.CurrentLanguage = null;
		Assembly game = typeof(PelviRio.GameInstance).Assembly;
		foreach (Type type in game.GetTypes().Where(t => !t.IsGenericTypeDefinition))
		{
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsInitOnly && !f.IsLiteral && (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType) || f.FieldType == type
					|| typeof(GameDataManager).IsAssignableFrom(f.FieldType) || type == typeof(GDEDataManagerEx)))
					f.SetValue(null, null);
			if (typeof(MonoBehaviour).IsAssignableFrom(type))
				typeof(PelviRio.Singleton<>).MakeGenericType(type)
					.GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
		}
	}

	/// <summary>No test passes while the game throws; a test that expects an error takes it out first.</summary>
	public void Dispose()
	{
		List<Exception> errors = Engine.Errors.ToList();
		Engine.Reset();
		try { Directory.Delete(SaveFolder, true); } catch (IOException) { }
		Assert.Empty(errors);
	}
}
