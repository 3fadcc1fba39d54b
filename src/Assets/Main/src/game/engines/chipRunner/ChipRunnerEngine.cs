/*
 * Runs a three-reel slot round. NaplnValce fills each reel with a random 40-symbol strip and three
 * final symbols, ProcessWin may overwrite those final symbols from a win prototype, and Spin
 * starts the reels and schedules their stops. When Valec3 reports its rotation finished,
 * OnSpinComplete calls CalculateWin, which matches each payline's three cells, prices them and
 * totals the win. ShowWinCombinations then plays the winning lines one after another on a timed
 * sequence. ShowWinCombinationsComplete either continues auto-spin or, when payline 0 matched type
 * 8 or 9, starts ChipRunnerFeatureGame, which calls FeatureGameComplete at its end;
 * _vyherneKombinacie and _isChipChance carry the round's result between these steps.
 */
namespace Assets.Main.src.game.engines.chipRunner
{
    using Assets.Main.src.app.components;
    using Assets.Main.src.app.components.ride;
    using Assets.Main.src.app.model;
    using Assets.Main.src.app.screens.levelScreen;
    using Assets.Main.src.game.common;
    using Assets.Main.src.game.components.simulator;
    using Assets.External_Assets.Utils;
    using DG.Tweening;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class ChipRunnerEngine : LevelEngine
    {
        /// <summary>
        /// Used by AnimateWinLine, which extends the highlight half of this width (109) past the
        /// first and last cells.
        /// </summary>
        private int _itemWidth = 218;

        /// <summary>
        /// Row height passed to each reel's Init in InitValce.
        /// </summary>
        private int _itemHeight = 124;

        public ValecScript Valec1;

        public ValecScript Valec2;

        public ValecScript Valec3;

        /// <summary>
        /// Winning lines from the last CalculateWin, in payline order. It is replaced on every
        /// calculation and read by the multiplier, animation and clearing code.
        /// </summary>
        public List<ChipRunnerWinLineVo> _vyherneKombinacie = new List<ChipRunnerWinLineVo>();

        /// <summary>
        /// Set by SpocitajLines only when payline 0 matches type 8 or 9. It holds back the risk
        /// button, the spin button and auto-spin, starts the feature game, and is reset in
        /// FeatureGameComplete.
        /// </summary>
        private bool _isChipChance;

        public ChipRunnerLineSelector _ChipRunnerLineSelector;

        public ChipRunnerFeatureGame ChipRunnerFeatureGameScript;

        /// <summary>
        /// Last type returned by GetRandomSelectedType. It is shared by every call on every reel,
        /// so a new strip can begin with the previous list's last symbol.
        /// </summary>
        private int _prewRandomType = 1;

        /// <inheritdoc />
        public override void Init()
        {
            // Cylinders must be filled before InitValce and ZobrazVyherneKombinacieFinalClear
            // iterate it.
            this.Cylinders = new List<ValecScript>
                       {
                           this.Valec1,
                           this.Valec2,
                           this.Valec3
                       };
            // Moving the feature game to the end of its parent's children makes it draw above its
            // UI siblings.
            this.ChipRunnerFeatureGameScript.gameObject.transform.SetAsLastSibling();
            base.Init();
        }

        /// <inheritdoc />
        public override void SpinButtonClick()
        {
            base.SpinButtonClick();
            // The interactable check comes after the base call, and a disabled button makes the
            // click do nothing here.
            if (!this.ListaBot.SpinButtonScript.SpinButton.interactable)
            {
                return;
            }

            // While wins are being counted, a click never starts a spin. It only calls
            // RefreshTimeScale(true), and only once the win sequence has run at least 0.21 s.
            if (this.IsCountingWin)
            {
                if (this.WinAnimationSequence != null
                    && this.WinAnimationSequence.Elapsed() >= 0.21f)
                {
                    this.RefreshTimeScale(true);
                }

                return;
            }

            if (this.IsSpinning)
            {
                // During a spin a click only calls RefreshTimeScale(true), and only while the stop
                // sequence is still running.
                if (this.SpinSequence.Elapsed() < this.SpinSequence.Duration())
                {
                    this.RefreshTimeScale(true);
                }

                return;
            }

            // An uncollected win makes the click show the win animation instead of spinning.
            if (this.IsWin)
            {
                this.ListaBot.ShowWinAnimation();
            }
            else
            {
                this.Spin();
            }
        }

        /// <inheritdoc />
        public override bool Spin()
        {
            // base.Spin decides whether a spin may start, and on false nothing is animated.
            if (!base.Spin())
            {
                return false;
            }

            // spustenie animacie a specialnych efektov
            this.RefreshButtons();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);
            int speed = 15;
            this.Valec1.Rotate(speed);
            this.Valec2.Rotate(speed);
            this.Valec3.Rotate(speed);

            // Stops are staggered: Valec1 at 0.8 s, Valec2 at 1.0 s and Valec3 at 1.2 s. The
            // running offset keeps this order if one gap changes, and SpinValecSequenceComplete
            // relies on Valec3 finishing last.
            float timeDecrement = 0f;
            this.SpinSequence = DOTween.Sequence();
            this.SpinSequence.SetId(TweensId);
            timeDecrement += 0.8f;
            this.SpinSequence.InsertCallback(timeDecrement, () => { this.Valec1.Stop(); });
            timeDecrement += 0.2f;
            this.SpinSequence.InsertCallback(timeDecrement, () => { this.Valec2.Stop(); });
            timeDecrement += 0.2f;
            this.SpinSequence.InsertCallback(timeDecrement, () => { this.Valec3.Stop(); });
            return true;
        }

