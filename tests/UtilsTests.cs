/*
 * Runs the game's utility classes through their real code, with no game start except for the
 * TimeManager test. Storage tests point GAME_DATA_DIR at a fresh folder from
 * Tests.GameBoot.NewDataDir before touching LocalStorage or PlayerPrefs. Timer tests reset
 * EngineLoop and then move time forward with EngineLoop.RunFrame. The TimeManager test instead
 * boots to the main menu and waits with GameHost.Program.Wait. ReflectionSerializer is looked up
 * by its full name and called through reflection.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.storage;
using Assets.External_Assets.Utils.time;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.External_Assets.Utils.time.timeoutManager;
using UnityEngine;
using Xunit;

// Caller jobs of the first utilities: storage, serializers, Randomizer, StringHelper,
// timeout and callback timers, through the real classes.
public class UtilsTests
{
	/// <summary>
	/// Payload with a list, so a save and load round trip also checks a collection.
	/// </summary>
	public class SaveVo
	{
		public string Name;
		public List<int> Values;
	}

	/// <summary>
	/// Mixes public fields, a private [SerializeField] field behind Secret and a [NonSerialized]
	/// field. The round trip then shows which of them ReflectionSerializer carries.
	/// </summary>
	public class SerializedVo
	{
		public int Count;
		public string Name;
		public int[] Numbers;
		public List<string> Tags;
		[SerializeField] private float m_Secret;
		[NonSerialized] public int Skipped;

		public float Secret { get { return m_Secret; } set { m_Secret = value; } }
	}

	[Fact]
	public void LocalStorage_SavesLoadsAndClears()
	{
		// A fresh data folder per test keeps saves from other tests out. The GUID id keeps the key
		// unique inside that folder as well.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Tests.GameBoot.NewDataDir());
		string id = "save-" + Guid.NewGuid().ToString("N");

		LocalStorage.Save(new SaveVo { Name = "city", Values = new List<int> { 1, 2, 3 } }, id);
		SaveVo loaded = LocalStorage.Load<SaveVo>(id);
		Assert.Equal("city", loaded.Name);
		Assert.Equal(new[] { 1, 2, 3 }, loaded.Values);

		LocalStorage.Clear(id);
		Assert.Null(LocalStorage.Load<SaveVo>(id));
		// A second Clear on an id that is already gone must not throw.
		LocalStorage.Clear(id);
	}

	[Fact]
	public void SimpleLocalStorage_KeepsJsonInPlayerPrefs()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Tests.GameBoot.NewDataDir());

		// Set returns the JSON it wrote, which must equal the raw PlayerPrefs string under the
		// same key.
		string json = SimpleLocalStorage.Set("CookieVo", new SaveVo { Name = "cookie" });
		Assert.Equal(json, PlayerPrefs.GetString("CookieVo"));
		Assert.True(SimpleLocalStorage.Exists("CookieVo"));
		Assert.Equal("cookie", SimpleLocalStorage.Get<SaveVo>("CookieVo").Name);

		SimpleLocalStorage.Delete("CookieVo");
		Assert.False(SimpleLocalStorage.Exists("CookieVo"));
		Assert.Null(SimpleLocalStorage.Get<SaveVo>("CookieVo"));
	}

	/// <summary>
	/// Finds the serializer type by name in LocalStorage's assembly. When a type is given it closes
	/// the method over that type, as with Deserialize&lt;T&gt;. It then invokes the public static
	/// method with its one argument.
	/// </summary>
	private static object CallSerializer(string method, Type generic, object argument)
	{
		Type serializer = typeof(LocalStorage).Assembly.GetType("Assets.External_Assets.Utils.storage.ReflectionSerializer");
		MethodInfo info = serializer.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
		if (generic != null) info = info.MakeGenericMethod(generic);
		return info.Invoke(null, new[] { argument });
	}

	[Fact]
	public void ReflectionSerializer_RoundTripsSerializedFields()
	{
		var vo = new SerializedVo { Count = 7, Name = "seven", Numbers = new[] { 4, 5 }, Tags = new List<string> { "a", "b" }, Secret = 1.5f, Skipped = 9 };

		var copy = (SerializedVo)CallSerializer("Deserialize", typeof(SerializedVo), CallSerializer("Serialize", null, vo));

		Assert.Equal(7, copy.Count);
		Assert.Equal("seven", copy.Name);
		Assert.Equal(new[] { 4, 5 }, copy.Numbers);
		Assert.Equal(new[] { "a", "b" }, copy.Tags);
		Assert.Equal(1.5f, copy.Secret);
		// Secret comes back as 1.5 through its private serialized field, while Skipped falls back
		// to 0.
		Assert.Equal(0, copy.Skipped);
	}

	[Fact]
	public void ReflectionSerializer_UnknownDataGivesNull()
	{
		Assert.Null(CallSerializer("Deserialize", typeof(SerializedVo), "not serialized"));
	}

	[Fact]
	public void Randomizer_SanceInTimeWaitsItsCooldown()
	{
		EngineLoop.Reset();
		string id = "cooldown-" + Guid.NewGuid().ToString("N");

		// With a 1 s cooldown from a reset clock, the test expects true then false at time 0. It
		// then expects false at 1.1 s and true at 2.1 s.
		Assert.True(Randomizer.SanceInTime(id, 1f));
		Assert.False(Randomizer.SanceInTime(id, 1f));
		EngineLoop.RunFrame(1.1f);
		Assert.False(Randomizer.SanceInTime(id, 1f, 0f));
		EngineLoop.RunFrame(1f);
		Assert.True(Randomizer.SanceInTime(id, 1f, 0f));
	}

	[Fact]
	public void Randomizer_PicksAndSplits()
	{
		var list = Enumerable.Range(0, 20).ToList();
		list.ShuffleList();
		// The shuffle keeps every element: sorting gives back 0 to 19.
		Assert.Equal(Enumerable.Range(0, 20), list.OrderBy(x => x));

		List<int> split = Randomizer.Random3Split(25);
		// For an argument of 25, the three parts sum to 18 and each lies in 1 to 6.
		Assert.Equal(18, split.Sum());
		Assert.All(split, x => Assert.InRange(x, 1, 6));

		var only = Randomizer.RandomWithProbability(new ProbabilityItem<string>(1.0, "sure"));
		Assert.Equal("sure", only.Value);
		// A single item of probability 0.5 throws, whereas 1.0 always picks its value.
		Assert.Throws<ArgumentException>(() => Randomizer.RandomWithProbability(new ProbabilityItem<string>(0.5, "half")));
	}

	[Fact]
	public void StringHelper_FormatsNumbersAndPrices()
	{
		// The invariant culture fixes separators, so the expected strings do not depend on the
		// machine's locale.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

		Assert.Equal("1,234,567", 1234567L.FormatCurrency());
		Assert.Equal("$5", 5.FormatCurrency(true));
		Assert.Equal("1.5K", 1500L.FormatNumberToShortString());
		Assert.Equal("2.5M", StringHelper.FormatNumberToShortString(2500000));
		Assert.Equal("999", 999L.FormatNumberToShortString());
		// FormatNumber uses a lowercase k, unlike the K from FormatNumberToShortString.
		Assert.Equal("123.5k", StringHelper.FormatNumber(123456));
		Assert.Equal("1,99", StringHelper.GetPriceStringFromMarketPriceAndCurrency("€1,99"));
		Assert.Equal("$", StringHelper.GetCurrencySymbol("$4.99"));
		Assert.True(StringHelper.IsCurrencyLeading("$4.99"));
		Assert.False(StringHelper.IsCurrencyLeading("4,99 €"));
	}

	[Fact]
	public void TimeoutEngine_RepeatsAndRemoves()
	{
		EngineLoop.Reset();
		var engine = new TimeoutEngine();
		int repeated = 0, removed = 0;
		engine.Add(1f, () => repeated++, 2);
		TimeoutElement gone = engine.Add(1f, () => removed++);
		engine.Remove(gone);

		for (int i = 0; i < 8; i++)
		{
			// The engine only fires callbacks when Update runs after the clock has moved.
			EngineLoop.RunFrame(0.5f);
			engine.Update();
		}

		// Eight 0.5 s frames give 4 s, but a repeat count of 2 allows the first run plus two
		// repeats, so 3.
		Assert.Equal(3, repeated);
		Assert.Equal(0, removed);

		// A due callback may remove another one that is due in the same update; the later one added runs first.
		Action cancelled = () => removed++;
		engine.Add(1f, cancelled);
		// Remove also takes the callback delegate, not only the handle from Add.
		engine.Add(1f, () => engine.Remove(cancelled));
		EngineLoop.RunFrame(1.5f);
		engine.Update();
		Assert.Equal(0, removed);

		// A repeat is removed with the handle that Add gave, after it has run: while it waits for the next update, and after.
		int waiting = 0, queued = 0;
		TimeoutElement first = engine.Add(1f, () => waiting++, 5), second = engine.Add(1f, () => queued++, 5);
		EngineLoop.RunFrame(1.5f);
		engine.Update();
		engine.Remove(first);
		engine.Update();
		engine.Remove(second);
		for (int i = 0; i < 8; i++)
		{
			EngineLoop.RunFrame(0.5f);
			engine.Update();
		}
		// At 1.5 s both callbacks run once. Removing one before the next Update and the other
		// after it stops both for the following 4 s.
		Assert.Equal((1, 1), (waiting, queued));
	}

	[Fact]
	public void TimeManager_AnExpiryListenerMayRemoveAnotherTimerExpiringWithItsOwnOrItself()
	{
		// Boots the game so TimeManager.Instance exists and is ticked while Program.Wait passes
		// game time.
		Tests.GameBoot.StartToMainMenu();
		var timers = TimeManager.Instance;
		int third = 0, later = 0, once = 0, next = 0;
		timers.CreateTimer("first", 1f);
		timers.CreateTimer("second", 1f);
		timers.CreateTimer("third", 1f);
		timers.AddSignalExpired("first", _ => timers.RemoveTimer("second"));
		timers.AddSignalExpired("third", _ => third++);
		GameHost.Program.Wait(3f);
		timers.CreateTimer("later", 1f);
		timers.AddSignalExpired("later", _ => later++);
		GameHost.Program.Wait(3f);

		// After 3 s all three 1 s timers have expired. The listener on first removed second, yet
		// third and the later timer still fire once each.
		Assert.Equal(1, third);
		Assert.Equal(1, later);

		// A listener that removes itself lets the one after it run.
		Action<TimerInfoVO> first = null;
		// first is declared as null beforehand so the lambda can pass itself to
		// RemoveSignalExpired.
		first = _ => { once++; timers.RemoveSignalExpired("bonus", first); };
		timers.CreateTimer("bonus", 1f);
		timers.AddSignalExpired("bonus", first);
		timers.AddSignalExpired("bonus", _ => next++);
		GameHost.Program.Wait(3f);

		Assert.Equal(1, once);
		Assert.Equal(1, next);
	}

	[Fact]
	public void CallBackManager_RunsCallbacksAndUpdates()
	{
		EngineLoop.Reset();
		// The manager is a component on a GameObject, so EngineLoop.RunFrame drives its callbacks.
		var manager = new GameObject("CallBackManager").AddComponent<CallBackManager>();
		int once = 0, ticks = 0, cancelled = 0;
		manager.AddCallBack(1f, () => once++);
		Action cancel = () => cancelled++;
		manager.AddCallBack(1f, cancel);
		manager.RemoveCallBack(cancel);
		manager.AddUpdate(() => ticks++);

		EngineLoop.RunFrame(0.5f);
		Assert.Equal(0, once);
		EngineLoop.RunFrame(0.6f);
		EngineLoop.RunFrame(1f);

		Assert.Equal(1, once);
		Assert.Equal(0, cancelled);
		// At 0.5 s nothing is due, and the one-off fires at 1.1 s and not again at 2.1 s. The
		// update callback runs once per frame, 3 times in all.
		Assert.Equal(3, ticks);
	}
}
