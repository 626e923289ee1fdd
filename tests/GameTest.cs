// Shared set-up of the tests: each test plays a fresh game in a fresh data folder, started the way
// run/ starts it (GameHost), with the engine stand-in's frames; the player's part is played by calling
// the handlers and the button methods that the scenes would call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	private const BindingFlags StaticFields = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	// The game keeps its state in static fields (PlayerData, the instances, static events), as it would
	// for one run of the app; each test starts from their values before any game code ran.
	private static readonly List<KeyValuePair<FieldInfo, object>> Statics = SnapshotStatics();

	protected GameTest()
	{
		EngineHost.Reset();
		RestoreStatics();
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-test").FullName);
	}

	public void Dispose()
	{
		EngineHost.Reset();
	}

	/// <summary>
	/// Writes the save of a returning player (comics seen, tutorial passed) as if it was made
	/// secondsAgo seconds ago; edit changes the player's data before the save.
	/// </summary>
	protected static void SaveReturningPlayer(double secondsAgo = 0, Action edit = null)
	{
		PlayerData.Init();
		TimeController.Init();
		TimeController.Instance.HardSetSyncTime(TimeController.Instance.GetCurrentTime() - secondsAgo);
		foreach (TypeTutorialScenario s in Enum.GetValues(typeof(TypeTutorialScenario)))
			PlayerData.PlayerProgressData.SetTypeTutorialScenarioAsPass((int)s);
		PlayerData.PlayerStatisticData.IsComicsShown = true;
		edit?.Invoke();
		PlayerData.Save();
		PlayerPrefs.Save();
		EngineHost.Reset();
		RestoreStatics();
	}

	/// <summary>Starts the game as run/ does and plays until the Main scene runs.</summary>
	protected static void StartToMain()
	{
		GameHost.Start();
		for (int i = 0; i < 600 && Object.FindObjectOfType<MainGameController>() == null; i++)
			GameHost.RunFrames(0.1f);
		Assert.NotNull(Object.FindObjectOfType<MainGameController>());
		GameHost.RunFrames(1f);
	}

	/// <summary>A returning player's game, in the Main scene.</summary>
	protected static void StartReturningPlayer(double secondsAgo = 0, Action edit = null)
	{
		SaveReturningPlayer(secondsAgo, edit);
		StartToMain();
	}

	/// <summary>A first play: the comic's pages turned, up to the Main scene.</summary>
	protected static void StartNewPlayer()
	{
		GameHost.Start();
		for (int i = 0; i < 100 && Find<ComicsController>() == null; i++) GameHost.RunFrames(0.1f);
		var comics = Find<ComicsController>();
		for (int i = 0; i < comics.Parent.childCount; i++) comics.OnNext();
		GameHost.RunFrames(2f);
	}

	/// <summary>Starts the game again on the save left by the last run, as the player's next launch.</summary>
	protected static void Relaunch()
	{
		EngineHost.Reset();
		RestoreStatics();
		StartToMain();
	}

	/// <summary>The save's progress (creatures opened in region 0, then region 1) and its creatures by level.</summary>
	protected static void SaveCreatures(int opened = 1, IEnumerable<int> cats = null)
	{
		for (int i = 1; i < opened; i++) PlayerData.PlayerProgressData.AddNewCatInRegion(i / 6);
		foreach (int id in cats ?? Enumerable.Empty<int>())
			PlayerData.PlayerResourcesData.AddNewCat(new CatItem { Id = id, IdRegion = id / 6 });
	}

	protected static List<Cat> Cats(int level) =>
		GameController.Instance.CatController.GetAllActiveCats().Where(c => !c.IsMergingCat && c.GetId == level).ToList();

	protected static PointerEventData At(Component c) =>
		new PointerEventData { position = Camera.main.WorldToScreenPoint(c.transform.position) };

	/// <summary>The player drags a creature onto another.</summary>
	protected static void Drag(Cat cat, Cat onto)
	{
		var drag = cat.GetComponent<CatTapDragLogic>();
		drag.OnBeginDrag(At(cat));
		drag.OnDrag(At(onto));
		drag.OnEndDrag(At(onto));
	}

	protected static void Tap(Cat cat) => cat.GetComponent<CatTapDragLogic>().OnPointerClick(new PointerEventData());

	protected static T Find<T>() where T : Object
	{
		return Object.FindObjectOfType<T>();
	}

	protected static T Popup<T>() where T : BasePopup
	{
		return GuiController.Instance.GetActivePopup<T>();
	}

	protected static T Field<T>(object owner, string name)
	{
		for (var t = owner.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f != null) return (T)f.GetValue(owner);
		}
		throw new MissingFieldException(owner.GetType().Name, name);
	}

	private static List<KeyValuePair<FieldInfo, object>> SnapshotStatics()
	{
		var list = new List<KeyValuePair<FieldInfo, object>>();
		foreach (var type in typeof(PlayerData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
		{
			RuntimeHelpers.RunClassConstructor(type.TypeHandle);
			foreach (var f in type.GetFields(StaticFields).Where(f => !f.IsLiteral))
				list.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
		}
		return list;
	}

	private static void RestoreStatics()
	{
		foreach (var pair in Statics)
		{
			object value = pair.Value;
			if (!pair.Key.IsInitOnly) pair.Key.SetValue(null, value);
			if (value == null || value is Delegate || value is string || value is Array) continue;
			// Collections kept in static fields are emptied; a held game object loses its listeners.
			value.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(value, null);
			if (value.GetType().Assembly == typeof(PlayerData).Assembly)
				foreach (var f in value.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
					.Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
					f.SetValue(value, null);
		}
	}
}