        /// <summary>
        /// Listener on every reel's SignalRotationFinished, added in InitValce. Each reel is passed
        /// to OnValecSpinComplete, but only Valec3 ends the spin and triggers the win calculation.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            this.OnValecSpinComplete(valec);

            // ak sa dotocila hodnota valcov
            if (valec == this.Valec3)
            {
                this.OnSpinComplete();
            }
        }

        private void OnSpinComplete()
        {
            // IsSpinning is cleared only after CalculateWin, so a click during the calculation is
            // still treated as a click during a spin.
            this.RefreshTimeScale();
            this.CalculateWin();
            this.IsSpinning = false;
            this.RefreshButtons();
        }

        protected override void InitValce(bool isGeneratorMode = false)
        {
            // All three reels use the same item prefab path, the same row height and 3 as the last
            // argument.
            this.Valec1.Init("ValecItems/ChipRunnerValecItem", this._itemHeight, 3);
            this.Valec2.Init("ValecItems/ChipRunnerValecItem", this._itemHeight, 3);
            this.Valec3.Init("ValecItems/ChipRunnerValecItem", this._itemHeight, 3);
            foreach (var cylinder in this.Cylinders)
            {
                cylinder.SignalRotationFinished.AddListener(this.SpinValecSequenceComplete);
            }
        }

        /// <summary>
        /// Each strip and each final set is built in its own fresh list, so no reel shares a list
        /// with another.
        /// </summary>
        protected override void NaplnValce()
        {
            const int itemsAmount = 40;
            // With 90, each draw rolls a new random type in 90 of 100 cases and repeats the
            // previous symbol otherwise; a new roll can also repeat it.
            const int changeProbability = 90;

            List<int> itemList = new List<int>();

            for (int i = 0; i < itemsAmount; i++)
            {
                itemList.Add(this.GetRandomSelectedType(itemList, changeProbability));
            }

            this.Valec1._rotateItemsTypes = itemList;
            itemList = new List<int>();

            for (int i = 0; i < itemsAmount; i++)
            {
                itemList.Add(this.GetRandomSelectedType(itemList, changeProbability));
            }

            this.Valec2._rotateItemsTypes = itemList;
            itemList = new List<int>();

            for (int i = 0; i < itemsAmount; i++)
            {
                itemList.Add(this.GetRandomSelectedType(itemList, changeProbability));
            }

            this.Valec3._rotateItemsTypes = itemList;

            // These are the final symbols per reel; ProcessWin may replace them with prototype
            // symbols after this call.
            List<int> lastItems = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                lastItems.Add(this.GetRandomSelectedType(lastItems, changeProbability));
            }

            this.Valec1.SetLastItems(lastItems);

            lastItems = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                lastItems.Add(this.GetRandomSelectedType(lastItems, changeProbability));
            }

            this.Valec2.SetLastItems(lastItems);

            lastItems = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                lastItems.Add(this.GetRandomSelectedType(lastItems, changeProbability));
            }

            this.Valec3.SetLastItems(lastItems);
        }

        /// <inheritdoc />
        public override void ProcessWin()
        {
            // The reels are filled randomly first and then possibly overridden. Each later check
            // beats the earlier ones: a prototype preset on LevelEngineBoss beats BrainScript's,
            // feature-game test mode beats that, and multiplier test mode beats all of them.
            RideHelper.RecountGameSessionBeforeSpin();
            this.NaplnValce();
            WinPrototypeVo winPrototype = BrainScript.Instance.GetWinPrototypeBeforeSpin(
                this.Bet,
                "Levels/ChipRunner",
                ProfileHelper.GetSoftCurrency(),
                ProfileHelper.GetPlayerLevel());
            if (LevelEngineBoss.Instance.WinPrototype != null)
            {
                winPrototype = LevelEngineBoss.Instance.WinPrototype;
            }

            if (LevelEngineBoss.Instance.TestZadelFeatureGame)
            {
                winPrototype = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(
                    LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
            }

            if (LevelEngineBoss.Instance.TestZadelNasobok)
            {
                // The requested multiplier must be one of the level's WantedMulitpliers or -1. Any
                // other value falls back to the first supported one and logs the list joined by
                // ';'; for example, a requested 7 with supported {2, 5} becomes 2.
                float nastaveny = LevelEngineBoss.Instance._testNasobok;
                var podporovane = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings
                    .WantedMulitpliers;
                if (podporovane.IndexOf(nastaveny) == -1
                    && !MathHelper.EqualsInTolerance(nastaveny, -1f, 0.0001f))
                {
                    nastaveny = podporovane[0];
                    string _PodporovaneToString = string.Join(
                        ";",
                        podporovane.Select(x => x.ToString()).ToArray());
                    Debug.LogError(
                        LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:"
                        + _PodporovaneToString);
                }

                winPrototype = WinPrototypes.Instance.GetRandomByWinMultiplier(nastaveny, "Levels/ChipRunner");
            }

            // SymbolTypes is read in reel order: indices 0–2 go to Valec1, 3–5 to Valec2 and 6–8
            // to Valec3. With no prototype or fewer than nine symbols, the random final symbols
            // and LastPrototype stay as they were.
            if (winPrototype != null
                && winPrototype.SymbolTypes.Count >= 9)
            {
                this.Valec1.SetLastItems(winPrototype.SymbolTypes.GetRange(0, 3).ToList());
                this.Valec2.SetLastItems(winPrototype.SymbolTypes.GetRange(3, 3).ToList());
                this.Valec3.SetLastItems(winPrototype.SymbolTypes.GetRange(6, 3).ToList());
                this.LastPrototype = winPrototype;
            }
        }

        private int GetRandomType()
        {
            // Unity's integer Random.Range excludes the upper bound, so types are 1 to 9.
            return Random.Range(1, 10);
        }

        /// <summary>
        /// Random.Range(0, 100) yields 0–99, so pravdepodobnostZmeny is the chance out of 100 to
        /// roll a new type; otherwise the previous type repeats. The valecSymbols argument is not
        /// read.
        /// </summary>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 50)
        {
            int outputValue = this._prewRandomType;
            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                outputValue = this.GetRandomType();
            }

            this._prewRandomType = outputValue;
            return outputValue;
        }

        protected override void CalculateWin()
        {
            this.IsCountingWin = true;
            this._vyherneKombinacie = new List<ChipRunnerWinLineVo>();
            // SpocitajLines must run before RecountMultipliers, which prices only lines already
            // found.
            this.SpocitajLines();
            this.RecountMultipliers();
            this.TotalWin = 0;
            this.TotalWinMultiplier = 0;

            // Each line adds bet × multiplier, truncated to long. For example, bet 100 with a type
            // 3 line (12) and a type 8 line (2) gives TotalWin 1400 and TotalWinMultiplier 14.
            foreach (var chipRunnerWinLine in this._vyherneKombinacie)
            {
                this.TotalWin += (long)(this.Bet * (double)(decimal)chipRunnerWinLine._betWinMultiplier);
                this.TotalWinMultiplier += chipRunnerWinLine._betWinMultiplier;
            }

            this.IsWin = this.TotalWin > 0;
            base.CalculateWin();
        }

        /// <inheritdoc />
        protected override void PrepareRiskButton()
        {
            // zobraz riskButton
            if (this.IsWin)
            {
                // The spin button's state is switched only outside auto-spin.
                if (!this.IsAutoSpin)
                {
                    this.ListaBot.SpinButtonScript.SetState(3);
                }

                this.ListaBot.RiskButton.SetActiveRiskButton(true);

                // ak bol vylosovany chip chance, ma vynimku ze teraz netocim a nechcem enablovat budto tocenie alebo riskButton
                if (this._isChipChance)
                {
                    // This undoes the activation above. With a chip chance, neither risk nor spin
                    // is available until FeatureGameComplete enables them again.
                    this.ListaBot.RiskButton.SetActiveRiskButton(false);
                    this.ListaBot.RiskButton.SetInteractableRiskButton(false);
                    this.ListaBot.SpinButtonScript.SpinButton.interactable = false;
                }
            }
        }

        /// <inheritdoc />
        protected override void ShowBigWinAnimationsOnItems()
        {
            // A cell lying on several winning lines gets these calls once per line.
            foreach (var winline in this._vyherneKombinacie)
            {
                foreach (var item in winline._items)
                {
                    item.AnimateBigFlare();
                    item.AnimateCorner();
                }
            }
        }

        private void SpocitajLines()
        {
            // Reset first, so a chip chance from the previous round never carries over.
            this._isChipChance = false;
            for (int i = 0; i < this.Lines.Count; i++)
            {
                // Path holds one row per reel, and the +1 skips index 0 of _valecItems, so rows
                // 0–2 read items 1–3. A line wins only when all three cells share cell1's _type.
                ChipRunnerValecItemScript cell1 = this.Valec1._valecItems[this.Lines[i].Path[0] + 1].Item
                    .GetComponent<ChipRunnerValecItemScript>();
                ChipRunnerValecItemScript cell2 = this.Valec2._valecItems[this.Lines[i].Path[1] + 1].Item
                    .GetComponent<ChipRunnerValecItemScript>();
                ChipRunnerValecItemScript cell3 = this.Valec3._valecItems[this.Lines[i].Path[2] + 1].Item
                    .GetComponent<ChipRunnerValecItemScript>();
                int currentType = cell1._type;

                ChipRunnerWinLineVo testLine = new ChipRunnerWinLineVo();
                if (cell2._type == currentType && cell3._type == currentType)
                {
                    testLine._lineNumber = i;
                    testLine._items.Add(cell1);
                    testLine._items.Add(cell2);
                    testLine._items.Add(cell3);
                    testLine._symbolType = currentType;
                    this._vyherneKombinacie.Add(testLine);
                    // Only the first payline can start the chip chance; types 8 or 9 on other
                    // lines win normally.
                    if (i == 0)
                    {
                        if (currentType == 8 || currentType == 9)
                        {
                            this._isChipChance = true;
                        }
                    }
                }
            }
        }

        private void RecountMultipliers()
        {
            // Fills _betWinMultiplier on every found line before CalculateWin sums them.
            foreach (var vyherneKombinacie in this._vyherneKombinacie)
            {
                this.CountBetMultiplierInWinline(vyherneKombinacie);
            }
        }

        /// <inheritdoc />
        protected override void ShowWinCombinations()
        {
            // Schedules one AnimateWinLine per winning line, the first at 0.2 s and each next 1 s
            // plus a per-type extra later, with completion after the last gap. Example: lines of
            // type 3 then type 7 fire at 0.2 s and 2.0 s, and complete at 9.0 s; with no lines,
            // completion fires at 0.2 s.
            this.WinAnimationSequence = DOTween.Sequence();
            this.WinAnimationSequence.SetId(TweensId);

            float timeDescrement = 0.2f;

            for (var i = 0; i < this._vyherneKombinacie.Count; i++)
            {
                // A copy of i for the closure, because a for loop's variable is shared, and
                // capturing it directly would give every callback the final count.
                int lineNumber = i;
                this.WinAnimationSequence.InsertCallback(
                    timeDescrement,
                    () => { this.AnimateWinLine(lineNumber); });
                timeDescrement += 1;
                switch (this._vyherneKombinacie[i]._symbolType)
                {
                    case 1:
                    case 2:
                        timeDescrement += 0.2f;
                        break;
                    case 3:
                    case 4:
                        timeDescrement += 0.8f;
                        break;
                    case 5:
                    case 6:
                        timeDescrement += 1.3f;
                        break;
                    case 8:
                    case 9:
                        // Payline 0 of type 8 or 9 gets 5 s, the same case in which AnimateWinLine
                        // shows the line selector animation.
                        if (this._vyherneKombinacie[i]._lineNumber == 0)
                        {
                            timeDescrement += 5;
                        }
                        else
                        {
                            timeDescrement += 0.4f;
                        }
                        break;
                    case 7:
                        timeDescrement += 6;
                        break;
                }
            }

            this.WinAnimationSequence.InsertCallback(
                timeDescrement,
                () => { this.ShowWinCombinationsComplete(); });
        }

        /// <summary>
        /// lineNumber is an index into _vyherneKombinacie, not a payline; the payline comes from
        /// winLine._lineNumber. The previous line's animations are cleared first, so only one line
        /// shows at a time.
        /// </summary>
        private void AnimateWinLine(int lineNumber)
        {
            this.ClearWinlines();
            ChipRunnerWinLineVo winLine = this._vyherneKombinacie[lineNumber];
            if (winLine._lineNumber == 0
                && (winLine._symbolType == 9 || winLine._symbolType == 8))
            {
                this._ChipRunnerLineSelector.ShowAnimation();
            }

            for (var i = 0; i < winLine._items.Count; i++)
            {
                // Each cell gets its own position on the line and the line's length.
                winLine._items[i].Animate(winLine._symbolType, i, winLine._items.Count);
            }

            List<Vector3> linePath = new List<Vector3>();

            // The highlight runs from half an item width left of the Valec1 cell, through the
            // three cell positions, to half a width right of the Valec3 cell. The offset is scaled
            // by the canvas scale to match world positions; for example, width 218 at scale X 0.5
            // gives an offset of 54.5.
            Vector3 a = this.Valec1._valecItems[this.Lines[winLine._lineNumber].Path[0] + 1].Item.transform.position;
            Vector3 b = this.Valec2._valecItems[this.Lines[winLine._lineNumber].Path[1] + 1].Item.transform.position;
            Vector3 c = this.Valec3._valecItems[this.Lines[winLine._lineNumber].Path[2] + 1].Item.transform.position;

            Vector3 start = a + Vector3.Scale(new Vector3(-this._itemWidth / 2f, 0, 0),
                new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));
            Vector3 end = c + Vector3.Scale(new Vector3(this._itemWidth / 2f, 0, 0),
                new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));
            linePath.Add(start);
            linePath.Add(a);
            linePath.Add(b);
            linePath.Add(c);
            linePath.Add(end);

            this.HighlightLine.AddLine(linePath, this.Lines[winLine._lineNumber].Color, 6);

            // CurrentWin grows line by line with the same per-line truncation as CalculateWin, so
            // over a full sequence it gains exactly TotalWin.
            if (this.IsCountingWin)
            {
                this.CurrentWin += (long)(this.Bet * (double)(decimal)winLine._betWinMultiplier);
                this.ListaBot.RefreshWin();
                this.ListaBot.AnimationWinPlay(lineNumber, this._vyherneKombinacie.Count, this.TotalWinMultiplier);
            }
        }

        private void CountBetMultiplierInWinline(ChipRunnerWinLineVo winline)
        {
            int outputMultiplier = 0;
            // A type outside 1–9 keeps the multiplier 0, so its line adds nothing to TotalWin.
            switch (winline._symbolType)
            {
                case 1:
                case 2:
                    outputMultiplier = 8;
                    break;
                case 3:
                    outputMultiplier = 12;
                    break;
                case 4:
                    outputMultiplier = 16;
                    break;
                case 5:
                    outputMultiplier = 20;
                    break;
                case 6:
                    outputMultiplier = 40;
                    break;
                case 7:
                    outputMultiplier = 60;
                    break;
                case 8:
                case 9:
                    outputMultiplier = 2;
                    break;
            }

            winline._betWinMultiplier = outputMultiplier;
        }

        /// <inheritdoc />
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            // winAnimationSequenceWasKilled marks a sequence that ended early, and it also blocks
            // the auto-spin restart below.
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            this.WinAnimationSequence = null;
            this.ListaBot.AnimationWinStop();
            this.AfterEverySpinActions(this._isChipChance, false, winAnimationSequenceWasKilled);
            // The collect-or-gamble prompt plays only for a plain win with no popup type set. With
            // a chip chance the prompt waits for FeatureGameComplete.
            if (this.IsWin && this.WinPopupType == null && !this._isChipChance)
            {
                SoundManager.PlaySFX(
                    this.ListaBot.RiskButton.gameObject,
                    SoundModel.Instance.SlotRiskGame.CollectOrGamble,
                    true,
                    0);
                this.ListaBot.RiskButton.CanBlink = true;
            }

            if (this._isChipChance)
            {
                // Auto-spin is stopped before the feature game. FeatureGameComplete restarts it
                // only if IsWaitingToStartAutoSpin is set.
                this.StopAutoSpin(this.IsAutoSpin);
                this.ChipRunnerFeatureGameScript.StartFeatureGame();
            }

            // Cleared before ZobrazVyherneKombinacieFinalClear, which passes this flag to
            // SetIsDisabled, so the cells end up with false.
            this.IsCountingWin = false;
            this.RefreshTimeScale();
            this.ZobrazVyherneKombinacieFinalClear();
            if (this.IsAutoSpin && !this._isChipChance && !winAnimationSequenceWasKilled)
            {
                // The next auto-spin goes through SpinButtonClick, so its interactable and state
                // checks apply.
                this.SpinButtonClick();
            }
        }

        /// <summary>
        /// Indices 0–4 are visited on every reel, so each reel must hold at least five items.
        /// </summary>
        private void ZobrazVyherneKombinacieFinalClear()
        {
            this.ClearWinlines();
            foreach (var valec in this.Cylinders)
            {
                for (int i = 0; i < 5; i++)
                {
                    valec._valecItems[i].Item.GetComponent<ChipRunnerValecItemScript>().SetIsDisabled(this.IsCountingWin);
                }
            }
        }

        private void ClearWinlines()
        {
            // Stops every found line's cells, not only the line on screen, and then removes all
            // highlight lines.
            foreach (var winline in this._vyherneKombinacie)
            {
                foreach (var item in winline._items)
                {
                    item.StopAnimation();
                }
            }

            this.HighlightLine.ClearLines();
        }

        /// <summary>
        /// Called by ChipRunnerFeatureGame after the claim has added the wheel prize to CurrentWin.
        /// AfterEverySpinActions receives the flag before it is reset, and the controls disabled in
        /// PrepareRiskButton are then restored.
        /// </summary>
        public void FeatureGameComplete()
        {
            this.AfterEverySpinActions(
                this._isChipChance,
                this._isChipChance, false);
            this._isChipChance = false;
            this.ListaBot.RefreshWin();
            this.ListaBot.RiskButton.SetActiveRiskButton(true);
            this.ListaBot.RiskButton.SetInteractableRiskButton(true);
            this.ListaBot.SpinButtonScript.SpinButton.interactable = true;
            // TotalWin is the reel total, and the wheel prize does not change it. After a chip
            // chance, payline 0 alone pays 2 × bet, so this holds for any positive bet.
            if (this.TotalWin > 0)
            {
                SoundManager.PlaySFX(
                    this.ListaBot.RiskButton.gameObject,
                    SoundModel.Instance.SlotRiskGame.CollectOrGamble,
                    true,
                    0);
                this.ListaBot.RiskButton.CanBlink = true;
            }

            if (this.IsWaitingToStartAutoSpin)
            {
                this.StartAutoSpin();
            }
        }
    }
}
