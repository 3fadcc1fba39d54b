/*
 * Checks the game's helper and infrastructure classes, one rule per test: the compressed credit
 * history and text, time and number formatting, angle, interval and colour helpers, object cloning
 * and merging, the connectivity checker, the two object pools and the counting text. Tests that
 * build engine objects call EngineLoop.Reset first and advance time only through
 * EngineLoop.RunFrame, so what they see depends only on the frames they run.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.pool.gameObject;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.roullete;
using Ionic.Zlib;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Rules of the game's own infrastructure classes that jobs rest on.
public class InfraTests
{
	[Fact]
	public void ZipHelper_CreditHistoryRoundTrip()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Tests.GameBoot.NewDataDir());
		UserSpinCreditHistory.Clear();
		UserSpinCreditHistory.AddCreditBeforeSpin(1000);
		UserSpinCreditHistory.AddCreditBeforeSpin(2500);

		HistoryCreditInfo info = UserSpinCreditHistory.LoadCreditHistory();
		Assert.Equal(new long[] { 1000, 2500 }, info.CreditHistory);
		// The blob decompresses to bytes that BitConverter.ToInt64 reads back as the same credits,
		// so each credit is stored as the eight bytes of a long, in the order added.
		Assert.Equal(info.CreditHistory, ZipHelper.ToListOf(ZipHelper.UncompressBytes(info.CompressedData), BitConverter.ToInt64));

		// The analytics input joins the compressed credit blob, the literal extra_credit marker
		// and a compressed empty JSON array, so the parser gets two compressed parts around the
		// marker.
		List<string> log = UserSpinCreditHistory.GenerateLogFromAnalytics(info.CompressedData + "extra_credit" + ZipHelper.Compress("[]"));
		Assert.Equal(2, log.Count);
		UserSpinCreditHistory.Clear();
	}

	[Fact]
	public void ZipHelper_TextRoundTrip()
	{
		// The accented letters check that non-ASCII text survives the round trip, and the thousand
		// repeated x's make the compressed form shorter than the input.
		string text = "{\"credit\":\"žluťoučký kůň\"}" + new string('x', 1000);
		string compressed = ZipHelper.Compress(text);
		Assert.True(compressed.Length < text.Length);
		Assert.Equal(text, ZipHelper.UncompressString(compressed));
		Assert.Equal(new byte[] { 1, 2, 3 }, ZipHelper.UncompressBytes(ZipHelper.Compress(new byte[] { 1, 2, 3 }, CompressionLevel.BestCompression)));
		Assert.Empty(ZipHelper.UncompressBytes(string.Empty));
	}

	[Fact]
	public void DateTimeHelper_Formats()
	{
		// 3725 s is 1 h 2 min 5 s (3600 + 120 + 5). DIGITAL pads each unit to two digits, SIMPLE
		// lists all three units, SORT keeps only the largest and SUFFIX the two largest.
		Assert.Equal("01:02:05", DateTimeHelper.GetFormatByType(3725, DateTimeHelper.FormatType.DIGITAL));
		Assert.Equal("1h 2m 5s", DateTimeHelper.GetFormatByType(3725, DateTimeHelper.FormatType.SIMPLE));
		Assert.Equal("1h", DateTimeHelper.GetFormatByType(3725, DateTimeHelper.FormatType.SORT));
		Assert.Equal("1h 2m", DateTimeHelper.GetFormatByType(3725, DateTimeHelper.FormatType.SUFFIX));
		// 90061 s is 1 d 1 h 1 min 1 s (86400 + 3600 + 60 + 1). 93600 s is 26 h, which the digital
		// form doesn't roll over into days.
		Assert.Equal("1d 1h", DateTimeHelper.GetFormatByType(90061, DateTimeHelper.FormatType.SUFFIX));
		Assert.Equal("26:00:00", DateTimeHelper.FormatDigital(93600));
		Assert.Equal("2h", 7200f.FormatSimple());
		Assert.Equal("00:00:00", DateTimeHelper.FormatDigital(-5));
	}

	[Fact]
	public void MathHelper_RoundsToSignificantDigits()
	{
		// Leading digits are kept and the rest is rounded: 12345.6 to two digits gives 12000,
		// 24690 rounds up to 25000, 1480.8 gives 1500, and 1234567 to four digits gives 1235000.
		Assert.Equal(12000, (long)MathHelper.RoundToSignificantDigits(12345.6, 2));
		Assert.Equal(25000, (long)MathHelper.RoundToSignificantDigits(24690, 2));
		Assert.Equal(1500, (long)MathHelper.RoundToSignificantDigits(1480.8, 2));
		Assert.Equal(1235000, (long)MathHelper.RoundToSignificantDigits(1234567, 4));
		Assert.Equal(900, (long)MathHelper.RoundToSignificantDigits(900, 1));
		Assert.Equal(0, (long)MathHelper.RoundToSignificantDigits(0, 2));
	}

	[Fact]
	public void MathHelper_AnglesAndIntervals()
	{
		Assert.Equal(20f, MathHelper.AnleDiff(350, 10), 3);
		Assert.True(MathHelper.FasterLineSegmentIntersectionPlane(0, 10, 5, 15));
		Assert.False(MathHelper.FasterLineSegmentIntersectionPlane(0, 10, 10, 15));
		Assert.Equal(1f, MathHelper._getTBasic(0.8f, 0.4f, endTTo1: true));
		Assert.True(MathHelper.EqualsInTolerance(3f, 3.00001f));
	}

	[Fact]
	public void ColorHelper_ReadsRgbaValues()
	{
		// The uint is read as RGBA bytes from the top: 0x55 = 85 for red and green and 0xFF = 255
		// for blue and alpha, each divided by 255.
		Color color = 0x5555FFFFu.UIntToColor();
		Assert.True(ColorHelper.IsEqualTo(new Color(85 / 255f, 85 / 255f, 1f, 1f), color));
		Assert.True(ColorHelper.IsEqualTo(new Color(128 / 255f, 128 / 255f, 128 / 255f, 128 / 255f), ColorHelper.HexToColor("80808080")));
	}

	[Fact]
	public void ObjectExtensions_DestroyedAndDeepClone()
	{
		EngineLoop.Reset();
		var go = new GameObject("destroyed");
		Assert.False(go.IsNullOrDestroyed());
		go.DestroySave();
		EngineLoop.RunFrame(0.1f);
		Assert.True(go.IsNullOrDestroyed());
		Assert.True(((object)null).IsNullOrDestroyed());

		// One list sits under two keys. The clone copies it once and keeps both keys on that one
		// copy, and edits to the clone leave the original list and count unchanged.
		var shared = new List<long> { 1, 2 };
		var data = new Dictionary<string, object> { { "count", 3 }, { "a", shared }, { "b", shared } };
		var copy = ObjectExtensions.DeepClone(data);
		copy["count"] = 4;
		((List<long>)copy["a"]).Add(3);

		Assert.Equal(3, data["count"]);
		Assert.Equal(2, shared.Count);
		Assert.Same(copy["a"], copy["b"]);
		Assert.Equal(new long[] { 1, 2, 3 }, (List<long>)copy["b"]);
	}

	[Fact]
	public void Merge_KeepsOrOverwrites()
	{
		var data = new Dictionary<string, object> { { "id", 1 } };
		// Without the flag Merge only adds keys that are missing, so id keeps 1 and win is added;
		// with true the existing id is overwritten.
		data.Merge(new Dictionary<string, object> { { "id", 2 }, { "win", 5 } });
		Assert.Equal(1, data["id"]);
		Assert.Equal(5, data["win"]);
		data.Merge(new Dictionary<string, object> { { "id", 2 } }, true);
		Assert.Equal(2, data["id"]);
	}

	[Fact]
	public void InternetChecker_ChecksOnTimerAndSignals()
	{
		EngineLoop.Reset();
		var checker = new GameObject("Main").AddComponent<InternetChecker>();
		var states = new List<bool>();
		int refreshed = 0;
		checker.SignalStatusChanged.AddListener(states.Add);
		Assert.True(checker.FirstCheckingInProgress);

		EngineLoop.RunFrame(0.1f);
		Assert.False(checker.FirstCheckingInProgress);
		Assert.True(InternetChecker.Instance.IsInternetAvailable);
		Assert.Equal(new[] { true }, states);

		// Fifty 0.1 s frames make 5 s. In that time the server time is refreshed exactly once, and
		// the status, still online, isn't signalled again.
		checker.SignalRefreshServerTime.AddOnce(() => refreshed++);
		for (int i = 0; i < 50; i++) EngineLoop.RunFrame(0.1f);
		Assert.Equal(1, refreshed);
		Assert.Equal(new[] { true }, states);
		Assert.InRange((checker.ServerTimeUtc - DateTime.UtcNow).TotalSeconds, -1, 6);
	}

	[Fact]
	public void ObjectPool_ReusesReturnedItems()
	{
		EngineLoop.Reset();
		new GameObject("ObjectPoolGo", typeof(RectTransform), typeof(ObjectPoolGO));

		PoolableItemGO coin = ObjectFactoryGO._getNewObject("Prefabs/CoinPoolable");
		Assert.True(coin.gameObject.activeSelf);
		// _destroy hides the coin and hands it back to the pool. The next request gets that same
		// instance, and the one after it gets a new one because the pool is empty again.
		coin._destroy();
		Assert.False(coin.gameObject.activeSelf);

		Assert.Same(coin, ObjectFactoryGO._getNewObject("Prefabs/CoinPoolable"));
		Assert.NotSame(coin, ObjectFactoryGO._getNewObject("Prefabs/CoinPoolable"));
	}

	[Fact]
	public void SimpleMonoPool_ReusesReleasedItems()
	{
		EngineLoop.Reset();
		var table = new GameObject("table", typeof(RectTransform));
		var prefab = new GameObject("chip").AddComponent<Image>();
		var pool = new SimpleMonoPool<Image>(prefab, table.transform, 2, 1);
		int commonInits = 0;
		// The count reaches four over the four Gets in this test, the reuse of the released item
		// included.
		pool.SetCommonInitFunctions(x => commonInits++);

		Image first = pool.Get();
		Image second = pool.Get(table.transform, x => x.color = Color.red);
		Image third = pool.Get();
		Assert.Equal(4, new[] { first, second, third, prefab }.Distinct().Count());
		Assert.Equal(Color.red, second.color);

		pool.Release(second);
		Assert.False(second.gameObject.activeSelf);
		Assert.Same(second, pool.Get());
		Assert.Equal(4, commonInits);
	}

	[Fact]
	public void TextHelper_CountsToTheNumber()
	{
		EngineLoop.Reset();
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		var text = new GameObject("Coins").AddComponent<Text>();
		var helper = text.gameObject.AddComponent<TextHelper>();
		int completed = 0;
		helper.SIGNAL_ANIMATION_TEXT_COMPLETED.AddListener(() => completed++);

		helper.SetPrefix("$");
		helper.SetNumberWithAnimation(1500, 1f);
		EngineLoop.RunFrame(0.5f);
		Assert.InRange(helper._currentNumber, 1, 1499);
		// Ten more 0.1 s frames bring the total to 1.5 s, past the one-second duration, so the
		// text settles on the prefix and the full number and completion fires once.
		for (int i = 0; i < 10; i++) EngineLoop.RunFrame(0.1f);

		Assert.Equal("$1,500", text.text);
		Assert.Equal(1, completed);

		helper._clearZero = true;
		helper.SetNumber(0);
		Assert.Equal(string.Empty, text.text);
	}
}
