/*
 * Exercises the reel component ValecScript and the roulette tables without a game running. Each
 * reel test builds reels from a filler list of symbol types, sets the symbols they must land on,
 * turns them, and then advances the engine in fixed frames with Run so that tweens and sequences
 * progress. Afterwards it reads the visible rows back. The constructor and Dispose both reset
 * EngineLoop, so tweens and callbacks started by one test cannot fire in another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.screens.roullete;
using Assets.Main.src.game.engines;
using Assets.Main.src.game.engines.tigers;
using DG.Tweening;
using GameHost;
using UnityEngine;
using Xunit;

public class SlotTests : IDisposable
{
    public SlotTests() { EngineLoop.Reset(); }

    public void Dispose() { EngineLoop.Reset(); }

    /// <summary>
    /// Sets the filler list before Init and passes an item size of 130, so Init works on this
    /// reel's own list rather than an empty one.
    /// </summary>
    static ValecScript NewReel(string itemPrefab, int rows, List<int> filler)
    {
        var reel = new GameObject("Valec").AddComponent<ValecScript>();
        reel._rotateItemsTypes = filler;
        reel.Init(itemPrefab, 130, rows);
        return reel;
    }

    static List<int> Filler(int count, int seed)
    {
        var random = new System.Random(seed);
        return Enumerable.Range(0, count).Select(_ => random.Next(1, 9)).ToList();
    }

    /// <summary>
    /// A reel holds one extra item above and below its visible rows, so with 3 rows there are 5
    /// items and indices 1 to 3 are returned.
    /// </summary>
    static List<int> Shown(ValecScript reel)
    {
        return reel._valecItems.Skip(1).Take(reel._valecItems.Count - 2).Select(x => x._type).ToList();
    }

    /// <summary>
    /// Steps in whole Program.FRAME increments until the total reaches the given seconds, so the
    /// last frame may overshoot it slightly.
    /// </summary>
    static void Run(float seconds)
    {
        for (float t = 0; t < seconds; t += Program.FRAME) EngineLoop.RunFrame(Program.FRAME);
    }

    [Fact]
    public void ReelsStopOnTheSymbolsTheEngineSetAndReportInStopOrder()
    {
        // As TigersEngine.Spin: the prototype is cut into three symbols per reel, all reels turn,
        // and a sequence stops them 0.2 s apart; only the last reel's report ends the spin.
        var prototype = new List<int> { 9, 1, 2, 10, 10, 3, 11, 12, 13, 4, 9, 5, 6, 7, 8 };
        // Each reel gets a different seed, so the fillers differ and a match with the prototype
        // cannot come from identical filler.
        var reels = Enumerable.Range(0, 5).Select(i => NewReel("ValecItems/TigersValecItem", 3, Filler(40, i))).ToList();
        var finished = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            // Reel i takes prototype entries i*3 to i*3+2, for example reel 2 takes 11, 12, 13.
            reels[i].SetLastItems(prototype.GetRange(i * 3, 3));
            // Maps the reporting reel back to its index, so finished records the order in which
            // the reels stopped.
            reels[i].SignalRotationFinished.AddListener(r => finished.Add(reels.IndexOf(r)));
            reels[i].Rotate(12);
        }
        var sequence = DOTween.Sequence();
        // With the 0.2 s step, the stops fall at 0.8, 1.0, 1.2, 1.4 and 1.6 s.
        float time = 0.8f;
        foreach (var reel in reels)
        {
            sequence.InsertCallback(time, () => reel.Stop());
            time += 0.2f;
        }
        // A tease speeds the later reels up while they turn (LuckyEngine.IncreaseReelSpeed).
        sequence.InsertCallback(1.1f, () => reels.ForEach(r => r._speed += 4));

        // 0.7 s is before the first stop at 0.8 s, so no reel may have reported yet.
        Run(0.7f);
        Assert.Empty(finished);
        // This brings the total to 2.7 s, leaving over a second after the last stop for the reels
        // to settle.
        Run(2f);

        Assert.Equal(new[] { 0, 1, 2, 3, 4 }, finished);
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal(5, reels[i]._valecItems.Count);
            Assert.Equal(prototype.GetRange(i * 3, 3), Shown(reels[i]));
            // Checks that the item's game object carries the type too, not only the wrapper; index
            // 1 is the top visible row.
            Assert.Equal(prototype[i * 3], reels[i]._valecItems[1].Item.GetComponent<TigersValecItemScript>()._type);
        }
    }

    [Fact]
    public void ReelTurningBackwardsLandsTheItemsInReverse()
    {
        // SizzlingJackpotEngine swaps the top and bottom symbols of the reels it turns backwards,
        // so those reels still show the prototype.
        var reel = NewReel("ValecItems/SizzlingJackpotValecItem", 3, Filler(20, 7));
        reel.SetLastItems(new List<int> { 6, 2, 1 });
        // A negative turn makes the reel land with the set items reversed, as the assertion shows.
        reel.Rotate(-13);
        Run(0.8f);
        reel.Stop();
        Run(1f);
        Assert.Equal(new List<int> { 1, 2, 6 }, Shown(reel));
    }

    [Fact]
    public void InitShowsTheLastItemsOrInGeneratorModeTheRotateList()
    {
        var reel = NewReel("ValecItems/LuckyValecItem", 4, new List<int> { 5, 1, 2, 3, 4, 6 });
        reel.SetLastItems(new List<int> { 9, 9, 10, 9 });
        // A second Init with the last items set shows them in the 4 rows and keeps one static item
        // per row.
        reel.Init("ValecItems/LuckyValecItem", 97, 4);
        Assert.Equal(new List<int> { 9, 9, 10, 9 }, Shown(reel));
        Assert.Equal(4, reel._staticItems.Count);

        var items = reel._valecItems.ToList();
        // With the last flag true, every item, including the two hidden ones, takes the rotate
        // list in order: 6 entries for 4 rows plus 2.
        reel.Init("ValecItems/LuckyValecItem", 97, 4, false, true);
        Assert.Equal(new List<int> { 5, 1, 2, 3, 4, 6 }, reel._valecItems.Select(x => x._type).ToList());
        // The item list still equals the one taken before, so this Init reuses the existing items
        // instead of building new ones.
        Assert.Equal(items, reel._valecItems);
    }

    [Fact]
    public void PinnedItemsStayUntilCleared()
    {
        var reel = NewReel("ValecItems/HuntersValecItem", 3, Filler(10, 3));
        reel.SetLastItems(new List<int> { 4, 12, 7 });
        // With the fourth argument true, the static items start hidden.
        reel.Init("ValecItems/HuntersValecItem", 130, 3, true);
        Assert.All(reel._staticItems, s => Assert.False(s.Item.activeSelf));

        // Item 2 is the second visible row, and it maps to static item 1 because the hidden top
        // item has no static slot; it pins the middle symbol 12.
        var pinned = reel.PinItemToStatic(reel._valecItems[2]);
        Assert.Same(reel._staticItems[1], pinned);
        Assert.True(pinned.Item.activeSelf);
        Assert.Equal(12, pinned._type);

        // Clearing hides the pinned item again and sets its type back to 0.
        reel.ClearStaticItems();
        Assert.False(pinned.Item.activeSelf);
        Assert.Equal(0, pinned._type);
    }

    [Fact]
    public void RouletteColoursAndWheel()
    {
        // The wheel holds each of 0 to 36 exactly once, and red plus black cover only 1 to 36, so
        // 0 has no colour.
        Assert.Equal(Enumerable.Range(0, 37), RouletteDefinitions.rouletteNumbers.OrderBy(x => x));
        Assert.Equal(Enumerable.Range(1, 36), RouletteDefinitions.red.Concat(RouletteDefinitions.black).OrderBy(x => x));
        Assert.False(RouletteDefinitions.IsBlack(0));
        Assert.False(RouletteDefinitions.IsBlack(1));
        Assert.True(RouletteDefinitions.IsBlack(2));
        // The two halves, in their listed order, run 1 to 36 with no gap.
        Assert.Equal(Enumerable.Range(1, 36), RouletteDefinitions.first18.Concat(RouletteDefinitions.second18));
        Assert.Equal(Enumerable.Range(1, 36), RouletteDefinitions.firstLine.Concat(RouletteDefinitions.secondLine).Concat(RouletteDefinitions.thirdLine).OrderBy(x => x));
    }
}
