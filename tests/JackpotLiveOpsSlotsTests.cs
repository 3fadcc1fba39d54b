using System;
using System.Linq;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.jackpot;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.app.screens.slotGamesScroller;
using Assets.Main.src.app.screens.specialOffer.popUp;
using Assets.Main.src.app.screens.winPopup;
using Assets.Main.src.game;
using Assets.Main.src.game.engines.angel;
using Assets.Main.src.game.engines.devil;
using Assets.Main.src.game.engines.Social;
using Assets.Main.src.game.engines.sizzlingJackpot;
using Assets.NordeDor.Unity.Framework.MonoBehaviours;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>SizzlingJackpot and the live-ops slots on the data that their levels ship.</summary>
    public class JackpotLiveOpsSlotsTests : IDisposable
    {
        public void Dispose() { EngineLoop.Reset(); }

        /// <summary>Times in the live-ops events of Devil and Angel (LiveOpsConfig's schedule).</summary>
        internal static readonly DateTime Devil = new DateTime(2040, 1, 8, 12, 0, 0), Angel = new DateTime(2040, 1, 12, 12, 0, 0);

        /// <summary>Taps SizzlingJackpot's lobby tile and plays the minor jackpot from its entry popup, at the bet that the popup sets.</summary>
        internal static SizzlingJackpotEngine OpenSizzlingJackpot()
        {
            EngineLoop.RunInput(() => GameBoot.Tiles().First(t => t._SlotId == SlotsFactory.SlotDefSizzlingJackpot)._PlayButton.CLICK.Dispatch());
            GameBoot.Until(() => GameBoot.IsShown<EnterToJackpotPopupView>(), 3f, "jackpot entry");
            GameHost.Program.Wait(1f);
            GameBoot.Click("PlayMinorButton");
            return Shown<SizzlingJackpotEngine>();
        }

        /// <summary>Sets the clock to a time IN the live-ops event of a slot and taps the event's tile in the lobby.</summary>
        internal static T OpenLiveOps<T>(DateTime inEvent) where T : LevelEngine
        {
            LiveOpsJobsTests.SetClock(inEvent);
            EngineLoop.RunInput(() => LiveOpsJobsTests.LiveOpsTile()._PlayButton.CLICK.Dispatch());
            return Shown<T>();
        }

        static T Shown<T>() where T : LevelEngine
        {
            GameBoot.Until(() => GameBoot.IsShown<LevelScreenView>(), 5f, "level");
            GameHost.Program.Wait(1f);
            // Devil's rules show on the first open of a session.
            if (GameBoot.IsShown<EnterToDevilView>()) GameBoot.Click("OkeyButton");
            return Assert.IsType<T>(LevelScreenView.Instance.CurrentLevelEngine);
        }

        /// <summary>A player well into the game: the spins at the bet that a level takes from a new player's credits bring no level-up reward into the credits checked.</summary>
        static void StartPlayer()
        {
            GameBoot.StartToMainMenu();
            UserModel.Instance.UserProfileVo.PlayerLevel = 30;
        }

        /// <summary>Presses spin as the player does and runs until the spin has ended, collecting a big win's popup and closing a level-up on the way
        /// (a mega win counts for 6 s and then shows each of its lines for 3 s).</summary>
        static void Spin(LevelEngine engine)
        {
            bool ended = false;
            Action end = () => ended = true;
            engine.OnSpinEnd.AddListener(end);
            EngineLoop.RunInput(engine.SpinButtonClick);
            GameBoot.Until(() =>
            {
                var popup = ScreenHolder.Instance._openedPopups.Select(p => p.Screen).FirstOrDefault(s => s != null && s.name.EndsWith("WinPopup(Clone)"));
                if (popup != null) GameHost.Program.Run("click " + popup.name + "/CollectButton");
                return ended;
            }, 60f, "spin end");
            engine.OnSpinEnd.RemoveListener(end);
            if (GameBoot.RunUntil(() => GameBoot.IsShown<LevelUpPopupView>(), 0.5f)) GameBoot.Click("CloseButton");
        }

        /// <summary>Presses spin until a spin wins, taking Devil's duel as the player does on the way; the reels show one of the level's
        /// shipped outcomes (jackpot symbols aside), and collecting the win adds the bet times that outcome's multiplier to the credits.</summary>
        static void SpinUntilAWinPaysWhatTheReelsShow(LevelEngine engine)
        {
            ProfileHelper.AddSoftCurrency(100 * engine.Bet, "SHOP");
            for (int spin = 0; spin < 80; spin++)
            {
                Spin(engine);
                if (GameBoot.IsShown<DevilPlayView>())
                {
                    GameBoot.Click("PlayButton");
                    GameBoot.Until(() => GameHost.Program.Run("click OkButton").StartsWith("clicked"), 30f, "duel result");
                }
                if (engine.TotalWin == 0) continue;
                var reels = engine.Cylinders().SelectMany(c => c._valecItems.Skip(1).Take(3)).Select(i => i._type).ToList();
                var outcome = Assert.Single(engine.SlotData.WinPrototypes, p => p.SymbolTypes.Select((s, i) => reels[i] == s || reels[i] < 0).All(x => x));
                Assert.Equal(outcome.BetWinMultiplier, engine.TotalWinMultiplier);
                long before = ProfileHelper.GetSoftCurrency();
                GameBoot.Collect(engine);
                Assert.Equal(before + (long)(engine.Bet * outcome.BetWinMultiplier), ProfileHelper.GetSoftCurrency());
                return;
            }
            Assert.Fail("no win in 80 spins");
        }

        [Fact]
        public void SizzlingJackpotFromItsTileSpinsToAShippedWinAndPaysIt()
        {
            StartPlayer();
            var engine = OpenSizzlingJackpot();
            Assert.Equal(AllDefinitions.Economy.GetBetsConfigList(SlotsFactory.SlotDefSizzlingJackpot)[0].MinBet, engine.Bet);
            SpinUntilAWinPaysWhatTheReelsShow(engine);
        }

        [Fact]
        public void DevilFromItsLiveOpsTileSpinsToAShippedWinAndPaysIt()
        {
            // A returning player who has had the shop's bonus: the tutorials that come first when credits run out are behind them.
            BonusShopJobsTests.StartPastTheWelcomeBonus(profile => profile.ShopBonusCollected = 1);
            UserModel.Instance.UserProfileVo.PlayerLevel = 30;
            // The schedule runs Devil, Angel and Social for 72 hours each: Devil from 8 January 2040, 8:00.
            var engine = OpenLiveOps<DevilEngine>(Devil);
            SpinUntilAWinPaysWhatTheReelsShow(engine);
            // Out of credits, a spin offers the Devil's own deal: the plain one half the time, else the gold one.
            ProfileHelper.SetSoftCurrency(0);
            EngineLoop.RunInput(engine.SpinButtonClick);
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<SpecialOfferDevilView>() || GameBoot.IsShown<SpecialOfferDevilGoldView>(), 3f), GameHost.Program.Screen());
        }

        [Fact]
        public void AngelFromItsLiveOpsTileSpinsToAShippedWinAndPaysIt()
        {
            StartPlayer();
            SpinUntilAWinPaysWhatTheReelsShow(OpenLiveOps<AngelEngine>(Angel));
        }

        [Fact]
        public void SocialFromItsLiveOpsTileJoinsATournamentSpinsToAShippedWinPaysItAndListsThePlayer()
        {
            StartPlayer();
            // The schedule runs the Social event from 5 January 2040, 8:00, for 72 hours.
            LiveOpsJobsTests.SetClock(new DateTime(2040, 1, 6, 12, 0, 0));
            EngineLoop.RunInput(() => LiveOpsJobsTests.LiveOpsTile()._PlayButton.CLICK.Dispatch());
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<SocialSelectionPopupView>(), 5f));
            var popup = (SocialSelectionPopupView)ScreenHolder.Instance.GetScreenById<SocialSelectionPopupView>().Screen;
            var rows = popup.TournamentListTransform.GetComponentsInChildren<TournamentItemScript>();
            Assert.Equal(new[] { "JUNIOR", "NOVICE", "VETERAN" }, rows.Select(r => GameBoot.Field<Text>(r, "CaptionText").text));
            // The selection's ticks start the finished tournaments anew, the first for a random part of its half hour, the
            // others for all of it; the player joins the second.
            Assert.True(LiveOpsJobsTests.RunWall(() => TimeManager.Instance.IsRunning(SocialManager.Instance().GetTargetTimerId(rows[1].GetMyType())), 15f));
            GameBoot.Click("TournamentListTransform/TournamentItemGO(Clone)/SelectorButton#2");
            var engine = Shown<SocialEngine>();
            Assert.Contains(engine.Bet, SocialManager.Instance().GetBetList(SocialDefinitions.ETournamentType.NOVICE));
            SpinUntilAWinPaysWhatTheReelsShow(engine);
            // The table, which the tournament's ticks redraw, lists the player.
            var table = GameBoot.Field<Transform>(engine.GetComponent<SocialGUI>(), "ListTransform");
            Assert.True(LiveOpsJobsTests.RunWall(() => table.GetComponentsInChildren<PlayerDataItemScript>().Any(r => GameBoot.Field<Text>(r, "NickText").text == OponentsHelper.Instance().GetPlayerName()), 10f));
        }
    }
}
