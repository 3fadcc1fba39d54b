/*
 * Runs a five-cylinder slot level. ProcessWin fills the spinning strips with random types and sets
 * each cylinder's three landing types from a win prototype. Spin starts all cylinders and stops
 * them one by one, and the finish listener for Valec5 triggers CalculateWin. CalculateWin rebuilds
 * _vyherneKombinacie from payline runs, a count of type 8 on the grid and a full-screen match,
 * plus fourteen extra passes with a moving wild when type 9 lands in the centre, then prices every
 * entry by symbol type and item count. ShowWinCombinations plays the entries in order on a DOTween
 * sequence, adding each payout to CurrentWin, and ShowWinCombinationsComplete restores the items
 * and can chain the next auto spin.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.components.simulator;
using Assets.Main.src.game.common;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace Assets.Main.src.game.engines.jokerStrong
{
    /// <summary>
    /// Holds five cylinders and turns each landing into priced win entries. All win checks read the
    /// visible items at indices 1 to 3 of each cylinder's _valecItems, with a line's Path row
    /// shifted up by one.
    /// </summary>
    public class JokerStrongEngine : LevelEngine
    {
        /// <summary>
        /// The five cylinders from left to right. Init copies them into Cylinders, whose indices 0
        /// to 4 are the x values in _jokerPositions.
        /// </summary>
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;
        public ValecScript Valec4;
        public ValecScript Valec5;

        /// <summary>
        /// AnimateWinLine extends a drawn payline by 77.5, half of this width, past the first and
        /// last cell.
        /// </summary>
        private const int _itemWidth = 155;
        /// <summary>
        /// Equals the 130 that InitValce passes as a literal to each cylinder.
        /// </summary>
        private const int _itemHeight = 130;
        /// <summary>
        /// AnimateWinLine moves this from cell to cell during the joker steps, the entries with
        /// _lineNumber -3.
        /// </summary>
        public JokerStrongFGAnimScript JokerAnimScript;
        /// <summary>
        /// CalculateWin uses this to open the feature start panel, and ShowWinCombinations uses it
        /// to open the final win window at the end of a feature playback.
        /// </summary>
        public JokerStrongFGWindowScript JokerStrongFGWindow;

        /// <summary>
        /// Win entries of the current spin, rebuilt by CalculateWin, and their order is the
        /// playback order. _lineNumber marks the kind of entry: 0 or more is an index into Lines,
        /// -1 the full-screen match, -2 the type 8 count and -3 a one-item joker step.
        /// </summary>
        public List<JokerStrongWinLineVo> _vyherneKombinacie = new List<JokerStrongWinLineVo>();
        /// <summary>
        /// Cells as (x = cylinder index, y = item index 1 to 3) that SpocitajJokerBonus turns into
        /// type 9 one after another. Init fills this once.
        /// </summary>
        private List<Vector2> _jokerPositions = new List<Vector2>();
        /// <summary>
        /// Last type that GetRandomSelectedType returned. It is kept across calls and across
        /// strips, so any draw can repeat it.
        /// </summary>
        private int _prewRandomType = 1;


        /// <summary>
        /// Empty; all setup happens in Init and InitValce.
        /// </summary>
        public JokerStrongEngine()
        {
        }

        /// <summary>
        /// Builds Cylinders and the joker path, then hands over to base.Init.
        /// </summary>
        public override void Init()
        {
            // InitValce iterates Cylinders to add its listeners, so this list must exist before
            // that runs. SpocitajScatters, SpocitajJokerBonus and NaplnValceSedmy index cylinders
            // through it, so the order must stay left to right.
            Cylinders = new List<ValecScript>()
              {
                Valec1,
                Valec2,
                Valec3,
                Valec4,
                Valec5
              };
            // Appends to _jokerPositions, so a second Init would add another 14 positions and
            // double the joker passes.
            DefineFeatureGameJokerPositions();
            base.Init();
        }

        /// <summary>
        /// The moving wild starts at (2,3) and walks along row 3 to cylinder 4, then down that
        /// cylinder to row 1, along row 1 back to cylinder 0, up to row 3 and back to (2,3). It
        /// ends on the centre (2,2), which already holds type 9 during the passes, so that last
        /// pass re-evaluates the unchanged grid.
        /// </summary>
        private void DefineFeatureGameJokerPositions()
        {
            this._jokerPositions.Add(new Vector2(2f, 3f));
            this._jokerPositions.Add(new Vector2(3f, 3f));
            this._jokerPositions.Add(new Vector2(4f, 3f));
            this._jokerPositions.Add(new Vector2(4f, 2f));
            this._jokerPositions.Add(new Vector2(4f, 1f));
            this._jokerPositions.Add(new Vector2(3f, 1f));
            this._jokerPositions.Add(new Vector2(2f, 1f));
            this._jokerPositions.Add(new Vector2(1f, 1f));
            this._jokerPositions.Add(new Vector2(0.0f, 1f));
            this._jokerPositions.Add(new Vector2(0.0f, 2f));
            this._jokerPositions.Add(new Vector2(0.0f, 3f));
            this._jokerPositions.Add(new Vector2(1f, 3f));
            this._jokerPositions.Add(new Vector2(2f, 3f));
            this._jokerPositions.Add(new Vector2(2f, 2f));
        }

        /// <summary>
        /// One handler for the spin button that picks an action from the state flags. It speeds up
        /// a running win count or a running spin, replays the win animation after a counted win, or
        /// otherwise starts a new spin.
        /// </summary>
        public override void SpinButtonClick()
        {
            base.SpinButtonClick();
            // A click on a non-interactable button stops here, after the base handling.
            if (!this.ListaBot.SpinButtonScript.SpinButton.interactable)
                return;
            if (this.IsCountingWin)
            {
                // Speeds up the win playback only once about 0.21 s of it has elapsed; an earlier
                // click does nothing here.
                if (this.WinAnimationSequence != null && (this.WinAnimationSequence.Elapsed(true) >= 0.209999993443489))
                    this.RefreshTimeScale(true);
            }
            else if (this.IsSpinning)
            {
                // Once the spin sequence has reached its full length (1.6 s, the last stop), a
                // click no longer changes the time scale. Before that, it speeds the spin up.
                if (this.SpinSequence.Elapsed(true) >= ( double ) this.SpinSequence.Duration(true))
                    return;
                this.RefreshTimeScale(true);
            }
            else if (this.IsWin)
                this.ListaBot.ShowWinAnimation();
            else
                this.Spin();
        }

        /// <summary>
        /// Returns false when base.Spin refuses. Otherwise it sets all five cylinders rotating and
        /// schedules their stops on a DOTween sequence tagged with TweensId.
        /// </summary>
        public override bool Spin()
        {
            if (!base.Spin())
                return false;
            this.RefreshButtons();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);
            // All cylinders use the same rotation speed; only their stop times differ.
            int rotateHorSpeed = 15;
            this.Valec1.Rotate(rotateHorSpeed);
            this.Valec2.Rotate(rotateHorSpeed);
            this.Valec3.Rotate(rotateHorSpeed);
            this.Valec4.Rotate(rotateHorSpeed);
            this.Valec5.Rotate(rotateHorSpeed);
            float num = 0.0f;
            // Stops are staggered: Valec1 stops at 0.8 s, then one more every 0.2 s, and Valec5
            // stops last at 1.6 s. SpinValecSequenceComplete starts the win evaluation when Valec5
            // finishes, so Valec5 must keep the latest stop time.
            this.SpinSequence = DOTween.Sequence();
            this.SpinSequence.SetId(TweensId);
            float num1 = num + 0.8f;
            this.SpinSequence.InsertCallback(( float ) num1, () => this.Valec1.Stop());
            float num2 = num1 + 0.2f;
            this.SpinSequence.InsertCallback(( float ) num2, () => this.Valec2.Stop());
            float num3 = num2 + 0.2f;
            this.SpinSequence.InsertCallback(( float ) num3, () => this.Valec3.Stop());
            float num4 = num3 + 0.2f;
            this.SpinSequence.InsertCallback(( float ) num4, () => this.Valec4.Stop());
            float num5 = num4 + 0.2f;
            this.SpinSequence.InsertCallback(( float ) num5, () => this.Valec5.Stop());
            return true;
        }

        /// <summary>
        /// Runs for each cylinder's SignalRotationFinished. It plays a sound when a type 8 lands on
        /// that cylinder, and for Valec5 it also finishes the spin.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            this.OnValecSpinComplete(valec);
            // LastPrototype.SymbolTypes holds three types per cylinder in order, so cylinder k
            // uses indices 3k to 3k+2, the same split as in ProcessWin; for example, Valec4 checks
            // 9, 10 and 11. This reads the prototype, not the items on screen, and needs at least
            // 15 entries.
            if (valec == this.Valec1)
            {
                if ((this.LastPrototype.SymbolTypes[0] == 8) || (this.LastPrototype.SymbolTypes[1] == 8) ||
                    (this.LastPrototype.SymbolTypes[2] == 8))
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                return;
            }
            if (valec == this.Valec2)
            {
                if ((this.LastPrototype.SymbolTypes[3] == 8) || (this.LastPrototype.SymbolTypes[4] == 8) ||
                    (this.LastPrototype.SymbolTypes[5] == 8))
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                return;
            }
            if (valec == this.Valec3)
            {
                if ((this.LastPrototype.SymbolTypes[6] == 8) || (this.LastPrototype.SymbolTypes[7] == 8) ||
                    (this.LastPrototype.SymbolTypes[8] == 8))
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                return;
            }
            if (valec == this.Valec4)
            {
                if ((this.LastPrototype.SymbolTypes[9] == 8) || (this.LastPrototype.SymbolTypes[10] == 8) ||
                     (this.LastPrototype.SymbolTypes[11] == 8))
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
                return;
            }
            // Valec5 is the last cylinder; any other cylinder returns here without ending the
            // spin.
            if (valec != this.Valec5)
                return;
            if ((this.LastPrototype.SymbolTypes[12] == 8) || (this.LastPrototype.SymbolTypes[13] == 8) || (this.LastPrototype.SymbolTypes[14] == 8))
                SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerPlus2PadolJoker);
            // Only the Valec5 branch reaches this, so win evaluation waits for the last scheduled
            // stop.
            this.OnSpinComplete();
        }

        /// <summary>
        /// Drops any spin speed-up before CalculateWin. IsSpinning is cleared only after the win is
        /// computed, and then the buttons are refreshed.
        /// </summary>
        private void OnSpinComplete()
        {
            this.RefreshTimeScale(false);
            this.CalculateWin();
            this.IsSpinning = false;
            this.RefreshButtons();
        }

        /// <summary>
        /// Gives every cylinder the same item prefab and values, then subscribes
        /// SpinValecSequenceComplete to each cylinder's finish signal.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            this.Valec1.Init("ValecItems/JokerStrongValecItem", 130, 3, false, false);
            this.Valec2.Init("ValecItems/JokerStrongValecItem", 130, 3, false, false);
            this.Valec3.Init("ValecItems/JokerStrongValecItem", 130, 3, false, false);
            this.Valec4.Init("ValecItems/JokerStrongValecItem", 130, 3, false, false);
            this.Valec5.Init("ValecItems/JokerStrongValecItem", 130, 3, false, false);
            foreach (ValecScript cylinder in this.Cylinders)
                cylinder.SignalRotationFinished.AddListener(new System.Action<ValecScript>(this.SpinValecSequenceComplete));
        }

        /// <summary>
        /// Fills each cylinder's spinning strip (_rotateItemsTypes, 40 types) and its three landing
        /// types with random types. ProcessWin calls this first and may then overwrite the landing
        /// types from a prototype.
        /// </summary>
        protected override void NaplnValce()
        {
            int forTypesCount = 40;
            // Percent chance that a draw picks a new type instead of repeating _prewRandomType.
            int num1 = 90;
            List<int> itemTypesValec2 = new List<int>();
            for (int index = 0; index < forTypesCount; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, num1, false));
            // Each strip gets its own list, because the variable is pointed at a new list before
            // the next strip is filled.
            this.Valec1._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < forTypesCount; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, num1, false));
            this.Valec2._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < forTypesCount; ++index)
            {
                // Valec3's strip gets type 9 at indices 0, 9, 18, 27 and 36, five times in 40.
                // These bypass GetRandomSelectedType, so its one-per-list rule does not limit
                // them. Later draws in this strip that come up as 9 become low types, because the
                // list already holds a 9.
                if (index % 9 == 0)
                    itemTypesValec2.Add(9);
                else
                    itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, num1, false));
            }
            this.Valec3._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < forTypesCount; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, num1, false));
            this.Valec4._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < forTypesCount; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, num1, false));
            this.Valec5._rotateItemsTypes = itemTypesValec2;
            List<int> lastTypes = new List<int>();
            // Landing types are three per cylinder, drawn against a fresh list. Each of types 7, 8
            // and 9 can therefore come out of these draws at most once per cylinder.
            for (int index = 0; index < 3; ++index)
                lastTypes.Add(this.GetRandomSelectedType(lastTypes, num1, false));
            this.Valec1.SetLastItems(lastTypes);
            lastTypes = new List<int>();
            for (int index = 0; index < 3; ++index)
                lastTypes.Add(this.GetRandomSelectedType(lastTypes, num1, false));
            this.Valec2.SetLastItems(lastTypes);
            lastTypes = new List<int>();
            // Only this call passes includeJoker, so only Valec3 can draw a new type 9 here. The
            // other cylinders draw new types from 1 to 8, but they can still repeat a 9 left in
            // _prewRandomType.
            for (int index = 0; index < 3; ++index)
                lastTypes.Add(this.GetRandomSelectedType(lastTypes, num1, true));
            this.Valec3.SetLastItems(lastTypes);
            lastTypes = new List<int>();
            for (int index = 0; index < 3; ++index)
                lastTypes.Add(this.GetRandomSelectedType(lastTypes, num1, false));
            this.Valec4.SetLastItems(lastTypes);
            lastTypes = new List<int>();
            for (int index = 0; index < 3; ++index)
                lastTypes.Add(this.GetRandomSelectedType(lastTypes, num1, false));
            this.Valec5.SetLastItems(lastTypes);
        }

        /// <summary>
        /// Prepares the next landing. It refills the strips and asks BrainScript for a win
        /// prototype; if a usable one comes back, the cylinders land on its 15 types and it is
        /// stored as LastPrototype.
        /// </summary>
        public override void ProcessWin()
        {
            RideHelper.RecountGameSessionBeforeSpin();
            this.NaplnValce();
            WinPrototypeVo bonusPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(this.Bet, "Levels/JokerStrong", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());
            // Overrides apply in order, and each later one wins: first a prototype preset on
            // LevelEngineBoss, then the test feature-game prototype, then a prototype picked by
            // the wanted multiplier.
            if (LevelEngineBoss.Instance.WinPrototype != null)
                bonusPrototype = LevelEngineBoss.Instance.WinPrototype;
            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
                bonusPrototype = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                float wantedMultiplier = LevelEngineBoss.Instance._testNasobok;
                List<float> wantedMulitpliers = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;
                // An unknown multiplier falls back to the first defined one, and the defined
                // values are logged joined by ';', for example 2;5;10. The list must not be empty,
                // because index 0 would then throw.
                if (wantedMulitpliers.IndexOf(wantedMultiplier) == -1)
                {
                    wantedMultiplier = wantedMulitpliers[0];
                    string str = string.Join(";", wantedMulitpliers.Select<float, string>(x => x.ToString()).ToArray<string>());
                    Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + str);
                }
                bonusPrototype = WinPrototypes.Instance.GetRandomByWinMultiplier(wantedMultiplier, "Levels/JokerStrong");
            }
            // With no prototype, or fewer than 15 types, the random landing types from NaplnValce
            // stay in place and LastPrototype keeps its previous value, which
            // SpinValecSequenceComplete still reads.
            if ((bonusPrototype != null) && (bonusPrototype.SymbolTypes.Count >= 15))
            {
                // Types 0 to 2 go to Valec1, 3 to 5 to Valec2 and so on, each cylinder taking its
                // three types in prototype order.
                this.Valec1.SetLastItems(bonusPrototype.SymbolTypes.GetRange(0, 3).ToList<int>());
                this.Valec2.SetLastItems(bonusPrototype.SymbolTypes.GetRange(3, 3).ToList<int>());
                this.Valec3.SetLastItems(bonusPrototype.SymbolTypes.GetRange(6, 3).ToList<int>());
                this.Valec4.SetLastItems(bonusPrototype.SymbolTypes.GetRange(9, 3).ToList<int>());
                this.Valec5.SetLastItems(bonusPrototype.SymbolTypes.GetRange(12, 3).ToList<int>());
                this.LastPrototype = bonusPrototype;
            }
        }

        /// <summary>
        /// Draws one type for a strip or landing list. With a pravdepodobnostZmeny percent chance
        /// it draws a new type (1 to 9 with includeJoker, else 1 to 8); otherwise it repeats the
        /// previous result. A 9, 8 or 7 is kept only if valecSymbols does not already contain it;
        /// otherwise a low type from 1 to 4 replaces it.
        /// </summary>
        private int GetRandomSelectedType(
          List<int> valecSymbols,
          int pravdepodobnostZmeny = 90,
          bool includeJoker = false)
        {
            int randomType = this._prewRandomType;
            // Random.Range(0, 100) returns 0 to 99, so a value of 90 gives a 90% chance of a new
            // draw and a 10% chance of repeating _prewRandomType.
            if (Random.Range(0, 100) < pravdepodobnostZmeny)
                randomType = includeJoker ? this.GetRandomType() : this.GetRandomTypeNonJoker();
            bool flag = true;
            // If the list already holds a 9, GetRandomLowType replaces the draw. That returns 1 to
            // 4, so the loop ends after one pass. Example: list [3, 9, 5] with a draw of 9 yields
            // a type from 1 to 4.
            while (flag && (randomType == 9))
            {
                flag = false;
                foreach (int valecSymbol in valecSymbols)
                {
                    if (valecSymbol == 9)
                    {
                        flag = true;
                        randomType = this.GetRandomLowType();
                    }
                }
            }
            flag = true;
            // Same rule for type 8. A replacement from the check above is already 1 to 4, so it
            // cannot trigger this check or the type 7 check.
            while (flag && (randomType == 8))
            {
                flag = false;
                foreach (int valecSymbol in valecSymbols)
                {
                    if (valecSymbol == 8)
                    {
                        flag = true;
                        randomType = this.GetRandomLowType();
                    }
                }
            }
            flag = true;
            while (flag && (randomType == 7))
            {
                flag = false;
                foreach (int valecSymbol in valecSymbols)
                {
                    if (valecSymbol == 7)
                    {
                        flag = true;
                        randomType = this.GetRandomLowType();
                    }
                }
            }
            // Stored so that the next call, even for a different list, can repeat this type.
            this._prewRandomType = randomType;
            return randomType;
        }

        /// <summary>
        /// Returns 1 to 9, because Random.Range with int arguments excludes the upper bound.
        /// </summary>
        private int GetRandomType()
        {
            return Random.Range(1, 10);
        }

        /// <summary>
        /// Returns 1 to 8, leaving out type 9.
        /// </summary>
        private int GetRandomTypeNonJoker()
        {
            return Random.Range(1, 9);
        }

        /// <summary>
        /// Returns 1 to 4; used to replace a 7, 8 or 9 that the list already holds.
        /// </summary>
        private int GetRandomLowType()
        {
            return Random.Range(1, 5);
        }

        /// <summary>
        /// Rebuilds the win entries for the landed grid, prices them and sums them into TotalWin
        /// and TotalWinMultiplier. The collectors only append, so their call order sets the
        /// playback order: lines, the type 8 count, the full-screen match, then the joker steps
        /// with their extra line wins.
        /// </summary>
        protected override void CalculateWin()
        {
            this.IsCountingWin = true;
            this._vyherneKombinacie = new List<JokerStrongWinLineVo>();
            this.SpocitajLines();
            this.SpocitajScatters();
            this.SpocitajWinX2();
            this.SpocitajJokerBonus();
            // Must run after every collector, because each entry's _betWinMultiplier is set only
            // by this pass.
            this.FixAndRecountMultipliers();
            this.TotalWin = 0L;
            this.TotalWinMultiplier = 0.0f;
            this.IsFeatureSpin = false;
            foreach (JokerStrongWinLineVo jokerStrongWinLineVo in this._vyherneKombinacie)
            {
                // Each entry pays Bet times its multiplier, cut to a whole number by the long
                // cast. Example: Bet 25 with entries priced 2 and 5 gives TotalWin 175 and
                // TotalWinMultiplier 7.
                this.TotalWin += ( long ) (this.Bet * ( double ) jokerStrongWinLineVo._betWinMultiplier);
                this.TotalWinMultiplier += jokerStrongWinLineVo._betWinMultiplier;
                // Any joker step makes this a feature spin. A feature spin skips base.CalculateWin
                // and opens the feature start panel instead.
                if (jokerStrongWinLineVo._lineNumber == -3)
                    this.IsFeatureSpin = true;
            }
            this.IsWin = this.TotalWin > 0L;
            if (this.IsFeatureSpin)
            {
                // IsFeatureSpin is already true when PrepareRiskButton runs, so the risk button
                // ends up switched off.
                this.PrepareRiskButton();
                this.JokerStrongFGWindow.ShowPanelStart();
            }
            else
                base.CalculateWin();
        }

        /// <summary>
        /// Acts only on a win. Outside auto spin it sets the spin button to state 3, then turns the
        /// risk button on; in a feature spin it switches the risk button back off.
        /// </summary>
        protected override void PrepareRiskButton()
        {
            if (!this.IsWin)
                return;
            if (!this.IsAutoSpin)
                this.ListaBot.SpinButtonScript.SetState(3);
            this.ListaBot.RiskButton.SetActiveRiskButton(true);
            if (!this.IsFeatureSpin)
                return;
            this.ListaBot.RiskButton.SetActiveRiskButton(false);
        }

        /// <summary>
        /// Plays the flare and corner animations on every item of every entry, so an item that
        /// belongs to several entries is animated once per entry.
        /// </summary>
        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (JokerStrongWinLineVo jokerStrongWinLineVo in this._vyherneKombinacie)
            {
                foreach (JokerStrongValecItemScript jokerStrongValecItemScript in jokerStrongWinLineVo._items)
                {
                    jokerStrongValecItemScript.AnimateBigFlare();
                    jokerStrongValecItemScript.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// Appends every winning payline to _vyherneKombinacie, tagged with jokerIndex (-1 outside
        /// the joker passes). A line's symbol is the first type that is not 9, and a 9 matches any
        /// symbol. The first loop measures runs from Valec1; the second measures them from Valec5.
        /// </summary>
        private void SpocitajLines(int jokerIndex = -1)
        {
            for (int lineNumber = 0; lineNumber < this.Lines.Count; ++lineNumber)
            {
                JokerStrongValecItemScript itemScript1 = this.Valec1._valecItems[this.Lines[lineNumber].Path[0] + 1].Item.GetComponent<JokerStrongValecItemScript>();
                JokerStrongValecItemScript itemScript2 = this.Valec2._valecItems[this.Lines[lineNumber].Path[1] + 1].Item.GetComponent<JokerStrongValecItemScript>();
                JokerStrongValecItemScript itemScript3 = this.Valec3._valecItems[this.Lines[lineNumber].Path[2] + 1].Item.GetComponent<JokerStrongValecItemScript>();
                JokerStrongValecItemScript itemScript4 = this.Valec4._valecItems[this.Lines[lineNumber].Path[3] + 1].Item.GetComponent<JokerStrongValecItemScript>();
                JokerStrongValecItemScript itemScript5 = this.Valec5._valecItems[this.Lines[lineNumber].Path[4] + 1].Item.GetComponent<JokerStrongValecItemScript>();
                int num = 0;
                JokerStrongWinLineVo winLine = new JokerStrongWinLineVo();
                winLine._jokerIndex = jokerIndex;
                // The symbol is the first non-9 type from this side. A line of five 9s gets symbol
                // 9, which has no case in CountBetMultiplierInWinline and so is priced 0.
                if (itemScript1._type != 9)
                    num = itemScript1._type;
                else if (itemScript2._type != 9)
                    num = itemScript2._type;
                else if (itemScript3._type != 9)
                    num = itemScript3._type;
                else if (itemScript4._type != 9)
                    num = itemScript4._type;
                else if (itemScript5._type != 9)
                    num = itemScript5._type;
                else
                    num = 9;
                // A line whose symbol is type 8 is skipped from this side. Example: [8,3,3,3,3]
                // adds nothing here, but the reverse loop finds symbol 3 with a run of four.
                if (num == 8)
                    continue;
                // Counts the 9s on the whole line, not only those in the run. ShowWinCombinations
                // uses this count for timing, and AnimateWinLine passes it to each item's Animate.
                winLine._jokerCount = 0;
                if (itemScript1._type == 9)
                    ++winLine._jokerCount;
                if (itemScript2._type == 9)
                    ++winLine._jokerCount;
                if (itemScript3._type == 9)
                    ++winLine._jokerCount;
                if (itemScript4._type == 9)
                    ++winLine._jokerCount;
                if (itemScript5._type == 9)
                    ++winLine._jokerCount;
                winLine._symbolType = num;
                // Runs are tried longest first, and each match ends with continue, so a line gives
                // at most one entry per direction. Example: [9,9,3,3,5] has symbol 3, a joker
                // count of 2 and a run of four.
                if (itemScript1._type == num || itemScript1._type == 9)
                {
                    if (itemScript2._type == num || itemScript2._type == 9)
                    {
                        if (itemScript3._type == num || itemScript3._type == 9)
                        {
                            if (itemScript4._type == num || itemScript4._type == 9)
                            {
                                if (itemScript5._type == num || itemScript5._type == 9)
                                {
                                    winLine._lineNumber = lineNumber;
                                    winLine._items.Add(itemScript1);
                                    winLine._items.Add(itemScript2);
                                    winLine._items.Add(itemScript3);
                                    winLine._items.Add(itemScript4);
                                    winLine._items.Add(itemScript5);
                                    this._vyherneKombinacie.Add(winLine);
                                    continue;
                                }
                            }
                        }
                    }
                }
                if (itemScript1._type == num || itemScript1._type == 9)
                {
                    if (itemScript2._type == num || itemScript2._type == 9)
                    {
                        if (itemScript3._type == num || itemScript3._type == 9)
                        {
                            if (itemScript4._type == num || itemScript4._type == 9)
                            {
                                winLine._lineNumber = lineNumber;
                                winLine._items.Add(itemScript1);
                                winLine._items.Add(itemScript2);
                                winLine._items.Add(itemScript3);
                                winLine._items.Add(itemScript4);
                                this._vyherneKombinacie.Add(winLine);
                                continue;
                            }
                        }
                    }
                }
                if (itemScript1._type == num || itemScript1._type == 9)
                {
                    if (itemScript2._type == num || itemScript2._type == 9)
                    {
                        if (itemScript3._type == num || itemScript3._type == 9)
                        {
                            winLine._lineNumber = lineNumber;
                            winLine._items.Add(itemScript1);
                            winLine._items.Add(itemScript2);
                            winLine._items.Add(itemScript3);
                            this._vyherneKombinacie.Add(winLine);
                            continue;
                        }
                    }
                }
                // Two matching cells count only when one of them is type 1. For example,
                // [2,2,5,...] adds nothing, while [1,9,4,...] adds a two-item entry.
                if (itemScript1._type == num || itemScript1._type == 9)
                {
                    if (itemScript2._type == num || itemScript2._type == 9)
                    {
                        if (itemScript1._type == 1 || itemScript2._type == 1)
                        {
                            winLine._lineNumber = lineNumber;
                            winLine._items.Add(itemScript1);
                            winLine._items.Add(itemScript2);
                            this._vyherneKombinacie.Add(winLine);
                        }
                    }
                }
            }
            // Right-to-left pass: the cells are read in reverse, so the same run checks measure
            // from Valec5, and the items are stored in that order.
            for (int lineNumber = 0; lineNumber < this.Lines.Count; ++lineNumber)
            {
                JokerStrongValecItemScript itemScript1 = this.Valec5._valecItems[this.Lines[lineNumber].Path[4] + 1].Item.GetComponent<JokerStrongValecItemScript>();
                JokerStrongValecItemScript itemScript2 = this.Valec4._valecItems[this.Lines[lineNumber].Path[3] + 1].Item.GetComponent<JokerStrongValecItemScript>();
                JokerStrongValecItemScript itemScript3 = this.Valec3._valecItems[this.Lines[lineNumber].Path[2] + 1].Item.GetComponent<JokerStrongValecItemScript>();
                JokerStrongValecItemScript itemScript4 = this.Valec2._valecItems[this.Lines[lineNumber].Path[1] + 1].Item.GetComponent<JokerStrongValecItemScript>();
                JokerStrongValecItemScript itemScript5 = this.Valec1._valecItems[this.Lines[lineNumber].Path[0] + 1].Item.GetComponent<JokerStrongValecItemScript>();
                int num = 0;
                JokerStrongWinLineVo winLine = new JokerStrongWinLineVo();
                winLine._jokerIndex = jokerIndex;
                if (itemScript1._type != 9)
                    num = itemScript1._type;
                else if (itemScript2._type != 9)
                    num = itemScript2._type;
                else if (itemScript3._type != 9)
                    num = itemScript3._type;
                else if (itemScript4._type != 9)
                    num = itemScript4._type;
                else if (itemScript5._type != 9)
                    num = itemScript5._type;
                else
                    num = 9;
                if (num == 8)
                    continue;
                winLine._symbolType = num;
                winLine._jokerCount = 0;
                if (itemScript1._type == 9)
                    ++winLine._jokerCount;
                if (itemScript2._type == 9)
                    ++winLine._jokerCount;
                if (itemScript3._type == 9)
                    ++winLine._jokerCount;
                if (itemScript4._type == 9)
                    ++winLine._jokerCount;
                if (itemScript5._type == 9)
                    ++winLine._jokerCount;
                // A full five-cell match adds nothing here, because the first loop has already
                // added it. Only runs of four, three or (for type 1) two from the right are added,
                // so a line like [1,1,5,1,1] gives two entries, one from each side.
                if ((itemScript1._type != num && itemScript1._type != 9) || ((itemScript2._type != num && itemScript2._type != 9) || ((itemScript3._type != num && itemScript3._type != 9) || ((itemScript4._type != num && itemScript4._type != 9) || (itemScript5._type != num && itemScript5._type != 9)))))
                {
                    if (itemScript1._type == num || itemScript1._type == 9)
                    {
                        if (itemScript2._type == num || itemScript2._type == 9)
                        {
                            if (itemScript3._type == num || itemScript3._type == 9)
                            {
                                if (itemScript4._type == num || itemScript4._type == 9)
                                {
                                    winLine._lineNumber = lineNumber;
                                    winLine._items.Add(itemScript1);
                                    winLine._items.Add(itemScript2);
                                    winLine._items.Add(itemScript3);
                                    winLine._items.Add(itemScript4);
                                    this._vyherneKombinacie.Add(winLine);
                                    continue;
                                }
                            }
                        }
                    }
                    if (itemScript1._type == num || itemScript1._type == 9)
                    {
                        if (itemScript2._type == num || itemScript2._type == 9)
                        {
                            if (itemScript3._type == num || itemScript3._type == 9)
                            {
                                winLine._lineNumber = lineNumber;
                                winLine._items.Add(itemScript1);
                                winLine._items.Add(itemScript2);
                                winLine._items.Add(itemScript3);
                                this._vyherneKombinacie.Add(winLine);
                                continue;
                            }
                        }
                    }
                    if (itemScript1._type == num || itemScript1._type == 9)
                    {
                        if (itemScript2._type == num || itemScript2._type == 9)
                        {
                            if (itemScript1._type == 1 || itemScript2._type == 1)
                            {
                                winLine._lineNumber = lineNumber;
                                winLine._items.Add(itemScript1);
                                winLine._items.Add(itemScript2);
                                this._vyherneKombinacie.Add(winLine);
                            }
                        }
                    }
                    continue;
                }
            }
        }

        /// <summary>
        /// Collects every visible type 8 (item indices 1 to 3 on each cylinder) into one entry with
        /// _lineNumber -2. The entry is added only with at least three items, and
        /// CountBetMultiplierInWinline prices 3, 4 or 5 items at 2, 10 or 20.
        /// </summary>
        private void SpocitajScatters()
        {
            JokerStrongWinLineVo winLine = new JokerStrongWinLineVo();
            winLine._lineNumber = -2;
            winLine._symbolType = 8;
            foreach (ValecScript cylinder in this.Cylinders)
            {
                for (int index = 1; index < 4; ++index)
                {
                    if (cylinder._valecItems[index]._type == 8)
                        winLine._items.Add(cylinder._valecItems[index] as JokerStrongValecItemScript);
                }
            }
            if (winLine._items.Count < 3)
                return;
            this._vyherneKombinacie.Add(winLine);
        }

        /// <summary>
        /// Adds one 15-item entry (_lineNumber -1) when all visible cells hold the same type from 1
        /// to 4, taken from Valec1's item 1; a 9 does not substitute here. The count of 15 prices
        /// it at 50, on top of the line wins those rows already produced.
        /// </summary>
        private void SpocitajWinX2()
        {
            JokerStrongValecItemScript itemScript1 = this.Valec1._valecItems[1].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript2 = this.Valec1._valecItems[2].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript3 = this.Valec1._valecItems[3].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript4 = this.Valec2._valecItems[1].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript5 = this.Valec2._valecItems[2].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript6 = this.Valec2._valecItems[3].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript7 = this.Valec3._valecItems[1].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript8 = this.Valec3._valecItems[2].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript9 = this.Valec3._valecItems[3].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript10 = this.Valec4._valecItems[1].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript11 = this.Valec4._valecItems[2].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript12 = this.Valec4._valecItems[3].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript13 = this.Valec5._valecItems[1].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript14 = this.Valec5._valecItems[2].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongValecItemScript itemScript15 = this.Valec5._valecItems[3].Item.GetComponent<JokerStrongValecItemScript>();
            JokerStrongWinLineVo winLine = new JokerStrongWinLineVo();
            int type = itemScript1._type;
            winLine._symbolType = type;
            // Types 5 and above, including 9, never form this entry.
            switch (type)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    if (itemScript1._type == type && (itemScript2._type == type && (itemScript3._type == type && (itemScript4._type == type && (itemScript5._type == type && (itemScript6._type == type && (itemScript7._type == type && (itemScript8._type == type && (itemScript9._type == type && (itemScript10._type == type && (itemScript11._type == type && (itemScript12._type == type && (itemScript13._type == type && (itemScript14._type == type && itemScript15._type == type))))))))))))))
                    {
                        winLine._jokerCount = 0;
                        winLine._lineNumber = -1;
                        winLine._items.Add(itemScript1);
                        winLine._items.Add(itemScript2);
                        winLine._items.Add(itemScript3);
                        winLine._items.Add(itemScript4);
                        winLine._items.Add(itemScript5);
                        winLine._items.Add(itemScript6);
                        winLine._items.Add(itemScript7);
                        winLine._items.Add(itemScript8);
                        winLine._items.Add(itemScript9);
                        winLine._items.Add(itemScript10);
                        winLine._items.Add(itemScript11);
                        winLine._items.Add(itemScript12);
                        winLine._items.Add(itemScript13);
                        winLine._items.Add(itemScript14);
                        winLine._items.Add(itemScript15);
                        this._vyherneKombinacie.Add(winLine);
                        break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs only when the centre cell (Valec3, item 2) holds type 9. For each of the 14
        /// _jokerPositions it adds a one-item entry with _lineNumber -3. It then sets that cell to
        /// 9 for a moment and re-evaluates all paylines, tagged with the position's index.
        /// </summary>
        private void SpocitajJokerBonus()
        {
            if (this.Valec3._valecItems[2].Item.GetComponent<JokerStrongValecItemScript>()._type != 9)
                return;
            for (int index = 0; index < this._jokerPositions.Count; ++index)
            {
                JokerStrongWinLineVo winLine = new JokerStrongWinLineVo();
                winLine._jokerIndex = index;
                winLine._lineNumber = -3;
                // FixAndRecountMultipliers overwrites this zero later. A one-item entry matches no
                // count in that table, so the step itself still pays 0.
                winLine._betWinMultiplier = 0.0f;
                winLine._items.Add(this.Cylinders[(int) this._jokerPositions[index].x]._valecItems[(int) this._jokerPositions[index].y] as JokerStrongValecItemScript);
                this._vyherneKombinacie.Add(winLine);
                int type = this.Cylinders[(int) this._jokerPositions[index].x]._valecItems[(int) this._jokerPositions[index].y]._type;
                // Setting the cell to 9 makes SpocitajLines treat it as a second wild next to the
                // centre. Each pass re-evaluates every line, so a line that already wins without
                // this cell is added again under this index.
                this.Cylinders[(int) this._jokerPositions[index].x]._valecItems[(int) this._jokerPositions[index].y].SetType(9);
                this.SpocitajLines(index);
                // Restores the original type before the next position. Without this, earlier
                // positions would stay 9 and carry into later passes.
                this.Cylinders[(int) this._jokerPositions[index].x]._valecItems[(int) this._jokerPositions[index].y].SetType(type);
            }
        }

        /// <summary>
        /// Recomputes _betWinMultiplier for every entry from its symbol type and item count,
        /// replacing any earlier value.
        /// </summary>
        private void FixAndRecountMultipliers()
        {
            foreach (JokerStrongWinLineVo vyherneKombinacie in this._vyherneKombinacie)
                this.CountBetMultiplierInWinline(vyherneKombinacie);
        }

        /// <summary>
        /// Pay table keyed by _symbolType and _items.Count; any pair not listed gives 0. Examples:
        /// type 1 with two items pays 1, type 7 with four pays 40, types 1 to 4 with all 15 cells
        /// pay 50, and type 8 with three items pays 2.
        /// </summary>
        private void CountBetMultiplierInWinline(JokerStrongWinLineVo winline)
        {
            float num = 0.0f;
            switch (winline._symbolType)
            {
                case 1:
                    if (winline._items.Count == 2)
                        num = 1f;
                    if (winline._items.Count == 3)
                        num = 2f;
                    if (winline._items.Count == 4)
                        num = 5f;
                    if (winline._items.Count == 5)
                        num = 10f;
                    if (winline._items.Count == 15)
                    {
                        num = 50f;
                        break;
                    }
                    break;
                case 2:
                case 3:
                case 4:
                    if (winline._items.Count == 3)
                        num = 2f;
                    if (winline._items.Count == 4)
                        num = 5f;
                    if (winline._items.Count == 5)
                        num = 10f;
                    if (winline._items.Count == 15)
                    {
                        num = 50f;
                        break;
                    }
                    break;
                case 5:
                case 6:
                    if (winline._items.Count == 3)
                        num = 5f;
                    if (winline._items.Count == 4)
                        num = 10f;
                    if (winline._items.Count == 5)
                    {
                        num = 20f;
                        break;
                    }
                    break;
                case 7:
                    if (winline._items.Count == 3)
                        num = 10f;
                    if (winline._items.Count == 4)
                        num = 40f;
                    if (winline._items.Count == 5)
                    {
                        num = 100f;
                        break;
                    }
                    break;
                case 8:
                    if (winline._items.Count == 3)
                        num = 2f;
                    if (winline._items.Count == 4)
                        num = 10f;
                    if (winline._items.Count == 5)
                    {
                        num = 20f;
                        break;
                    }
                    break;
            }
            winline._betWinMultiplier = num;
        }

        /// <summary>
        /// Schedules playback of every entry on WinAnimationSequence, one AnimateWinLine step per
        /// entry. The gap before the next step grows with 9s on the line, with the full-screen
        /// entry, with types 5 to 7 and with joker steps. The closing callback either opens the
        /// feature final window or completes the playback.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            this.HighlightWinItems();
            this.WinAnimationSequence = DOTween.Sequence();
            this.WinAnimationSequence.SetId(TweensId);
            float num1 = 0.2f;
            bool flag = false;
            for (int index = 0; index < this._vyherneKombinacie.Count; ++index)
            {
                // Copies index because the lambda would otherwise capture the shared loop variable
                // and see its final value.
                int lineOrder = index;
                // The count-up time passed to RefreshWin: 0.5 s, plus 0.7 s with any 9 on the
                // line, plus 1.5 s for the full-screen entry.
                float animTime = 0.5f;
                if (this._vyherneKombinacie[index]._jokerCount > 0)
                    animTime += 0.7f;
                if (this._vyherneKombinacie[index]._lineNumber == -1)
                    animTime += 1.5f;
                if (this._vyherneKombinacie[index]._lineNumber == -3)
                    flag = true;
                this.WinAnimationSequence.InsertCallback(num1, () => this.AnimateWinLine(lineOrder, animTime));
                // Start time of the next step; joker steps with one item add another 0.5 s.
                // Example: a type 3 line at 0.2 s moves the next step to 1.0 s. A type 7 line with
                // one 9 at 1.0 s then moves it to 1.0+0.8+0.7+5 = 7.5 s, and the closing callback
                // runs at 7.6 s.
                float num2 = num1 + 0.8f;
                if (this._vyherneKombinacie[index]._jokerCount > 0)
                    num2 += 0.7f;
                if (this._vyherneKombinacie[index]._lineNumber == -1)
                    num2 += 1.5f;
                if ((this._vyherneKombinacie[index]._symbolType == 5) || (this._vyherneKombinacie[index]._symbolType == 6))
                    ++num2;
                if (this._vyherneKombinacie[index]._symbolType == 7)
                    num2 += 5f;
                if ((this._vyherneKombinacie[index]._items.Count == 1.0) && (this._vyherneKombinacie[index]._lineNumber == -3))
                    num2 += 0.5f;
                num1 = num2;
            }
            float num3 = num1 + 0.1f;
            // For a feature spin, OnWin is dispatched now, while the steps are being scheduled,
            // not when the final window opens at num3.
            if (flag)
            {
                this.WinAnimationSequence.InsertCallback(num3, () => this.JokerStrongFGWindow.ShowFinalWinWindow(this.TotalWin));
                this.OnWin.Dispatch(new LevelEngine.WinInfo(this.TotalWin, this.TotalWinMultiplier, LevelEngine.WinInfo.Type.Feature));
            }
            else
                this.WinAnimationSequence.InsertCallback(num3, () => this.ShowWinCombinationsComplete());
        }

        /// <summary>
        /// Greys out every item of every cylinder, including those outside the visible rows, then
        /// re-enables each item that belongs to an entry. With no entries, nothing changes.
        /// </summary>
        private void HighlightWinItems()
        {
            if (this._vyherneKombinacie.Count <= 0)
                return;
            foreach (ValecScript cylinder in this.Cylinders)
            {
                foreach (IValecItemScript valecItem in cylinder._valecItems)
                    valecItem.Item.GetComponent<JokerStrongValecItemScript>().SetIsDisabled(true);
            }
            for (int index = 0; index < this._vyherneKombinacie.Count; ++index)
            {
                foreach (JokerStrongValecItemScript itemScript in this._vyherneKombinacie[index]._items)
                    itemScript.SetIsDisabled(false);
            }
        }

        /// <summary>
        /// Plays one entry. It clears the previous step, animates this entry's items, moves
        /// JokerAnimScript for joker steps and draws the payline for real lines. While
        /// IsCountingWin holds, it also adds the entry's payout to CurrentWin.
        /// </summary>
        private void AnimateWinLine(int lineOrder, float animTime = 0.4f)
        {
            this.ClearWinlines();
            JokerStrongWinLineVo winLine = this._vyherneKombinacie[lineOrder];
            // One-item entries (joker steps) skip the item animation; JokerAnimScript moves to
            // their cell instead.
            if (winLine._items.Count > 1)
            {
                for (int index = 0; index < winLine._items.Count; ++index)
                {
                    Color textColor = Color.yellow;
                    // Only real lines have a colour in Lines; the full-screen, type 8 and joker
                    // entries use yellow.
                    if (winLine._lineNumber >= 0)
                        textColor = this.Lines[winLine._lineNumber].Color;
                    winLine._items[index].Animate(winLine._symbolType, index, winLine._items.Count, textColor, lineOrder,
                        winLine._lineNumber, winLine._jokerCount);
                }
            }
            if (winLine._lineNumber == -3)
            {
                // The first joker step places JokerAnimScript on the centre cell before its first
                // move.
                if ((winLine._items.Count == 1) && (winLine._jokerIndex == 0))
                    this.JokerAnimScript.SetPosition(this.Valec3._valecItems[2].Item.transform.position);
                if (winLine._items.Count == 1)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotJoker.JokerStrongPosuvanieBaru);
                    this.JokerAnimScript.MoveToItem(winLine._items[0]);
                }
            }
            // Leaves out the full-screen entry (-1), the type 8 entry (-2, symbol 8) and joker
            // steps (-3), so Lines is indexed only with a real line number.
            if ((winLine._lineNumber != -1) && (winLine._symbolType != 8) && winLine._lineNumber != -3)
            {
                List<Vector3> vectorList = new List<Vector3>();
                Vector3 position1 = this.Valec1._valecItems[this.Lines[winLine._lineNumber].Path[0] + 1].Item.transform.position;
                Vector3 position2 = this.Valec2._valecItems[this.Lines[winLine._lineNumber].Path[1] + 1].Item.transform.position;
                Vector3 position3 = this.Valec3._valecItems[this.Lines[winLine._lineNumber].Path[2] + 1].Item.transform.position;
                Vector3 position4 = this.Valec4._valecItems[this.Lines[winLine._lineNumber].Path[3] + 1].Item.transform.position;
                Vector3 position5 = this.Valec5._valecItems[this.Lines[winLine._lineNumber].Path[4] + 1].Item.transform.position;
                // The endpoints extend 77.5 units left of the first cell and right of the last.
                // The canvas scale factors make this offset match the on-screen size.
                Vector3 vector3_1 = position1 + Vector3.Scale(new Vector3(-77.5f, 0.0f, 0.0f), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0.0f));
                Vector3 vector3_2 = position5 + Vector3.Scale(new Vector3(77.5f, 0.0f, 0.0f), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0.0f));
                vectorList.Add(vector3_1);
                vectorList.Add(position1);
                vectorList.Add(position2);
                vectorList.Add(position3);
                vectorList.Add(position4);
                vectorList.Add(position5);
                vectorList.Add(vector3_2);
                this.HighlightLine.AddLine(vectorList, this.Lines[winLine._lineNumber].Color, 6);
            }
            // Adds the same Bet times multiplier per entry that CalculateWin summed into TotalWin.
            if (!this.IsCountingWin)
                return;
            this.CurrentWin += ( long ) (this.Bet * ( double ) winLine._betWinMultiplier);
            this.ListaBot.RefreshWin(true, animTime);
            this.ListaBot.AnimationWinPlay(lineOrder, this._vyherneKombinacie.Count, this.TotalWinMultiplier);
        }

        /// <summary>
        /// Ends the win playback and runs the after-spin actions. For a win without a popup type,
        /// or any feature win, it offers the risk button. It then clears the highlighting and, in
        /// auto spin, continues unless the sequence was killed.
        /// </summary>
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            this.WinAnimationSequence = null;
            this.ListaBot.AnimationWinStop();
            this.AfterEverySpinActions(this.IsFeatureSpin, this.IsFeatureSpin, winAnimationSequenceWasKilled);
            if ((this.IsWin && ( object ) this.WinPopupType == null) || this.IsWin && this.IsFeatureSpin)
            {
                SoundManager.PlaySFX(this.ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true, 0.0f, float.MaxValue, float.MaxValue, duckingSetting: SoundDuckingSetting.DoNotDuck);
                this.ListaBot.RiskButton.SetActiveRiskButton(true);
                this.ListaBot.RiskButton.CanBlink = true;
            }
            // Cleared before ZobrazVyherneKombinacieFinalClear, which passes IsCountingWin to
            // SetIsDisabled, so every item ends up enabled.
            this.IsCountingWin = false;
            this.RefreshTimeScale(false);
            this.ZobrazVyherneKombinacieFinalClear();
            // A killed sequence keeps auto spin from chaining into SpinButtonClick.
            if (!this.IsAutoSpin || winAnimationSequenceWasKilled)
                return;
            this.SpinButtonClick();
        }

        /// <summary>
        /// Stops all win animations and lines, then sets the disabled state of items 0 to 4 on each
        /// cylinder to IsCountingWin.
        /// </summary>
        private void ZobrazVyherneKombinacieFinalClear()
        {
            this.ClearWinlines();
            foreach (ValecScript cylinder in this.Cylinders)
            {
                for (int index = 0; index < 5; ++index)
                    cylinder._valecItems[index].Item.GetComponent<JokerStrongValecItemScript>().SetIsDisabled(this.IsCountingWin);
            }
        }

        /// <summary>
        /// Stops the animation on every item of every entry, not only the last step's, and removes
        /// all drawn lines.
        /// </summary>
        private void ClearWinlines()
        {
            foreach (JokerStrongWinLineVo vyherneKombinacie in this._vyherneKombinacie)
            {
                foreach (JokerStrongValecItemScript itemScript in vyherneKombinacie._items)
                    itemScript.StopAnimation();
            }
            this.HighlightLine.ClearLines();
        }

        /// <summary>
        /// Alternative fill with five-type strips, type 9 allowed on Valec3's strip, and one
        /// three-type list given to all five cylinders as landing types.
        /// </summary>
        private void NaplnValceDebug()
        {
            List<int> itemTypesValec2 = new List<int>();
            // Resets the repeat source to a type from 1 to 8, so a 9 cannot carry over from
            // earlier draws into the first strip.
            this._prewRandomType = this.GetRandomTypeNonJoker();
            int pravdepodobnostZmeny = 90;
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, pravdepodobnostZmeny));
            this.Valec1._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, pravdepodobnostZmeny));
            this.Valec2._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, pravdepodobnostZmeny, true));
            this.Valec3._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, pravdepodobnostZmeny));
            this.Valec4._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, pravdepodobnostZmeny));
            this.Valec5._rotateItemsTypes = itemTypesValec2;
            List<int> intList = new List<int>();
            for (int index = 0; index < 3; ++index)
                intList.Add(this.GetRandomSelectedType(intList, 90));
            this.Valec1.SetLastItems(intList);
            this.Valec2.SetLastItems(intList);
            this.Valec3.SetLastItems(intList);
            this.Valec4.SetLastItems(intList);
            this.Valec5.SetLastItems(intList);
        }

        /// <summary>
        /// Fills every strip with five copies of symbolType and gives all cylinders the same random
        /// three-type landing list.
        /// </summary>
        private void NaplnValcePlnky(int symbolType)
        {
            List<int> itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(symbolType);
            this.Valec1._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(symbolType);
            this.Valec2._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(symbolType);
            this.Valec3._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(symbolType);
            this.Valec4._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(symbolType);
            this.Valec5._rotateItemsTypes = itemTypesValec2;
            List<int> intList = new List<int>();
            for (int index = 0; index < 3; ++index)
                intList.Add(this.GetRandomSelectedType(intList, 90, false));
            this.Valec1.SetLastItems(intList);
            this.Valec2.SetLastItems(intList);
            this.Valec3.SetLastItems(intList);
            this.Valec4.SetLastItems(intList);
            this.Valec5.SetLastItems(intList);
        }

        /// <summary>
        /// Works like NaplnValcePlnky, then Random.Range(1, 8) picks case 1 to 7. The chosen case
        /// replaces index 2 of the strip of Valec1, Valec3, Valec5 or a combination of them with a
        /// random type from 1 to 8, which may be symbolType again.
        /// </summary>
        private void NaplnValceSkoroPlnky(int symbolType)
        {
            // Each strip is its own list, so changing index 2 of one strip leaves the others
            // untouched.
            List<int> itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(symbolType);
            this.Valec1._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(symbolType);
            this.Valec2._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(symbolType);
            this.Valec3._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(symbolType);
            this.Valec4._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(symbolType);
            this.Valec5._rotateItemsTypes = itemTypesValec2;
            switch (Random.Range(1, 8))
            {
                case 1:
                    this.Valec1._rotateItemsTypes[2] = Random.Range(1, 9);
                    break;
                case 2:
                    this.Valec3._rotateItemsTypes[2] = Random.Range(1, 9);
                    break;
                case 3:
                    this.Valec5._rotateItemsTypes[2] = Random.Range(1, 9);
                    break;
                case 4:
                    this.Valec3._rotateItemsTypes[2] = Random.Range(1, 9);
                    this.Valec5._rotateItemsTypes[2] = Random.Range(1, 9);
                    break;
                case 5:
                    this.Valec1._rotateItemsTypes[2] = Random.Range(1, 9);
                    this.Valec3._rotateItemsTypes[2] = Random.Range(1, 9);
                    break;
                case 6:
                    this.Valec1._rotateItemsTypes[2] = Random.Range(1, 9);
                    this.Valec5._rotateItemsTypes[2] = Random.Range(1, 9);
                    break;
                case 7:
                    this.Valec1._rotateItemsTypes[2] = Random.Range(1, 9);
                    this.Valec3._rotateItemsTypes[2] = Random.Range(1, 9);
                    this.Valec5._rotateItemsTypes[2] = Random.Range(1, 9);
                    break;
            }
            List<int> intList = new List<int>();
            for (int index = 0; index < 3; ++index)
                intList.Add(this.GetRandomSelectedType(intList, 90, false));
            this.Valec1.SetLastItems(intList);
            this.Valec2.SetLastItems(intList);
            this.Valec3.SetLastItems(intList);
            this.Valec4.SetLastItems(intList);
            this.Valec5.SetLastItems(intList);
        }

        /// <summary>
        /// Builds random five-type strips and replaces every 7 with a low type. It then places 7s
        /// along one random payline: with a 50% chance on the first four cylinders, otherwise on
        /// all five. All cylinders share one random landing list.
        /// </summary>
        private void NaplnValceSedmy()
        {
            List<int> itemTypesValec2 = new List<int>();
            this._prewRandomType = this.GetRandomTypeNonJoker();
            int pravdepodobnostZmeny = 90;
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, pravdepodobnostZmeny));
            this.Valec1._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, pravdepodobnostZmeny));
            this.Valec2._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, pravdepodobnostZmeny, true));
            this.Valec3._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, pravdepodobnostZmeny));
            this.Valec4._rotateItemsTypes = itemTypesValec2;
            itemTypesValec2 = new List<int>();
            for (int index = 0; index < 5; ++index)
                itemTypesValec2.Add(this.GetRandomSelectedType(itemTypesValec2, pravdepodobnostZmeny));
            this.Valec5._rotateItemsTypes = itemTypesValec2;
            // Existing 7s are cleared first, so the only 7s left in the strips are the ones placed
            // below.
            foreach (ValecScript cylinder in this.Cylinders)
            {
                for (int index = 0; index < cylinder._rotateItemsTypes.Count; ++index)
                {
                    if (cylinder._rotateItemsTypes[index] == 7)
                        cylinder._rotateItemsTypes[index] = this.GetRandomLowType();
                }
            }
            if (( double ) Random.value > 0.5)
            {
                LineDefinitionVo line = this.Lines[Random.Range(0, this.Lines.Count)];
                // Path rows are shifted up by one into the strip index, as in the line checks, so
                // on five-type strips this writes indices 1 to 3.
                for (int index = 0; index < 4; ++index)
                    this.Cylinders[index]._rotateItemsTypes[line.Path[index] + 1] = 7;
            }
            else
            {
                LineDefinitionVo line = this.Lines[Random.Range(0, this.Lines.Count)];
                for (int index = 0; index < 5; ++index)
                    this.Cylinders[index]._rotateItemsTypes[line.Path[index] + 1] = 7;
            }
            List<int> intList = new List<int>();
            for (int index = 0; index < 3; ++index)
                intList.Add(this.GetRandomSelectedType(intList, 90, false));
            this.Valec1.SetLastItems(intList);
            this.Valec2.SetLastItems(intList);
            this.Valec3.SetLastItems(intList);
            this.Valec4.SetLastItems(intList);
            this.Valec5.SetLastItems(intList);
        }

        /// <summary>
        /// Public entry that starts the win playback through ShowWinCombinations. In a feature
        /// spin, CalculateWin opens the start panel instead of calling base.CalculateWin.
        /// </summary>
        public void ShowPanelStartBonusGameComplete()
        {
            this.ShowWinCombinations();
        }

        /// <summary>
        /// Public entry that ends the playback through ShowWinCombinationsComplete with its default
        /// argument, so auto spin can still chain the next spin.
        /// </summary>
        public void ShowPanelEndBonusGameComplete()
        {
            this.ShowWinCombinationsComplete();
        }
    }
}
