using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.components;
using Assets.Main.src.app.components.ride;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game.common;
using Assets.Main.src.game.components.simulator;
using Assets.DORDELIX;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Assets.Main.src.game.engines.lucky
{
    /// <summary>
    /// Level engine for this slot: it overrides the base spin, fill, evaluate and show steps, and
    /// adds the feature-spin round with pinned scatters.
    /// </summary>
    public class LuckyEngine : LevelEngine
    {
        /// <summary>
        /// The five reels, left to right. Valec1 takes prototype symbols 0–3, Valec2 takes 4–7, and
        /// so on up to Valec5 with 16–19; line evaluation reads them in this order.
        /// </summary>
        public ValecScript Valec1;
        public ValecScript Valec2;
        public ValecScript Valec3;
        public ValecScript Valec4;
        public ValecScript Valec5;

        /// <summary>
        /// Item height passed to every reel's Init, together with a count of 4 items.
        /// </summary>
        private const int _itemHeight = 97;

        /// <summary>
        /// Set by SpocitajScatter when at least three scatters are visible, and cleared in
        /// PadliScatters. While it is true, buttons are disabled, TryShowLevelUp returns false, and
        /// ShowWinCombinationsComplete calls SpinButtonClick again.
        /// </summary>
        private bool _padliScatters;
        /// <summary>
        /// Target total of scatters for the feature round, drawn in PadliScatters.
        /// GetFeatureGameWinPrototype subtracts the scatters already pinned to work out how many
        /// are still to be added.
        /// </summary>
        private int _maxScatters;

        public LuckyFeautureGamesWindowsScript LuckyFeautureGamesWindowsScript;
        public LuckyFreeSpinScript LuckyFreeSpinScript;

        private const float RESPIN_TIME = 2f;

        /// <summary>
        /// Frame moved horizontally over a reel whose stop is delayed, and hidden again when any
        /// reel finishes.
        /// </summary>
        public GameObject ValecFrame;

        /// <summary>
        /// Horizontal size used by AnimateWinLine to extend the drawn line half an item beyond the
        /// outer reels.
        /// </summary>
        private int _itemWidth = 150;
        /// <summary>
        /// Win entries from the latest evaluation. It is replaced at the start of CalculateWin and
        /// read by the highlight, animation, clear and feature-pay steps.
        /// </summary>
        public List<LuckyWinLineVo> _vyherneKombinacie = new List<LuckyWinLineVo>();

        /// <summary>
        /// Both are reset whenever the frame is moved to a new reel.
        /// </summary>
        public PointsMove PointsMove1;
        public PointsMove PointsMove2;

        /// <summary>
        /// Filled by YoloCombinations with the 30 subsets of reel numbers 1–5 that have one to four
        /// members.
        /// </summary>
        private List<List<int>> _combinations;

        /// <summary>
        /// Feature spins left. CountBetMultiplierInWinline sets it to 10, 15 or 20 for 3, 4 or 5
        /// scatters, and Spin decrements it once per feature spin. When it is 0 or less during a
        /// feature spin, the round ends.
        /// </summary>
        public int _featureSpins { get; set; }

        /// <summary>
        /// Builds the reel list before base.Init, so Cylinders is already filled for any reel loop
        /// that runs from there, such as the listener loop in InitValce.
        /// </summary>
        public override void Init()
        {
            base.Cylinders = new List<ValecScript>
            {
                this.Valec1,
                this.Valec2,
                this.Valec3,
                this.Valec4,
                this.Valec5
            };

            // Moves the free-spin counter, then the feature windows, to the end of their sibling
            // order, so the windows draw above the counter; the windows start hidden.
            this.LuckyFreeSpinScript.transform.SetAsLastSibling();
            this.LuckyFeautureGamesWindowsScript.transform.SetAsLastSibling();
            this.LuckyFeautureGamesWindowsScript.HideAll();

            SoundManager.Play(SoundModel.Instance.Soundtrack.SoundtrackUnicorn, true, 1.5f);

            base.Init();
        }

        /// <summary>
        /// Spin and risk buttons stay disabled while a spin, auto spin, win, feature spin or
        /// pending scatter trigger is active.
        /// </summary>
        protected override bool GetIsButtonsDisabled()
        {
            return this.IsSpinning || this.IsAutoSpin || this.IsWin || this.IsFeatureSpin || this._padliScatters;
        }

        /// <summary>
        /// Any open feature window is closed after the base risk handling.
        /// </summary>
        protected override void RiskButtonClick()
        {
            base.RiskButtonClick();
            this.LuckyFeautureGamesWindowsScript.HideAll();
        }

        /// <summary>
        /// One click handler with several roles. During win counting or reel movement it only
        /// speeds things up. With a win or pending scatters it either collects or continues the
        /// feature flow. Otherwise it starts a normal spin.
        /// </summary>
        public override void SpinButtonClick()
        {
            base.SpinButtonClick();

            // The base handler may already have disabled the button, and in that case nothing else
            // happens.
            if (!base.ListaBot.SpinButtonScript.SpinButton.interactable)
                return;

            if (this.IsCountingWin)
            {
                // A second press speeds up the win presentation only once its sequence has run at
                // least 0.21 seconds.
                if (this.WinAnimationSequence != null && this.WinAnimationSequence.Elapsed(true) >= 0.21f)
                {
                    this.RefreshTimeScale(true);
                }
                return;
            }

            if (this.IsSpinning)
            {
                // Pressing while the reels move speeds them up only if the stop sequence has not
                // reached its end.
                if (this.SpinSequence.Elapsed(true) < this.SpinSequence.Duration(true))
                {
                    this.RefreshTimeScale(true);
                }
                return;
            }

            this.LuckyFeautureGamesWindowsScript.HideAll();

            // Collect case: an ordinary win with no pending scatters, or a feature round whose
            // spins are used up. Every other case here is a pending scatter trigger or a feature
            // spin with spins left.
            if (this.IsWin || this._padliScatters)//win - spravit collect
            {
                if ((!this.IsFeatureSpin && !this._padliScatters) || (this.IsFeatureSpin && this._featureSpins <= 0 && !this._padliScatters))
                {
                    base.ListaBot.ShowWinAnimation();
                }
                else
                {
                    // Before continuing, the risk button is silenced and deactivated and IsWin is
                    // cleared, so the next step does not show a collect state.
                    SoundManager.StopSFXObject(base.ListaBot.RiskButton.gameObject);
                    this.ListaBot.RiskButton.CanBlink = false;
                    this.ListaBot.RiskButton.SetActiveRiskButton(false);
                    this.IsWin = false;
                    // Pending scatters open the feature window first; otherwise the next feature
                    // spin starts.
                    if (this._padliScatters)
                    {
                        this.PadliScatters();
                    }
                    else
                    {
                        this.Spin();
                    }
                }
            }
            else
            {
                this.Spin();//spin
            }
        }

        /// <summary>
        /// Starts the feature round. It shows the feature window and disables the spin button,
        /// which ShowFeatureSpinsWindowComplete2 enables again. It then draws how many scatters the
        /// round should end with.
        /// </summary>
        private void PadliScatters()
        {
            this.LuckyFeautureGamesWindowsScript.ShowFeatureSpinsWindow();

            base.ListaBot.SpinButtonScript.SpinButton.interactable = false;

            // Random.Range on integers excludes the upper bound, so 20 spins give 15–18, 15 spins
            // give 13–18 and other counts give 11–18.
            if (this._featureSpins >= 20)
            {
                _maxScatters = Random.Range(15, 19);
            }
            else if (this._featureSpins >= 15)
            {
                _maxScatters = Random.Range(13, 19);
            }
            else
            {
                _maxScatters = Random.Range(11, 19);
            }

            // Clearing the flag here sends the next accepted click to Spin instead of back into
            // this method.
            this._padliScatters = false;
            this.LuckyFreeSpinScript.SetSpins(_featureSpins);
        }

        /// <summary>
        /// Starts a spin. Feature spins skip base.Spin and pick their outcome directly through
        /// ProcessWin. Both paths then rotate all reels and schedule their staggered stops.
        /// </summary>
        public override bool Spin()
        {
            if (this._featureSpins > 0)
            {
                this.LuckyFeautureGamesWindowsScript.HideAll();
                this.IsFeatureSpin = true;
                this.IsSpinning = true;

                // ProcessWin runs before the decrement, so GetFeatureGameWinPrototype still counts
                // the current spin. For example, with 10 left it plans for 10, and the counter
                // then shows 9.
                this.ProcessWin();

                this._featureSpins--;

                this.LuckyFreeSpinScript.SetSpins(_featureSpins);
                this.OnSpinStart.Dispatch(SpinType.FeaturedSpin);
            }
            else
            {
                // A normal spin goes through base.Spin; if that returns false, the reels never
                // start and the method returns false.
                if (!base.Spin())
                {
                    return false;
                }
                this.IsFeatureSpin = false;
            }

            this.RefreshButtons();

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.SpinButton);

            // Every reel gets the same value; the actual stop times come from the callbacks below.
            var rotateTime = 13;
            this.Valec1.Rotate(rotateTime);
            this.Valec2.Rotate(rotateTime);
            this.Valec3.Rotate(rotateTime);
            this.Valec4.Rotate(rotateTime);
            this.Valec5.Rotate(rotateTime);

            float delay = 0;

            // Stop schedule: reel 1 stops at 0.8 s and each later reel 0.2 s after the previous
            // one. Two more seconds are added before reel n when LastPrototype parameter n is
            // positive. For example, with only parameter 3 set, the reels stop at 0.8, 1.0, 3.2,
            // 3.4 and 3.6 s.
            this.SpinSequence = DOTween.Sequence();
            this.SpinSequence.SetId(TweensId);

            delay += 0.8f;
            this.SpinSequence.InsertCallback(delay, () => Valec1.Stop());
            delay += 0.2f;
            if (LastPrototype.GetParameter(2) > 0)
            {
                delay += 2f; //dotacia
            }
            this.SpinSequence.InsertCallback(delay, () => Valec2.Stop());
            delay += 0.2f;
            if (LastPrototype.GetParameter(3) > 0)
            {
                delay += 2f; //dotacia
            }
            this.SpinSequence.InsertCallback(delay, () => Valec3.Stop());
            delay += 0.2f;
            if (LastPrototype.GetParameter(4) > 0)
            {
                delay += 2f; //dotacia
            }
            this.SpinSequence.InsertCallback(delay, () => Valec4.Stop());
            delay += 0.2f;
            if (LastPrototype.GetParameter(5) > 0)
            {
                delay += 2f; //dotacia
            }
            this.SpinSequence.InsertCallback(delay, () => Valec5.Stop());

            return true;
        }

        /// <summary>
        /// Always sets the frame's visibility. Only when a reel is passed does it move the frame to
        /// that reel's x position, keeping y and z, and reset both point movers.
        /// </summary>
        private void ShowValecFrame(bool show, ValecScript valec = null)
        {
            this.ValecFrame.SetActive(show);
            if (valec != null)
            {
                this.ValecFrame.transform.position = new Vector3(valec.gameObject.transform.position.x, this.ValecFrame.transform.position.y, this.ValecFrame.transform.position.z);

                this.PointsMove1.Reset();
                this.PointsMove2.Reset();
            }
        }

        /// <summary>
        /// Listener for every reel's rotation-finished signal. It hides the frame, then handles the
        /// reel that just stopped. Scatters among that reel's four prototype symbols play a sound.
        /// If the next reel's stop was delayed, a sound plays on that reel, all reels speed up and
        /// the frame moves over it. The fifth reel ends the spin.
        /// </summary>
        private void SpinValecSequenceComplete(ValecScript valec)
        {
            this.OnValecSpinComplete(valec);
            this.ShowValecFrame(false);

            if (valec == this.Valec1)
            {
                // Reel 1 covers prototype indexes 0–3; each later reel covers the next block of
                // four, up to 16–19 for reel 5.
                if (LastPrototype.SymbolTypes[0] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[1] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[2] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[3] == (int)Symbol.Type.Scatter)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksPadlaKnihaLine1);
                }
                // Checks the same parameter index Spin used to delay reel 2, so the frame and
                // speed-up match the longer wait.
                if (LastPrototype.GetParameter(2) > 0)
                {
                    SoundManager.PlaySFX(Valec2.gameObject, SoundModel.Instance.SlotUnicorn.LuckyLuckValecDotacanie);
                    this.IncreaseReelSpeed();
                    this.ShowValecFrame(true, this.Valec2);
                }
            }

            if (valec == this.Valec2)
            {
                if (LastPrototype.SymbolTypes[4] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[5] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[6] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[7] == (int)Symbol.Type.Scatter)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksPadlaKnihaLine2);
                }
                if (LastPrototype.GetParameter(3) > 0)
                {
                    SoundManager.PlaySFX(Valec3.gameObject,SoundModel.Instance.SlotUnicorn.LuckyLuckValecDotacanie);
                    this.IncreaseReelSpeed();
                    this.ShowValecFrame(true, this.Valec3);
                }
            }
            if (valec == this.Valec3)
            {
                if (LastPrototype.SymbolTypes[8] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[9] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[10] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[11] == (int)Symbol.Type.Scatter)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksPadlaKnihaLine3);
                }
                if (LastPrototype.GetParameter(4) > 0)
                {
                    SoundManager.PlaySFX(Valec4.gameObject, SoundModel.Instance.SlotUnicorn.LuckyLuckValecDotacanie);
                    this.IncreaseReelSpeed();
                    this.ShowValecFrame(true, this.Valec4);
                }
            }

            if (valec == this.Valec4)
            {
                if (LastPrototype.SymbolTypes[12] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[13] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[14] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[15] == (int)Symbol.Type.Scatter)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksPadlaKnihaLine4);
                }
                if (LastPrototype.GetParameter(5) > 0)
                {
                    SoundManager.PlaySFX(Valec5.gameObject, SoundModel.Instance.SlotUnicorn.LuckyLuckValecDotacanie);
                    this.IncreaseReelSpeed();
                    this.ShowValecFrame(true, this.Valec5);
                }
            }
            if (valec == this.Valec5)
            {
                if (LastPrototype.SymbolTypes[16] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[17] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[18] == (int)Symbol.Type.Scatter || LastPrototype.SymbolTypes[19] == (int)Symbol.Type.Scatter)
                {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksPadlaKnihaLine5);
                }
                // OnSpinComplete is reached only from the fifth reel's signal, so evaluation waits
                // for the last reel.
                this.OnSpinComplete();
            }
        }

        /// <summary>
        /// Time scale is reset before the win evaluation builds its animation. IsSpinning is
        /// cleared afterwards, so RefreshButtons sees the IsCountingWin and IsWin values set during
        /// CalculateWin.
        /// </summary>
        private void OnSpinComplete()
        {
            this.RefreshTimeScale(false);

            this.CalculateWin();

            this.IsSpinning = false;

            this.RefreshButtons();
        }

        /// <summary>
        /// Adds 4 to the speed of every reel, stopped or not, and is not reset here. Two delayed
        /// reels in one spin therefore add 8 in total.
        /// </summary>
        private void IncreaseReelSpeed()
        {
            foreach (ValecScript valec in Cylinders)
            {
                valec._speed += 4;
            }
        }

        /// <summary>
        /// Alternative fill: each reel gets a six-symbol strip with a 60 percent change chance. One
        /// set of four idle symbols is built and passed to all five reels.
        /// </summary>
        private void NaplnValceDebug()
        {
            List<int> valecSymbols = new List<int>();
            this._prewRandomType = this.GetRandomTypeNonScatter();
            var vvstavitScatter = 60;

            for (int i = 0; i < 6; i++)
            {
                valecSymbols.Add(this.GetRandomSelectedType(valecSymbols, vvstavitScatter));
            }
            this.Valec1._rotateItemsTypes = valecSymbols;

            valecSymbols = new List<int>();
            for (int i = 0; i < 6; i++)
            {
                valecSymbols.Add(this.GetRandomSelectedType(valecSymbols, vvstavitScatter));
            }
            this.Valec2._rotateItemsTypes = valecSymbols;

            valecSymbols = new List<int>();
            for (int i = 0; i < 6; i++)
            {
                valecSymbols.Add(this.GetRandomSelectedType(valecSymbols, vvstavitScatter));
            }
            this.Valec3._rotateItemsTypes = valecSymbols;

            valecSymbols = new List<int>();
            for (int i = 0; i < 6; i++)
            {
                valecSymbols.Add(this.GetRandomSelectedType(valecSymbols, vvstavitScatter));
            }
            this.Valec4._rotateItemsTypes = valecSymbols;

            valecSymbols = new List<int>();
            for (int i = 0; i < 6; i++)
            {
                valecSymbols.Add(this.GetRandomSelectedType(valecSymbols, vvstavitScatter));
            }
            this.Valec5._rotateItemsTypes = valecSymbols;

            List<int> staticsIdle = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                staticsIdle.Add(this.GetRandomSelectedType(staticsIdle, 10));
            }
            this.Valec1.SetLastItems(staticsIdle);
            this.Valec2.SetLastItems(staticsIdle);
            this.Valec3.SetLastItems(staticsIdle);
            this.Valec4.SetLastItems(staticsIdle);
            this.Valec5.SetLastItems(staticsIdle);
        }

        /// <summary>
        /// Each reel is set up with the same item prefab, height and a count of 4.
        /// SpinValecSequenceComplete is subscribed to each reel in Cylinders, so Cylinders must
        /// already be filled.
        /// </summary>
        protected override void InitValce(bool isGeneratorMode = false)
        {
            this.Valec1.Init("ValecItems/LuckyValecItem", LuckyEngine._itemHeight, 4);
            this.Valec2.Init("ValecItems/LuckyValecItem", LuckyEngine._itemHeight, 4);
            this.Valec3.Init("ValecItems/LuckyValecItem", LuckyEngine._itemHeight, 4);
            this.Valec4.Init("ValecItems/LuckyValecItem", LuckyEngine._itemHeight, 4);
            this.Valec5.Init("ValecItems/LuckyValecItem", LuckyEngine._itemHeight, 4);

            foreach (ValecScript valec in Cylinders)
            {
                valec.SignalRotationFinished.AddListener(this.SpinValecSequenceComplete);
            }
        }

        /// <summary>
        /// With about 90 percent chance (Random.value above 0.1) it seeds the next strip with type
        /// 9; otherwise the type carried over from the previous strip stays.
        /// </summary>
        private void NaplnaPrewWild()
        {
            if (Random.value > 0.1f)
            {
                this._prewRandomType = 9;
            }
        }

        /// <summary>
        /// Fills each reel with a 40-symbol strip shown while spinning. It also gives each reel its
        /// own four idle symbols, which ProcessWin replaces whenever it applies a prototype.
        /// </summary>
        protected override void NaplnValce()
        {
            List<int> valecSymbols = new List<int>();
            int velkost = 40;

            this.NaplnaPrewWild();
            int tmpChange = 10;
            // A coin flip per reel picks the change chance. At 10, about nine of ten symbols
            // repeat the one before them and form long runs; at 60, the strip varies more.
            if (Random.value > 0.5f)
            {
                tmpChange = 60;
            }
            else
            {
                tmpChange = 10;
            }
            for (int i = 0; i < velkost; i++)
            {
                valecSymbols.Add(this.GetRandomSelectedType(valecSymbols, tmpChange));
            }
            this.Valec1._rotateItemsTypes = valecSymbols;

            valecSymbols = new List<int>();
            this.NaplnaPrewWild();
            if (Random.value > 0.5f)
            {
                tmpChange = 60;
            }
            else
            {
                tmpChange = 10;
            }
            for (int i = 0; i < velkost; i++)
            {
                valecSymbols.Add(this.GetRandomSelectedType(valecSymbols, tmpChange));
            }
            this.Valec2._rotateItemsTypes = valecSymbols;

            valecSymbols = new List<int>();
            this.NaplnaPrewWild();
            if (Random.value > 0.5f)
            {
                tmpChange = 60;
            }
            else
            {
                tmpChange = 10;
            }

            for (int i = 0; i < velkost; i++)
            {
                valecSymbols.Add(this.GetRandomSelectedType(valecSymbols, tmpChange));
            }
            this.Valec3._rotateItemsTypes = valecSymbols;

            valecSymbols = new List<int>();
            this.NaplnaPrewWild();
            if (Random.value > 0.5f)
            {
                tmpChange = 60;
            }
            else
            {
                tmpChange = 10;
            }
            for (int i = 0; i < velkost; i++)
            {
                valecSymbols.Add(this.GetRandomSelectedType(valecSymbols, tmpChange));
            }
            this.Valec4._rotateItemsTypes = valecSymbols;

            valecSymbols = new List<int>();
            this.NaplnaPrewWild();
            if (Random.value > 0.5f)
            {
                tmpChange = 60;
            }
            else
            {
                tmpChange = 10;
            }
            for (int i = 0; i < velkost; i++)
            {
                valecSymbols.Add(this.GetRandomSelectedType(valecSymbols, tmpChange));
            }
            this.Valec5._rotateItemsTypes = valecSymbols;

            // Idle lists use the default 10 percent change chance. _prewRandomType keeps chaining
            // from the last strip symbol.
            List<int> staticsIdle = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                staticsIdle.Add(this.GetRandomSelectedType(staticsIdle));
            }
            this.Valec1.SetLastItems(staticsIdle);

            staticsIdle = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                staticsIdle.Add(this.GetRandomSelectedType(staticsIdle));
            }
            this.Valec2.SetLastItems(staticsIdle);

            staticsIdle = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                staticsIdle.Add(this.GetRandomSelectedType(staticsIdle));
            }
            this.Valec3.SetLastItems(staticsIdle);

            staticsIdle = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                staticsIdle.Add(this.GetRandomSelectedType(staticsIdle));
            }
            this.Valec4.SetLastItems(staticsIdle);

            staticsIdle = new List<int>();
            for (int i = 0; i < 4; i++)
            {
                staticsIdle.Add(this.GetRandomSelectedType(staticsIdle));
            }
            this.Valec5.SetLastItems(staticsIdle);
        }

        /// <summary>
        /// Decides the outcome of the coming spin. It refills the strips first, then picks a
        /// prototype and copies its 20 symbol types onto the reels as their final visible items.
        /// </summary>
        public override void ProcessWin()
        {
            RideHelper.RecountGameSessionBeforeSpin();
            this.NaplnValce(); // pre random symboly

            WinPrototypeVo pProto;
            if (this._featureSpins > 0)
            {
                pProto = this.GetFeatureGameWinPrototype();
            }
            else
            {
                // Normal spins ask the brain for a prototype based on bet, currency and level. The
                // later checks can override it in order: the preset WinPrototype, then the two
                // test flags, where the last one set wins.
                pProto = BrainScript.Instance.GetWinPrototypeBeforeSpin(Bet, "Levels/Lucky", ProfileHelper.GetSoftCurrency(), ProfileHelper.GetPlayerLevel());
                if (LevelEngineBoss.Instance.WinPrototype != null)
                {
                    pProto = LevelEngineBoss.Instance.WinPrototype;
                }
                //debug feature
                if (LevelEngineBoss.Instance.TestZadelFeatureGame)
                {
                    // Test flag that forces a feature-game prototype for the current level prefab.
                    pProto = BrainScript.Instance.GetFeatureGamePrototypeByLevelPrefabId(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId);
                }
                // Test flag for a chosen multiplier. If that value is not in the level's wanted
                // multipliers, the first listed one is used instead and the allowed values are
                // logged joined by semicolons.
                if (LevelEngineBoss.Instance.TestZadelNasobok)
                {
                    var n = LevelEngineBoss.Instance._testNasobok;
                    var possibleNasobky = WinPrototypes.Instance.SlotsData[LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId].SlotStettings.WantedMulitpliers;
                    if (possibleNasobky.IndexOf(n) == -1)
                    {
                        n = possibleNasobky[0];
                        var nasobky = string.Join(";", possibleNasobky.Select(x => x.ToString()).ToArray());
                        Debug.LogError(LevelScreenView.Instance._CurrentSlotsDefinition._LevelPrefabId + " nema taky nasoobok definovany! su definovane tieto:" + nasobky);
                    }

                    pProto = WinPrototypes.Instance.GetRandomByWinMultiplier(n, "Levels/Lucky");
                }
            }

            // A null prototype or one with fewer than 20 symbols is ignored. The reels then keep
            // the random idle symbols from NaplnValce, and LastPrototype keeps its previous value.
            if (pProto != null && pProto.SymbolTypes.Count >= 20)
            {
                // symboly na valciach
                Valec1.SetLastItems(pProto.SymbolTypes.GetRange(0, 4).ToList());
                Valec2.SetLastItems(pProto.SymbolTypes.GetRange(4, 4).ToList());
                Valec3.SetLastItems(pProto.SymbolTypes.GetRange(8, 4).ToList());
                Valec4.SetLastItems(pProto.SymbolTypes.GetRange(12, 4).ToList());
                Valec5.SetLastItems(pProto.SymbolTypes.GetRange(16, 4).ToList());
                LastPrototype = pProto;
            }
        }

        /// <summary>
        /// Builds a feature-spin prototype. It fills 20 random types from 1–9, marks it as a
        /// feature game, and adds new scatters only on positions that do not already hold a pinned
        /// scatter.
        /// </summary>
        private WinPrototypeVo GetFeatureGameWinPrototype()
        {
            var proto = new WinPrototypeVo { IsWin = true };
            proto.SetParameter(PrototypeConsts.IS_FEATURE_GAME, 1);//feature game
            for (var i = 0; i < 20; i++)
            {
                proto.SymbolTypes.Add(this.GetRandomTypeNonScatter());
            }
            var aktualneScatters = new List<int>();

            // Flattens the pinned static items of all reels in Cylinders order into a list where a
            // scatter is kept and anything else becomes 0. Position 4*i+j matches reel i, slot j
            // when each reel has four static items.
            for (int i = 0; i < this.Cylinders.Count; i++)
            {
                for (int j = 0; j < Cylinders[i]._staticItems.Count; j++)
                {
                    if (Cylinders[i]._staticItems[j]._type == (int)Symbol.Type.Scatter)
                    {
                        aktualneScatters.Add((int)Symbol.Type.Scatter);
                    }
                    else
                    {
                        aktualneScatters.Add(0);
                    }
                }
            }

            var fillScatterCountInLine = 0;
            // Scatters still needed to reach _maxScatters; a negative result adds none.
            var zostavaScatterov = this._maxScatters - aktualneScatters.Count(x => x == (int)Symbol.Type.Scatter);
            // At 8 or more spins left, 0–2 scatters are added. From 3 to 7, the remainder is
            // spread over the spins above two by integer division and capped at the remainder. At
            // exactly 3, everything that remains is added. At 2 or fewer, a 49/51 draw adds 0 or
            // 1. For example, a target of 14 with 8 pinned and 5 spins left gives 6/3 = 2.
            if (this._featureSpins > 2)
            {
                if (this._featureSpins >= 8)
                {
                    fillScatterCountInLine = Random.Range(0, 3);
                }
                else
                {
                    fillScatterCountInLine = zostavaScatterov / (this._featureSpins - 2);
                }
                if (fillScatterCountInLine > zostavaScatterov)
                {
                    fillScatterCountInLine = zostavaScatterov;
                }
                if (this._featureSpins == 3)
                {
                    fillScatterCountInLine = zostavaScatterov;
                }
            }
            else
            {
                if (Random.Range(0, 100) > 50)
                {
                    fillScatterCountInLine = 0;
                }
                else
                {
                    fillScatterCountInLine = 1;
                }
            }

            // Each new scatter starts at a random position and walks forward, wrapping to the
            // start, until it reaches a slot without a scatter. That slot is marked in both lists
            // so the next pick skips it.
            for (int i = 0; i < fillScatterCountInLine; i++)
            {
                var random = Random.Range(0, aktualneScatters.Count);

                while (aktualneScatters[random] == (int)Symbol.Type.Scatter)
                {
                    random++;

                    if (random >= aktualneScatters.Count)
                    {
                        random = 0;
                    }
                }

                proto.SymbolTypes[random] = (int)Symbol.Type.Scatter;
                aktualneScatters[random] = (int)Symbol.Type.Scatter;
            }

            return proto;
        }

        /// <summary>
        /// Last type produced by GetRandomSelectedType. It is shared across reels and idle lists,
        /// so each draw continues from the one before.
        /// </summary>
        private int _prewRandomType = 9;

        /// <summary>
        /// Repeats the previous type unless a roll from 0–99 falls below pravdepodobnostZmeny, in
        /// which case it draws from 1–10. A scatter is redrawn from GetRandomLowType while the list
        /// already holds one, so each list gets at most one scatter. The result becomes the seed
        /// for the next call.
        /// </summary>
        private int GetRandomSelectedType(List<int> valecSymbols, int pravdepodobnostZmeny = 10)
        {
            int ret = this._prewRandomType;

            if (Random.Range(0, 100) < pravdepodobnostZmeny)
            {
                ret = this.GetRandomType();
            }

            bool b = true;
            while (b && ret == (int)Symbol.Type.Scatter)
            {
                b = false;
                foreach (int item in valecSymbols)
                {
                    if (item == (int)Symbol.Type.Scatter)
                    {
                        b = true;
                        ret = this.GetRandomLowType();
                    }
                }
            }

            this._prewRandomType = ret;
            return ret;
        }

        private int GetRandomType()
        {
            // Integer Random.Range excludes the upper bound, so this returns 1–10.
            return Random.Range(1, 11);
        }

        private int GetRandomTypeNonScatter()
        {
            // Returns 1–9.
            return Random.Range(1, 10);
        }

        private int GetRandomLowType()
        {
            // Returns 1–8.
            return Random.Range(1, 9);
        }

        /// <summary>
        /// Normal spins rebuild the win list from paylines and scatters, fix the lines that start
        /// with wilds, price every entry and sum the wins. Feature spins skip this and go straight
        /// to the presentation, which pins scatters and pays them.
        /// </summary>
        protected override void CalculateWin()
        {
            this.IsCountingWin = true;

            this._vyherneKombinacie = new List<LuckyWinLineVo>();

            if (!this.IsFeatureSpin)
            {
                this.Spocitaj5Lines();
                this.SpocitajScatter();
                this.FixAndRecountMultipliers();
                base.TotalWin = 0;
                base.TotalWinMultiplier = 0;

                // Entries with symbol type 10 are left out of the total. For example, with Bet 100
                // and line multipliers 0.2 and 0.5, TotalWin is 20 + 50 = 70 and
                // TotalWinMultiplier is 0.7.
                foreach (LuckyWinLineVo vo in this._vyherneKombinacie)
                {
                    if (vo._symbolType != 10)
                    {
                        base.TotalWin += (long)(Bet * (double)(decimal)vo._betWinMultiplier);
                        base.TotalWinMultiplier += vo._betWinMultiplier;
                    }
                }

                this.IsWin = this.TotalWin > 0;

                base.CalculateWin();
            }
            else
            {
                this.ShowWinCombinations();
            }
        }

        protected override void ShowBigWinAnimationsOnItems()
        {
            foreach (LuckyWinLineVo winLine in this._vyherneKombinacie)
            {
                foreach (LuckyValecItemScript item in winLine._items)
                {
                    item.AnimateBigFlare();
                    item.AnimateCorner();
                }
            }
        }

        /// <summary>
        /// Pays the pinned scatters during the feature round. It collects every pinned scatter and
        /// prices them with the scatter table. CurrentWin is set, not added to, at Bet times that
        /// multiplier. For example, 7 pinned scatters at Bet 100 give 6 × 100 = 600. The OnWin
        /// event carries TotalWin and TotalWinMultiplier as they currently stand.
        /// </summary>
        private void RefreshFeatureWin()
        {
            LuckyWinLineVo winline = new LuckyWinLineVo();
            winline._lineNumber = -1;
            winline._symbolType = (int)Symbol.Type.Scatter;
            winline._wildCountFromStart = 0;

            foreach (ValecScript valec in Cylinders)
            {
                for (int j = 0; j < valec._staticItems.Count(); j++)
                {
                    if (valec._staticItems[j]._type == (int)Symbol.Type.Scatter)
                    {
                        winline._items.Add(valec._staticItems[j].Item.GetComponent<LuckyValecItemScript>());
                    }
                }
            }

            // Only three or more pinned scatters are kept as an entry for highlighting; the payout
            // below is computed either way.
            if (winline._items.Count >= 3)
            {
                this._vyherneKombinacie.Add(winline);
            }

            this.CountScatterMultiplierInWinline(winline);

            base.CurrentWin = (long)(Bet * (double)(decimal)winline._betWinMultiplier);

            OnWin.Dispatch(new WinInfo( TotalWin, TotalWinMultiplier,WinInfo.Type.Feature));

            base.ListaBot.RefreshWin(true);
        }

        /// <summary>
        /// Final tally at the end of the feature round. Pinned scatters are collected as in
        /// RefreshFeatureWin but priced by CountBetMultiplierInWinline: 3–5 pay 0 and set
        /// _featureSpins and call OnFeatureGameStart, while 6–20 pay 5× to 50×. TotalWin is
        /// replaced with the result, and it finishes through ShowWinCombinationsComplete.
        /// </summary>
        private void SpocitajFeatureWin()
        {
            LuckyWinLineVo winline = new LuckyWinLineVo();
            winline._lineNumber = -1;
            winline._symbolType = (int)Symbol.Type.Scatter;
            winline._wildCountFromStart = 0;

            foreach (ValecScript valec in Cylinders)
            {
                for (int j = 0; j < valec._staticItems.Count(); j++)
                {
                    if (valec._staticItems[j]._type == (int)Symbol.Type.Scatter)
                    {
                        winline._items.Add(valec._staticItems[j].Item.GetComponent<LuckyValecItemScript>());
                    }
                }
            }

            if (winline._items.Count >= 3)
            {
                this._vyherneKombinacie.Add(winline);
            }
            this.CountBetMultiplierInWinline(winline);

            base.TotalWin = 0;
            base.TotalWinMultiplier = 0;

            base.TotalWin = (long)(Bet * (double)(decimal)winline._betWinMultiplier);
            base.TotalWinMultiplier = winline._betWinMultiplier;

            // A positive total marks the win, puts the spin button in state 3 unless
            // auto-spinning, and activates the risk button.
            if (base.TotalWin > 0)
            {
                this.IsWin = true;
                if (!this.IsAutoSpin)
                {
                    base.ListaBot.SpinButtonScript.SetState(3);
                }
                this.ListaBot.RiskButton.SetActiveRiskButton(true);
            }

            if (this.IsCountingWin)
            {
                base.CurrentWin = (long)(Bet * (double)(decimal)winline._betWinMultiplier);
                base.ListaBot.RefreshWin(true);
            }

            this.ShowWinCombinationsComplete(false);
        }

        /// <summary>
        /// Counts scatters in item indexes 1–4 of every reel, scanning 4 down to 1 and reels left
        /// to right within each index. Three or more become one entry with line number -1 and set
        /// _padliScatters.
        /// </summary>
        private void SpocitajScatter()
        {
            LuckyWinLineVo winline = new LuckyWinLineVo();
            winline._lineNumber = -1;
            winline._symbolType = (int)Symbol.Type.Scatter;
            winline._wildCountFromStart = 0;

            for (int i = 4; i >= 1; i--)
            {
                if (this.Valec1._valecItems[i]._type == (int)Symbol.Type.Scatter)
                {
                    winline._items.Add(this.Valec1._valecItems[i].Item.GetComponent<LuckyValecItemScript>());
                }
                if (this.Valec2._valecItems[i]._type == (int)Symbol.Type.Scatter)
                {
                    winline._items.Add(this.Valec2._valecItems[i].Item.GetComponent<LuckyValecItemScript>());
                }
                if (this.Valec3._valecItems[i]._type == (int)Symbol.Type.Scatter)
                {
                    winline._items.Add(this.Valec3._valecItems[i].Item.GetComponent<LuckyValecItemScript>());
                }
                if (this.Valec4._valecItems[i]._type == (int)Symbol.Type.Scatter)
                {
                    winline._items.Add(this.Valec4._valecItems[i].Item.GetComponent<LuckyValecItemScript>());
                }
                if (this.Valec5._valecItems[i]._type == (int)Symbol.Type.Scatter)
                {
                    winline._items.Add(this.Valec5._valecItems[i].Item.GetComponent<LuckyValecItemScript>());
                }
            }

            if (winline._items.Count >= 3)
            {
                this._vyherneKombinacie.Add(winline);
                this._padliScatters = true;
            }
        }

        /// <summary>
        /// Checks each payline left to right. Items sit at Path[k] + 1 on reel k. The line type is
        /// the first non-wild symbol; if all five are wild, the type is Wild with a count of 5.
        /// Scatter lines are skipped. The longest left-aligned run of that type or wild is
        /// recorded: 5, 4 or 3 items for every type, and 2 items only for Gift.
        /// </summary>
        private void Spocitaj5Lines()
        {
            for (int j = 0; j < this.Lines.Count; j++)
            {
                LuckyValecItemScript valec1 = this.Valec1._valecItems[this.Lines[j].Path[0] + 1].Item.GetComponent<LuckyValecItemScript>();
                LuckyValecItemScript valec2 = this.Valec2._valecItems[this.Lines[j].Path[1] + 1].Item.GetComponent<LuckyValecItemScript>();
                LuckyValecItemScript valec3 = this.Valec3._valecItems[this.Lines[j].Path[2] + 1].Item.GetComponent<LuckyValecItemScript>();
                LuckyValecItemScript valec4 = this.Valec4._valecItems[this.Lines[j].Path[3] + 1].Item.GetComponent<LuckyValecItemScript>();
                LuckyValecItemScript valec5 = this.Valec5._valecItems[this.Lines[j].Path[4] + 1].Item.GetComponent<LuckyValecItemScript>();

                int type;
                int countWildsfromStart = 0;

                var _winline = new LuckyWinLineVo();

                // The count of leading wilds is stored for FixWildsFromStart. For example, Wild
                // Wild X X Y gives type X, two leading wilds and a four-item run.
                if (valec1._type != (int)Symbol.Type.Wild)
                {
                    type = valec1._type;
                    countWildsfromStart = 0;
                }
                else if (valec2._type != (int)Symbol.Type.Wild)
                {
                    type = valec2._type;
                    countWildsfromStart = 1;
                }
                else if (valec3._type != (int)Symbol.Type.Wild)
                {
                    type = valec3._type;
                    countWildsfromStart = 2;
                }
                else if (valec4._type != (int)Symbol.Type.Wild)
                {
                    type = valec4._type;
                    countWildsfromStart = 3;
                }
                else if (valec5._type != (int)Symbol.Type.Wild)
                {
                    type = valec5._type;
                    countWildsfromStart = 4;
                }
                else
                {
                    type = (int)Symbol.Type.Wild;
                    countWildsfromStart = 5;
                }

                if (type == (int)Symbol.Type.Scatter)
                {
                    continue;
                }

                _winline._wildCountFromStart = countWildsfromStart;
                _winline._symbolType = type;
                if ((valec1._type == type || valec1._type == (int)Symbol.Type.Wild) &&
                    (valec2._type == type || valec2._type == (int)Symbol.Type.Wild) &&
                    (valec3._type == type || valec3._type == (int)Symbol.Type.Wild) &&
                    (valec4._type == type || valec4._type == (int)Symbol.Type.Wild) &&
                    (valec5._type == type || valec5._type == (int)Symbol.Type.Wild))
                {
                    _winline._lineNumber = j;
                    _winline._items.Add(valec1);
                    _winline._items.Add(valec2);
                    _winline._items.Add(valec3);
                    _winline._items.Add(valec4);
                    _winline._items.Add(valec5);
                    this._vyherneKombinacie.Add(_winline);
                }
                else if ((valec1._type == type || valec1._type == (int)Symbol.Type.Wild) &&
                         (valec2._type == type || valec2._type == (int)Symbol.Type.Wild) &&
                         (valec3._type == type || valec3._type == (int)Symbol.Type.Wild) &&
                         (valec4._type == type || valec4._type == (int)Symbol.Type.Wild))
                {
                    _winline._lineNumber = j;
                    _winline._items.Add(valec1);
                    _winline._items.Add(valec2);
                    _winline._items.Add(valec3);
                    _winline._items.Add(valec4);
                    this._vyherneKombinacie.Add(_winline);
                }
                else if ((valec1._type == type || valec1._type == (int)Symbol.Type.Wild) &&
                         (valec2._type == type || valec2._type == (int)Symbol.Type.Wild) &&
                         (valec3._type == type || valec3._type == (int)Symbol.Type.Wild))
                {
                    _winline._lineNumber = j;
                    _winline._items.Add(valec1);
                    _winline._items.Add(valec2);
                    _winline._items.Add(valec3);
                    this._vyherneKombinacie.Add(_winline);
                }
                else if ((valec1._type == type || valec1._type == (int)Symbol.Type.Wild) &&
                         (valec2._type == type || valec2._type == (int)Symbol.Type.Wild))
                {
                    if (type == (int)Symbol.Type.Gift)
                    {
                        _winline._lineNumber = j;
                        _winline._items.Add(valec1);
                        _winline._items.Add(valec2);
                        this._vyherneKombinacie.Add(_winline);
                    }
                }
            }
        }

        /// <summary>
        /// Fixing must come before pricing, because the multiplier depends on the final type and
        /// item count. The scatter entry goes through the same pricing and can set _featureSpins
        /// there.
        /// </summary>
        private void FixAndRecountMultipliers()
        {
            foreach (LuckyWinLineVo winline in this._vyherneKombinacie)
            {
                this.FixWildsFromStart(winline);
                this.CountBetMultiplierInWinline(winline);
            }
        }

        /// <summary>
        /// When every item except the last is a leading wild (count minus one equals
        /// _wildCountFromStart) and the type is 1–7, the line is repriced as Wild with its last
        /// item removed. For example, Wild Wild T with T in 1–7 becomes a two-item Wild line, which
        /// pays 0.2.
        /// </summary>
        private void FixWildsFromStart(LuckyWinLineVo winline)
        {
            var defaultType = (int)Symbol.Type.Wild;
            if (winline._items.Count == 3)
            {
                if (winline._wildCountFromStart == 2)
                {
                    //fixnut - odstranit jednu wild kartu, lebo je na konci
                    if (winline._symbolType == 1 || winline._symbolType == 2 || winline._symbolType == 3 || winline._symbolType == 4 || winline._symbolType == 5 || winline._symbolType == 6 || winline._symbolType == 7)
                    {
                        winline._symbolType = defaultType;
                        winline._items.RemoveAt(winline._items.Count - 1);
                    }
                }
            }
            else if (winline._items.Count == 4)
            {
                if (winline._wildCountFromStart == 3)
                {
                    //fixnut - odstranit jednu wild kartu, lebo je na konci
                    if (winline._symbolType == 1 || winline._symbolType == 2 || winline._symbolType == 3 || winline._symbolType == 4 || winline._symbolType == 5 || winline._symbolType == 6 || winline._symbolType == 7)
                    {
                        winline._symbolType = defaultType;
                        winline._items.RemoveAt(winline._items.Count - 1);
                    }
                }
            }
            else if (winline._items.Count == 5)
            {
                if (winline._wildCountFromStart == 4)
                {
                    //fixnut - odstranit jednu wild kartu, lebo je na konci
                    if (winline._symbolType == 1 || winline._symbolType == 2 || winline._symbolType == 3 || winline._symbolType == 4 || winline._symbolType == 5 || winline._symbolType == 6 || winline._symbolType == 7)
                    {
                        winline._symbolType = defaultType;
                        winline._items.RemoveAt(winline._items.Count - 1);
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the multiplier from symbol type and item count; any count not listed gives 0.
        /// For scatters, 3, 4 or 5 items pay nothing but set _featureSpins to 10, 15 or 20 and call
        /// OnFeatureGameStart; 6 to 20 items pay 5 to 50. For example, a four-item Watch line pays
        /// 0.4.
        /// </summary>
        private void CountBetMultiplierInWinline(LuckyWinLineVo winline)
        {
            float multiplier = 0;

            switch (winline._symbolType)
            {
                case (int)Symbol.Type.Cyan:
                case (int)Symbol.Type.Biggest:
                case (int)Symbol.Type.Middle:
                case (int)Symbol.Type.Smallest:
                    if (winline._items.Count == 3)
                    {
                        multiplier = 0.1f;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multiplier = 0.2f;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multiplier = 0.4f;
                    }
                    break;
                case (int)Symbol.Type.Clown_L:
                case (int)Symbol.Type.Clown_P:
                case (int)Symbol.Type.Watch:
                    if (winline._items.Count == 3)
                    {
                        multiplier = 0.2f;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multiplier = 0.4f;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multiplier = 0.8f;
                    }
                    break;
                case (int)Symbol.Type.Gift:
                    if (winline._items.Count == 2)
                    {
                        multiplier = 0.1f;
                    }
                    else if (winline._items.Count == 3)
                    {
                        multiplier = 0.3f;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multiplier = 0.6f;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multiplier = 1.5f;
                    }
                    break;
                case (int)Symbol.Type.Wild:
                    if (winline._items.Count == 2)
                    {
                        multiplier = 0.2f;
                    }
                    else if (winline._items.Count == 3)
                    {
                        multiplier = 0.5f;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multiplier = 1f;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multiplier = 2f;
                    }
                    break;
                case (int)Symbol.Type.Scatter:
                    if (winline._items.Count == 3)
                    {
                        _featureSpins = 10;
                        OnFeatureGameStart();
                    }
                    else if (winline._items.Count == 4)
                    {
                        _featureSpins = 15;
                        OnFeatureGameStart();
                    }
                    else if (winline._items.Count == 5)
                    {
                        _featureSpins = 20;
                        OnFeatureGameStart();
                    }
                    else if (winline._items.Count == 6)
                    {
                        multiplier = 5f;
                    }
                    else if (winline._items.Count == 7)
                    {
                        multiplier = 6f;
                    }
                    else if (winline._items.Count == 8)
                    {
                        multiplier = 7f;
                    }
                    else if (winline._items.Count == 9)
                    {
                        multiplier = 8f;
                    }
                    else if (winline._items.Count == 10)
                    {
                        multiplier = 9f;
                    }
                    else if (winline._items.Count == 11)
                    {
                        multiplier = 10f;
                    }
                    else if (winline._items.Count == 12)
                    {
                        multiplier = 12f;
                    }
                    else if (winline._items.Count == 13)
                    {
                        multiplier = 14f;
                    }
                    else if (winline._items.Count == 14)
                    {
                        multiplier = 16f;
                    }
                    else if (winline._items.Count == 15)
                    {
                        multiplier = 18f;
                    }
                    else if (winline._items.Count == 16)
                    {
                        multiplier = 20f;
                    }
                    else if (winline._items.Count == 17)
                    {
                        multiplier = 25f;
                    }
                    else if (winline._items.Count == 18)
                    {
                        multiplier = 30f;
                    }
                    else if (winline._items.Count == 19)
                    {
                        multiplier = 40f;
                    }
                    else if (winline._items.Count == 20)
                    {
                        multiplier = 50f;
                    }
                    break;
            }
            winline._betWinMultiplier = multiplier;
        }

        /// <summary>
        /// Scatter-only table used by RefreshFeatureWin: 3 items pay 2, rising by 1 up to 10 at 11
        /// items, then by 2 up to 20 at 16 items, then 25, 30, 40 and 50. Any other type gives 0.
        /// </summary>
        private void CountScatterMultiplierInWinline(LuckyWinLineVo winline)
        {
            float multiplier = 0;

            int type = winline._symbolType;
            switch (type)
            {
                case (int)Symbol.Type.Scatter:
                    if (winline._items.Count == 3)
                    {
                        multiplier = 2;
                    }
                    else if (winline._items.Count == 4)
                    {
                        multiplier = 3;
                    }
                    else if (winline._items.Count == 5)
                    {
                        multiplier = 4;
                    }
                    else if (winline._items.Count == 6)
                    {
                        multiplier = 5;
                    }
                    else if (winline._items.Count == 7)
                    {
                        multiplier = 6;
                    }
                    else if (winline._items.Count == 8)
                    {
                        multiplier = 7;
                    }
                    else if (winline._items.Count == 9)
                    {
                        multiplier = 8;
                    }
                    else if (winline._items.Count == 10)
                    {
                        multiplier = 9;
                    }
                    else if (winline._items.Count == 11)
                    {
                        multiplier = 10;
                    }
                    else if (winline._items.Count == 12)
                    {
                        multiplier = 12;
                    }
                    else if (winline._items.Count == 13)
                    {
                        multiplier = 14;
                    }
                    else if (winline._items.Count == 14)
                    {
                        multiplier = 16;
                    }
                    else if (winline._items.Count == 15)
                    {
                        multiplier = 18;
                    }
                    else if (winline._items.Count == 16)
                    {
                        multiplier = 20;
                    }
                    else if (winline._items.Count == 17)
                    {
                        multiplier = 25;
                    }
                    else if (winline._items.Count == 18)
                    {
                        multiplier = 30;
                    }
                    else if (winline._items.Count == 19)
                    {
                        multiplier = 40;
                    }
                    else if (winline._items.Count == 20)
                    {
                        multiplier = 50;
                    }
                    break;
            }

            winline._betWinMultiplier = multiplier;
        }

        /// <summary>
        /// Dims the non-winning items and builds the win presentation as one DOTween sequence that
        /// starts at 0.2 s.
        /// </summary>
        protected override void ShowWinCombinations()
        {
            this.HighlightWinItems();

            this.WinAnimationSequence = DOTween.Sequence();
            this.WinAnimationSequence.SetId(TweensId);

            var delay = 0.2f;
            if (this.IsFeatureSpin)
            {
                delay += 0.2f;
                // Pinning runs on its own sequence; its returned duration pushes the next callback
                // here until the pins and the feature refresh are done.
                delay += this.PinScatters(delay);

                // On the last feature spin, the final tally is scheduled after the pins, while
                // OnFeatureGameEnd runs immediately when the sequence is built.
                if (this.IsFeatureSpin && this._featureSpins <= 0)
                {
                    this.WinAnimationSequence.InsertCallback(delay, () => SpocitajFeatureWin());
                    OnFeatureGameEnd();
                }
                else
                {
                    this.WinAnimationSequence.InsertCallback(delay, () => this.ShowWinCombinationsComplete());
                }
            }
            else
            {
                // Lines are animated 0.5 s apart, then a closing sound is chosen by entry count
                // and the completion is scheduled. For example, 3 entries animate at 0.2, 0.7 and
                // 1.2 s, the sound plays at 1.7 s and completion comes at 2.8 s.
                for (int i = 0; i < _vyherneKombinacie.Count; i++)
                {
                    var tmpI = i;
                    this.WinAnimationSequence.InsertCallback(delay, () => this.AnimateWinLine(tmpI));
                    delay += 0.5f;
                }

                if (this._vyherneKombinacie.Count >= 16)
                {
                    this.WinAnimationSequence.InsertCallback(delay, () => SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinEnd3));
                    delay += 3;
                }
                else if (this._vyherneKombinacie.Count >= 8)
                {
                    this.WinAnimationSequence.InsertCallback(delay, () => SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinEnd2));
                    delay += 2;
                }
                else if (this._vyherneKombinacie.Count >= 3)
                {
                    this.WinAnimationSequence.InsertCallback(delay, () => SoundManager.PlaySFX(SoundModel.Instance.SlotUnicorn.LuckyLuckWinEnd1));
                    delay += 1;
                }
                delay += 0.1f;

                this.WinAnimationSequence.InsertCallback(delay, () => this.ShowWinCombinationsComplete());
            }
        }

        /// <summary>
        /// Does nothing when there are no wins. Otherwise it dims every item on every reel, then
        /// undims the items that belong to any win entry.
        /// </summary>
        private void HighlightWinItems()
        {
            if (this._vyherneKombinacie.Count <= 0)
            {
                return;
            }

            foreach (ValecScript valec in Cylinders)
            {
                foreach (IValecItemScript item in valec._valecItems)
                {
                    item.Item.GetComponent<LuckyValecItemScript>().SetIsDisabled(true);
                }
            }

            for (int i = 0; i < _vyherneKombinacie.Count; i++)
            {
                foreach (LuckyValecItemScript itm in this._vyherneKombinacie[i]._items)
                {
                    itm.SetIsDisabled(false);
                }
            }
        }

        /// <summary>
        /// Shows one win entry at a time: earlier animations and lines are cleared first. Each item
        /// gets its index, the entry size and the line color, or yellow for entries with line
        /// number -1.
        /// </summary>
        private void AnimateWinLine(int lineNumber)
        {
            this.ClearWinlines();

            LuckyWinLineVo winline = this._vyherneKombinacie[lineNumber];

            for (int i = 0; i < winline._items.Count; i++)
            {
                var lineColor = Color.yellow;
                if (winline._lineNumber >= 0)
                {
                    lineColor = this.Lines[winline._lineNumber].Color;
                }
                winline._items[i].Animate(winline._symbolType, i, winline._items.Count, lineColor, lineNumber);
            }

            // For entries other than type 10, a seven-point line is drawn. It runs from half an
            // item width left of reel 1's item, through the five path positions, to half a width
            // right of reel 5's, with the offsets scaled by the canvas scale. The full path is
            // drawn even when fewer reels won.
            if (winline._symbolType != 10)
            {
                List<Vector3> winLine = new List<Vector3>();

                Vector3 valec1Position = this.Valec1._valecItems[this.Lines[winline._lineNumber].Path[0] + 1].Item.transform.position;
                Vector3 valec2Position = this.Valec2._valecItems[this.Lines[winline._lineNumber].Path[1] + 1].Item.transform.position;
                Vector3 valec3Position = this.Valec3._valecItems[this.Lines[winline._lineNumber].Path[2] + 1].Item.transform.position;
                Vector3 valec4Position = this.Valec4._valecItems[this.Lines[winline._lineNumber].Path[3] + 1].Item.transform.position;
                Vector3 valec5Position = this.Valec5._valecItems[this.Lines[winline._lineNumber].Path[4] + 1].Item.transform.position;

                var vector31 = valec1Position + Vector3.Scale(new Vector3(-_itemWidth / 2f, 0f, 0f), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));
                var vector32 = valec5Position + Vector3.Scale(new Vector3(_itemWidth / 2f, 0f, 0f), new Vector3(CanvasScalerCustom.Instance._CanvasScaleX, CanvasScalerCustom.Instance._CanvasScaleY, 0));

                winLine.Add(vector31);
                winLine.Add(valec1Position);
                winLine.Add(valec2Position);
                winLine.Add(valec3Position);
                winLine.Add(valec4Position);
                winLine.Add(valec5Position);
                winLine.Add(vector32);

                this.HighlightLine.AddLine(winLine, Lines[winline._lineNumber].Color, 6);
            }

            // While the win is counting, each line's win is added to CurrentWin as it is shown.
            // With Bet 100 and lines of 0.2 and 0.5, CurrentWin grows by 20 and then by 50.
            if (base.IsCountingWin)
            {
                if (winline._symbolType != 10)
                {
                    base.CurrentWin += (long)(Bet * (double)(decimal)winline._betWinMultiplier);
                }
                base.ListaBot.RefreshWin(true);
                base.ListaBot.AnimationWinPlay(lineNumber, this._vyherneKombinacie.Count, base.TotalWinMultiplier);
            }
        }

        /// <summary>
        /// The level-up display waits while a scatter trigger is pending.
        /// </summary>
        protected override bool TryShowLevelUp()
        {
            if (this._padliScatters)
            {
                return false;
            }
            return base.TryShowLevelUp();
        }

        /// <summary>
        /// Ends the win presentation. It passes the feature and end-of-round flags to
        /// AfterEverySpinActions, offers collect or gamble for ordinary wins without a popup, and
        /// at the end of a feature round shows the final window. It then clears the counting state,
        /// undims the items and may click on automatically.
        /// </summary>
        protected override void ShowWinCombinationsComplete(bool winAnimationSequenceWasKilled = false)
        {
            base.ShowWinCombinationsComplete(winAnimationSequenceWasKilled);
            this.WinAnimationSequence = null;
            base.ListaBot.AnimationWinStop();

            this.AfterEverySpinActions((this.IsFeatureSpin || this._padliScatters), (this.IsFeatureSpin && this._featureSpins <= 0 && !this._padliScatters), winAnimationSequenceWasKilled);
            if (this.IsWin && WinPopupType == null && !this.IsFeatureSpin)
            {
                this.ListaBot.RiskButton.SetActiveRiskButton(true);
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true, 0f, float.MaxValue, float.MaxValue, null, SoundDuckingSetting.DoNotDuck);
                this.ListaBot.RiskButton.CanBlink = true;
            }

            // End of the feature round: the counter hides and the final window shows CurrentWin.
            // Spin and risk interaction stay off until ShowFinalWinWindowComplete turns them back
            // on.
            if (this.IsFeatureSpin && this._featureSpins <= 0 && !this._padliScatters)
            {
                this.LuckyFreeSpinScript.Hide();
                this.ListaBot.RiskButton.SetActiveRiskButton(true);
                this.LuckyFeautureGamesWindowsScript.ShowFinalWinWindow(this.CurrentWin);
                this.PlayFeatureSundtrack(false);

                if (!this.IsAutoSpin)
                {
                    this.ListaBot.SpinButtonScript.SetState(3);
                }
                base.ListaBot.SpinButtonScript.SpinButton.interactable = false;
                this.ListaBot.RiskButton.SetInteractableRiskButton(false);
            }

            this.IsCountingWin = false;

            this.RefreshTimeScale(false);
            // Runs after IsCountingWin is cleared, so every item is undimmed.
            this.ZobrazVyherneKombinacieFinalClear();

            // Auto spins and pending scatters click again, unless the sequence was killed. With
            // _padliScatters set, that click reaches the PadliScatters branch if the spin button
            // is interactable.
            if (this.IsAutoSpin || this._padliScatters)
            {
                if (!winAnimationSequenceWasKilled)
                {
                    this.SpinButtonClick();
                }
            }
        }

        /// <summary>
        /// Stops animations, removes drawn lines and sets the dimmed state of items 0–5 on each
        /// reel from IsCountingWin.
        /// </summary>
        private void ZobrazVyherneKombinacieFinalClear()
        {
            this.ClearWinlines();
            foreach (ValecScript valec in Cylinders)
            {
                for (int j = 0; j < 6; j++)
                {
                    valec._valecItems[j].Item.GetComponent<LuckyValecItemScript>().SetIsDisabled(IsCountingWin);
                }
            }
        }

        /// <summary>
        /// Stops the animation of every item in the current win entries, then removes all drawn
        /// lines.
        /// </summary>
        private void ClearWinlines()
        {
            foreach (LuckyWinLineVo winline in this._vyherneKombinacie)
            {
                foreach (LuckyValecItemScript item in winline._items)
                {
                    item.StopAnimation();
                }
            }

            this.HighlightLine.ClearLines();
        }

        /// <summary>
        /// Schedules a pin for each scatter in item indexes 1–4 on every reel, 0.5 s apart,
        /// starting at delayTotal. If at least one was scheduled, RefreshFeatureWin follows with 1
        /// s more. It returns the added time: two scatters from 0.4 s pin at 0.4 and 0.9, refresh
        /// at 1.4 and return 2.0; no scatters return 0.
        /// </summary>
        private float PinScatters(float delayTotal)
        {
            var delay = delayTotal;
            //piny
            var pinScattersSecuence = DOTween.Sequence();
            pinScattersSecuence.SetId(TweensId);

            foreach (ValecScript valec in Cylinders)
            {
                for (int j = 1; j < 5; j++)
                {
                    if (valec._valecItems[j]._type == (int)Symbol.Type.Scatter)
                    {
                        var valecToPin = valec;
                        var itemToPin = valec._valecItems[j];
                        pinScattersSecuence.InsertCallback(delay, () => PinScatter(valecToPin, itemToPin));
                        delay += 0.5f;
                    }
                }
            }
            if (delay - delayTotal > 0.4f)
            {
                //aktualizuje vyhernu sumu feature spinu
                pinScattersSecuence.InsertCallback(delay, () => RefreshFeatureWin());
                delay += 1;
            }

            return delay - delayTotal;
        }

        /// <summary>
        /// Copies the item into the reel's static items through PinItemToStatic. The moving item
        /// shrinks over 0.2 s, then the pinned copy grows from zero over 0.1 s. Sound and particles
        /// follow at 0.3 s, and the moving item's scale is restored at 0.4 s.
        /// </summary>
        private void PinScatter(ValecScript valec, IValecItemScript valecItemScript)
        {
            var item = valec.PinItemToStatic(valecItemScript);
            item.Item.transform.localScale = Vector3.zero;

            var pinScattersSecuence = DOTween.Sequence();
            pinScattersSecuence.SetId(TweensId);
            pinScattersSecuence.Insert(0, valecItemScript.Item.transform.DOScale(Vector3.zero, 0.2f));
            pinScattersSecuence.Insert(0.2f, item.Item.transform.DOScale(Vector3.one, 0.1f));
            pinScattersSecuence.InsertCallback(0.3f, () => SoundManager.PlaySFX(SoundModel.Instance.SlotBooksOfRa.BooksAnimFeatureDoplnSymbol));
            pinScattersSecuence.InsertCallback(0.3f, () => EffectHelper.Instance.ShowParticlesStarsSmall(valecItemScript.Item.transform.position));
            pinScattersSecuence.InsertCallback(0.4f, () => valecItemScript.Item.transform.localScale = Vector3.one);
        }

        /// <summary>
        /// Continues after the feature window: shows the counter, switches to the feature
        /// soundtrack, pins the scatters that triggered the round, and calls
        /// ShowFeatureSpinsWindowComplete2 once the pins are done.
        /// </summary>
        public void ShowFeatureSpinsWindowComplete()
        {
            this.LuckyFreeSpinScript.Show();
            this.PlayFeatureSundtrack(true);
            this.LuckyFeautureGamesWindowsScript.HideAll();

            var delay = this.PinScatters(0);

            var playSpecialAnimation = DOTween.Sequence();
            playSpecialAnimation.SetId(TweensId);
            playSpecialAnimation.InsertCallback(delay, () => this.ShowFeatureSpinsWindowComplete2());
        }

        /// <summary>
        /// Enables the spin button again after PadliScatters disabled it; auto spin starts the
        /// first feature spin right away.
        /// </summary>
        public void ShowFeatureSpinsWindowComplete2()
        {
            base.ListaBot.SpinButtonScript.SpinButton.interactable = true;

            if (this.IsAutoSpin)
            {
                SpinButtonClick();
            }
        }

        /// <summary>
        /// True loops the feature soundtrack; false restores the level soundtrack.
        /// </summary>
        private void PlayFeatureSundtrack(bool canPlay)
        {
            if (canPlay)
            {
                SoundManager.Play(SoundModel.Instance.Soundtrack.FeatureGameSoundtrack, true, 1.5f);
            }
            else
            {
                LevelScreenView.Instance.PlaySoundTrack();
            }
        }

        /// <summary>
        /// Closes the feature round: clears IsFeatureSpin, hides the windows, enables the buttons
        /// again and offers collect or gamble when TotalWin is positive. The pinned scatters are
        /// then written back to the reels and the static items are cleared.
        /// </summary>
        public void ShowFinalWinWindowComplete()
        {
            this.IsFeatureSpin = false;
            this.LuckyFreeSpinScript.Hide();
            this.LuckyFeautureGamesWindowsScript.HideAll();
            this.ListaBot.SpinButtonScript.SpinButton.interactable = true;
            this.ListaBot.RiskButton.SetInteractableRiskButton(true);

            if (base.TotalWin > 0)
            {
                this.ListaBot.RiskButton.SetActiveRiskButton(true);
                SoundManager.PlaySFX(ListaBot.RiskButton.gameObject, SoundModel.Instance.SlotRiskGame.CollectOrGamble, true, 0f, float.MaxValue, float.MaxValue, null, SoundDuckingSetting.DoNotDuck);
                this.ListaBot.RiskButton.CanBlink = true;
            }

            foreach (ValecScript valec in Cylinders)
            {
                for (int i = 0; i < 4; i++)
                {
                    // Static item i maps to visible item i + 1. The static flag is switched on
                    // only around SetType.
                    if (valec._staticItems[i]._type == (int)Symbol.Type.Scatter)
                    {
                        valec._valecItems[i + 1].SetIsStatic(true);
                        valec._valecItems[i + 1].SetType((int)Symbol.Type.Scatter);
                        valec._valecItems[i + 1].SetIsStatic(false);
                    }
                }

                valec.ClearStaticItems();
            }

            if (this.IsAutoSpin)
            {
                this.SpinButtonClick();
            }
        }

        /// <summary>
        /// Fills _combinations with every subset of reels 1–5 that has one to four members, listed
        /// by size and then in ascending order.
        /// </summary>
        private void YoloCombinations()
        {
            this._combinations = new List<List<int>>();
            this._combinations.Add(new List<int> { 1 });
            this._combinations.Add(new List<int> { 2 });
            this._combinations.Add(new List<int> { 3 });
            this._combinations.Add(new List<int> { 4 });
            this._combinations.Add(new List<int> { 5 });

            this._combinations.Add(new List<int> { 1, 2 });
            this._combinations.Add(new List<int> { 1, 3 });
            this._combinations.Add(new List<int> { 1, 4 });
            this._combinations.Add(new List<int> { 1, 5 });
            this._combinations.Add(new List<int> { 2, 3 });
            this._combinations.Add(new List<int> { 2, 4 });
            this._combinations.Add(new List<int> { 2, 5 });
            this._combinations.Add(new List<int> { 3, 4 });
            this._combinations.Add(new List<int> { 3, 5 });
            this._combinations.Add(new List<int> { 4, 5 });

            this._combinations.Add(new List<int> { 1, 2, 3 });
            this._combinations.Add(new List<int> { 1, 2, 4 });
            this._combinations.Add(new List<int> { 1, 2, 5 });
            this._combinations.Add(new List<int> { 1, 3, 4 });
            this._combinations.Add(new List<int> { 1, 3, 5 });
            this._combinations.Add(new List<int> { 1, 4, 5 });
            this._combinations.Add(new List<int> { 2, 3, 4 });
            this._combinations.Add(new List<int> { 2, 3, 5 });
            this._combinations.Add(new List<int> { 2, 4, 5 });
            this._combinations.Add(new List<int> { 3, 4, 5 });

            this._combinations.Add(new List<int> { 1, 2, 3, 4 });
            this._combinations.Add(new List<int> { 1, 2, 3, 5 });
            this._combinations.Add(new List<int> { 1, 2, 4, 5 });
            this._combinations.Add(new List<int> { 1, 3, 4, 5 });
            this._combinations.Add(new List<int> { 2, 3, 4, 5 });
        }

        /// <summary>
        /// Returns the same clip that Init starts.
        /// </summary>
        public override AudioClip GetSoundtrack()
        {
            return SoundModel.Instance.Soundtrack.SoundtrackUnicorn;
        }
    }
}
