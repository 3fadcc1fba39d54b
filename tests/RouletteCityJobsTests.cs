/*
 * Runs the live game through its real input path to check the roulette table and the city builder
 * end to end. Each test first boots with GameBoot to the main menu or as a returning player, then
 * opens a screen through a lobby tap or a named click. It acts through taps and clicks and asserts
 * on game objects, local-storage saves and currency balances. The static helpers stack on each
 * other: Input and Tap push one event through EngineLoop and then run one frame of Program.FRAME.
 * OpenRoulette, OpenCity and ShopItem wait with GameBoot.RunUntil until their view is shown, and
 * SpinRedAndBlack, TapBuilding and Repair build on those. Game time moves only through RunFrame
 * and Program.Wait, so a single RunFrame call can jump hours ahead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils.storage;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app;
using Assets.Main.src.app.screens.cityBuilder;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.storage;
using Assets.Main.src.app.screens.cityBuilder.view;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.screens.cityBuilder.popUp.shop;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.roullete;
using Assets.Main.src.app.screens.roullete.quest.system;
using Assets.Main.src.app.screens.slotGamesScroller;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.utils;
using GameHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Roulette (bets, spin and pay-out, quests) and the city builder.
    public class RouletteCityJobsTests
    {
        /// <summary>Runs INPUT on the loop as a tap does, rethrows what it throws, then runs a frame.</summary>
        static void Input(Action input)
        {
            // The lambda catches what INPUT throws and stores it here, so the failure is raised
            // below on the test's own call, wrapped with the thrown exception kept as
            // InnerException.
            Exception error = null;
            EngineLoop.RunInput(() => { try { input(); } catch (Exception ex) { error = ex; } });
            if (error != null) throw new Exception("input failed", error);
            // Running one frame after the input lets the handlers' effects land before the caller
            // asserts on them.
            EngineLoop.RunFrame(Program.FRAME);
        }

        /// <summary>A tap on a collider: OnMouseDown then OnMouseUp, as the engine sends them.</summary>
        static void Tap(SaveMouseDown target)
        {
            // SendMouseTap delivers the press and the release to the target's GameObject. The
            // frame that follows lets the tap's handlers run.
            EngineLoop.SendMouseTap(target.gameObject);
            EngineLoop.RunFrame(Program.FRAME);
        }

        /// <summary>
        /// The button is looked up again on every read, so after a screen change it returns the
        /// button of the table now open. The FindActive result is used without a null check, so
        /// this throws when no active spin button exists.
        /// </summary>
        static SaveMouseDown SpinButton => Program.FindActive("spinButtonSaveMouseDown").GetComponent<SaveMouseDown>();

        /// <summary>Taps the lobby tile of SLOTID and waits until its roulette table is open.</summary>
        static RouletteEngine OpenRoulette(string slotId = "SlotRoulette")
        {
            // Searches the children of every root for the lobby tile whose _SlotId matches. First
            // throws when no such tile exists, which fails the test. Callers pass "SlotRoulette"
            // (the default) or "SlotRouletteLiveOps".
            var tile = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<SlotGameItem>()).First(t => t._SlotId == slotId);
            Tap(tile._PlayButton);
            // The wait needs both the level screen shown and the static RouletteEngine.Roulette
            // set, with up to 5 seconds allowed. Program.Screen() becomes the failure message, and
            // the 2-second wait after it gives the table more frames before the test uses it.
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<LevelScreenView>() && RouletteEngine.Roulette != null, 5f), Program.Screen());
            Program.Wait(2f);
            return RouletteEngine.Roulette;
        }

        /// <summary>Taps the table's place that covers NUMBERS, as the host's click does.</summary>
        static void TapTable(RouletteEngine roulette, params int[] numbers)
        {
            // Matches a bet place whose connections equal NUMBERS element by element and in the
            // same order, then clicks that place by name. For example, TapTable(r, 17) hits the
            // place whose connections are exactly {17}. First throws if no place matches.
            GameBoot.Click(roulette.betOperations.betPlaces.First(p => p.connections.SequenceEqual(numbers)).name);
        }

        [Fact]
        public void Roulette_PlaceBets()
        {
            GameBoot.StartToMainMenu();
            var roulette = OpenRoulette();
            var bets = roulette.betOperations;
            // Every tap stakes the selected chip's value, so each expected total below is a
            // multiple of chip.
            long chip = roulette.chipsConfig.GetSelectedChip().value;
            // Before any spin on this table there is no saved bet, so the last-bet button is
            // disabled.
            Assert.False(Program.FindActive("lastBetButton").GetComponent<Button>().interactable);

            // Spin on an empty table only places the first chip on black.
            Tap(SpinButton);
            Assert.Equal(chip, bets.totalBet);
            // This uses reference equality on connections: the matched place must hold the very
            // collection that RouletteDefinitions.black holds, not just the same numbers.
            Assert.Equal(chip, bets.betPlaces.Single(p => p.connections == RouletteDefinitions.black).totalBet);

            // Two taps on 17 add two chips to the one already on black, giving 3 * chip in total.
            // The place named "17" then holds two chip objects.
            TapTable(roulette, 17);
            TapTable(roulette, 17);
            Program.Wait(1f);
            Assert.Equal(3 * chip, bets.totalBet);
            Assert.Equal(2, bets.betPlaces.Single(p => p.name == "17").chips.Count);

            // Revert removes only the latest chip, so 3 chips become 2. Clear then empties every
            // place's bets and disables the clear button.
            GameBoot.Click("revertButton");
            Assert.Equal(2 * chip, bets.totalBet);
            GameBoot.Click("clearButton");
            Assert.Equal(0, bets.totalBet);
            Assert.All(bets.betPlaces, p => Assert.Empty(p.bets));
            Assert.False(Program.FindActive("clearButton").GetComponent<Button>().interactable);
        }

        [Fact]
        public void Roulette_SpinAndPayOut()
        {
            GameBoot.StartToMainMenu();
            var roulette = OpenRoulette();
            var bets = roulette.betOperations;
            // The balance is read before any chip is placed, so the expected balances below can be
            // traced from it.
            long chip = roulette.chipsConfig.GetSelectedChip().value, before = ProfileHelper.GetSoftCurrency();
            // Clicks by object name: "17" is the single-number place and "red" is the red place,
            // so two chips are staked.
            GameBoot.Click("17");
            GameBoot.Click("red");
            Assert.Equal(2 * chip, bets.totalBet);

            // The stake is taken when the spin starts, so the balance drops by 2 * chip at once.
            // Mouse events stay disabled while the spin runs. The wait ends when input is back and
            // the table's bets are cleared, with up to 30 seconds allowed.
            GameBoot.Click("spinButtonSaveMouseDown");
            Assert.Equal(before - 2 * chip, ProfileHelper.GetSoftCurrency());
            Assert.True(roulette.IsMouseEventsDisabled);
            Assert.True(GameBoot.RunUntil(() => !roulette.IsMouseEventsDisabled && bets.totalBet == 0, 30f), Program.Screen());

            // The result is read from the first active Text under lastNumbers that is not the
            // template, and parsed as an int.
            int number = int.Parse(Program.FindActive("lastNumbers").GetComponentsInChildren<Text>().First(t => t.gameObject.activeSelf && t.name != "numberTemplate").text);
            // A number pays 35:1 and red 1:1, each with its stake back.
            long win = (number == 17 ? 36 * chip : 0) + (RouletteDefinitions.red.Contains(number) ? 2 * chip : 0);
            // Worked example: if the ball lands on 17, win is 36 * chip, plus 2 * chip if 17 is in
            // RouletteDefinitions.red. If it lands on some other red number, win is 2 * chip and
            // the balance returns to before.
            Program.Wait(2f);
            Assert.Equal(before - 2 * chip + win, ProfileHelper.GetSoftCurrency());
            // Last bets are saved under a fixed key as a list of histories. Two entries, each
            // holding one bet, match the two chips placed.
            var saved = LocalStorage.Load<List<BetOperations.LocalStorageSaveBetsHistory>>("RouletteEngineLastBetsSaveId");
            Assert.Equal(new[] { 1, 1 }, saved.Select(s => s.lastbets.Count));
            // Once a last bet is saved, the last-bet button is enabled.
            Assert.True(Program.FindActive("lastBetButton").GetComponent<Button>().interactable);
        }

        /// <summary>Places a chip on red and one on black, spins, and waits until the table is open again.</summary>
        static long SpinRedAndBlack(RouletteEngine roulette)
        {
            // Red and black are tapped with their full number lists, and ToArray gives TapTable
            // arrays to compare. The total is captured before the spin because the table clears it
            // once the spin ends.
            TapTable(roulette, RouletteDefinitions.red.ToArray());
            TapTable(roulette, RouletteDefinitions.black.ToArray());
            long bet = roulette.betOperations.totalBet;
            Tap(SpinButton);
            Assert.True(GameBoot.RunUntil(() => !roulette.IsMouseEventsDisabled && roulette.betOperations.totalBet == 0, 30f), Program.Screen());
            // The six extra seconds give the frames after the spin time to run before the caller
            // reads saved data.
            Program.Wait(6f);
            return bet;
        }

        [Fact]
        public void Roulette_Quests()
        {
            GameBoot.StartToMainMenu();
            // The level is written straight into the profile before the table opens. All quest
            // tests here set level 12 before opening the LiveOps table.
            UserModel.Instance.UserProfileVo.PlayerLevel = 12;
            var roulette = OpenRoulette("SlotRouletteLiveOps");
            var quests = roulette.rouletteQuestSystem;
            Assert.True(quests.IsInitialized);
            Assert.Equal(3, quests.data.activeQuests.Count);
            // The static flag stays false even though this table was opened from the LiveOps tile.
            Assert.False(RouletteEngine.IsLiveOps);

            long bet = SpinRedAndBlack(roulette);
            // Quest data is saved per table under "RouletteQuests_" plus the slot id. Since the
            // game was freshly booted, its totalBet equals exactly this spin's stake.
            var saved = LocalStorage.Load<RouletteQuestSystemData>("RouletteQuests_SlotRouletteLiveOps");
            Assert.Equal(bet, saved.totalBet);
            Assert.True(saved.activeQuests[0].Progress > 0);

            // Five quests done reach the first reward (20 %); the table reads the saved progress when it opens again.
            saved.questsCompleted = 5;
            // totalBet is overwritten as well. The edited data is saved before leaving the table,
            // because only reopening it makes the table load the save.
            saved.totalBet = 100000;
            LocalStorage.Save(saved, "RouletteQuests_SlotRouletteLiveOps");
            GameBoot.Click("BackButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 5f), Program.Screen());
            roulette = OpenRoulette("SlotRouletteLiveOps");
            long before = ProfileHelper.GetSoftCurrency();
            // Claim and then collect pay the reward, with waits between them so the popups can
            // appear.
            GameBoot.Click("claimButton");
            Program.Wait(5f);
            GameBoot.Click("collectButton");
            Program.Wait(3f);
            // The reward reached with five quests is worth 5000 soft currency.
            Assert.Equal(before + 5000, ProfileHelper.GetSoftCurrency());
            // After collecting, currentReward is saved back as 0.
            Assert.Equal(0, LocalStorage.Load<RouletteQuestSystemData>("RouletteQuests_SlotRouletteLiveOps").currentReward);
        }

        /// <summary>Presses the main menu's city button and waits until the city screen is shown.</summary>
        static CityBuilderGameLogic OpenCity()
        {
            // The button is clicked by name, and one extra second passes after the screen shows.
            // The method returns the singleton CityBuilderGameLogic.Instance.
            GameBoot.Click("_CityButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<CityBuilderScreenView>(), 5f), Program.Screen());
            Program.Wait(1f);
            return CityBuilderGameLogic.Instance;
        }

        [Fact]
        public void City_Open()
        {
            GameBoot.StartToMainMenu();
            var city = OpenCity();
            var state = UserModel.Instance.UserProfileVo.CityBuilderState;
            // Both id lists are sorted before comparing, so order does not matter. Equal lengths
            // also mean no saved building is missing from the scene or shown twice.
            Assert.Equal(state._BuildingVOs.Select(b => b.UniqId).OrderBy(x => x), city._CityBuilderScene._Building.Select(b => b._UniqId).OrderBy(x => x));
            var bank = city._CityBuilderScene._Building.Single(b => b._UniqId == "BuildingBank-1");
            // The bank sits directly under the scene's first layer.
            Assert.Same(city._CityBuilderScene._Layers[0].transform, bank.transform.parent);
            // The x position is compared to 3 decimal places.
            Assert.Equal(21.0000153f, bank.transform.localPosition.x, 3);

            GameBoot.Click("_BackButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 5f), Program.Screen());
        }

        /// <summary>Opens the city shop from the city screen and returns the shop item of DEFINITIONID.</summary>
        static CityShopItem ShopItem(string definitionId)
        {
            // The shop button is clicked through a "parent/child" path. Single throws unless
            // exactly one item for DEFINITIONID is shown, so the shop must be on a tab that lists
            // it.
            GameBoot.Click("_ShopButton/Button");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<CityShopPopUpView>(), 5f), Program.Screen());
            return Program.FindActive("_ScrollContainer").GetComponentsInChildren<CityShopItem>().Single(i => i._BuildingDefinitionId == definitionId);
        }

        [Fact]
        public void City_BuyAndPlaceBuilding()
        {
            GameBoot.StartToMainMenu();
            UserModel.Instance.UserProfileVo.PlayerLevel = 16;
            ProfileHelper.AddCurrencyById(1, 1000);
            double extra = ProfileHelper.GetCurrencyById(1, false);
            var city = OpenCity();
            var state = UserModel.Instance.UserProfileVo.CityBuilderState;
            int count = state._BuildingVOs.Count;
            // The price in currency 1 is read from the definition before buying, for the balance
            // checks after acceptance.
            var price = BuildingFactory.GetDefinition<BuildingDefinition>("BuildingWildWest").GetBuildingPrice().CurrencyGetValue(1);

            // Each sub-category button of the buildings menu shows that category's buildings, the Western ones last.
            var shop = ShopItem("BuildingWildWest").GetComponentInParent<CityShopPopUpView>();
            // Categories are listed in the same order as the submenu's children. The loop clicks
            // from the last index down, so the Western tab (index 0) is clicked last and stays
            // shown for the buy below.
            var categories = new[] { BuildingDefinition.Category.BuildingWestern, BuildingDefinition.Category.BuildingAmusement, BuildingDefinition.Category.BuildingChinatown,
                BuildingDefinition.Category.BuildingFuturistic, BuildingDefinition.Category.BestOf, BuildingDefinition.Category.DecorationDefault };
            for (int i = categories.Length - 1; i >= 0; i--)
            {
                GameBoot.Click("Buildingssubmenu/" + shop.MenuParent.Find("Buildingssubmenu").GetChild(i).name);
                var shown = Program.FindActive("_ScrollContainer").GetComponentsInChildren<CityShopItem>().Select(item => item._BuildingDefinitionId);
                // Each tab must list exactly the definitions of its category that have _ShowInShop
                // set, ordered by _UnlockOnPlayerLevel.
                Assert.Equal(BuildingFactory.GetDefinitions<BuildingDefinition>().Where(d => d._Category == categories[i] && d._ShowInShop).OrderBy(d => d._UnlockOnPlayerLevel).Select(d => d._BuildingDefinitionId), shown);
            }

            // Buying closes the shop and enters preview. The new VO is already added (count + 1),
            // but currency 1 is not yet charged.
            Tap(Program.FindActive("_ScrollContainer").GetComponentsInChildren<CityShopItem>().Single(i => i._BuildingDefinitionId == "BuildingWildWest")._BuyButton);
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<CityShopPopUpView>(), 3f));
            Assert.True(city.IsPreviewMode());
            Assert.Equal(count + 1, state._BuildingVOs.Count);
            Assert.Equal(extra, ProfileHelper.GetCurrencyById(1, false));

            // Accepting the preview charges the price. The last VO is the new building, it records
            // the price as SpentExtraCurrency, and a scene building with its id exists.
            GameBoot.Click("_AcceptNewBuilding");
            Program.Wait(1f);
            Assert.False(city.IsPreviewMode());
            Assert.Equal(extra - price, ProfileHelper.GetCurrencyById(1, false));
            var vo = state._BuildingVOs.Last();
            Assert.Equal("BuildingWildWest", vo.BuildingDefinitionId);
            Assert.Equal(price, vo.SpentExtraCurrency);
            Assert.Contains(city._CityBuilderScene._Building, b => b._UniqId == vo.UniqId);
        }

        [Fact]
        public void City_ARowStripCoveredByABuildingOffersNoPlaceToBuild()
        {
            GameBoot.StartToMainMenu();
            var scene = OpenCity()._CityBuilderScene;
            var bank = scene._Building.Single(b => b._UniqId == "BuildingBank-1");
            // A strip the bank fills from edge to edge has no room for a building of its width.
            var place = scene._BuildingPositionEngine.BestPositionToBuild(bank.Width(), bank.LeftX(), bank.RightX(), new List<BuildingObject> { bank });
            Assert.False(place._CanBuild);
        }

        /// <summary>Taps the building UNIQID in the city, which selects it and shows its info box.</summary>
        static Building TapBuilding(CityBuilderGameLogic city, string uniqId)
        {
            // Single throws unless exactly one scene building has UNIQID. The half-second wait
            // after the tap lets the info box show.
            var building = city._CityBuilderScene._Building.Single(b => b._UniqId == uniqId);
            Tap(building._SaveMouseDown);
            Program.Wait(0.5f);
            return building;
        }

        [Fact]
        public void City_RepairAndUpgradeBuilding()
        {
            GameBoot.StartToMainMenu();
            UserModel.Instance.UserProfileVo.PlayerLevel = 16;
            ProfileHelper.AddCurrencyById(1, 1000);
            var city = OpenCity();
            var bank = BuildingFactory.GetVO<BuildingVO>("BuildingBank-1");
            var definition = BuildingFactory.GetDefinition<BuildingDefinition>("BuildingBank");
            // In the booted state the bank starts out destroyed.
            Assert.True(bank.IsDestoroyed);

            // Repair costs the building price and keeps the level.
            double extra = ProfileHelper.GetCurrencyById(1, false);
            TapBuilding(city, "BuildingBank-1");
            // The same _UpgradeButton repairs or upgrades; for a destroyed building its label
            // reads REPAIR.
            Assert.Equal("REPAIR", Program.FindActive("_UpgradeBtnText").GetComponent<Text>().text);
            GameBoot.Click("_UpgradeButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<UpgradeBuildingPopUpView>(), 3f), Program.Screen());
            GameBoot.Click("_UpgradeBuilding");
            Assert.False(bank.IsDestoroyed);
            Assert.Equal(1, bank.CurrentBuildingLevel);
            Assert.Equal(extra - definition.GetBuildingPrice().CurrencyGetValue(1), ProfileHelper.GetCurrencyById(1, false));
            // After the repair, the factory also holds an IncomeBuildingVO for the bank.
            Assert.NotNull(BuildingFactory.GetVO<IncomeBuildingVO>("BuildingBank-1"));
            Program.Wait(3f);
            // The wait lets the result popup appear before ContinueButton closes it.
            GameBoot.Click("ContinueButton");
            Program.Wait(1f);

            // An upgrade raises the level for the upgrade price.
            extra = ProfileHelper.GetCurrencyById(1, false);
            // The upgrade price is computed before the upgrade, from level 1 and the bank's
            // RecomendPointerOffset, and read for currency 1.
            long price = definition.GetBuildingUpgradePrice(1, bank.RecomendPointerOffset).CurrencyGetValue(1);
            TapBuilding(city, "BuildingBank-1");
            GameBoot.Click("_UpgradeButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<UpgradeBuildingPopUpView>(), 3f), Program.Screen());
            GameBoot.Click("_UpgradeBuilding");
            Assert.Equal(2, bank.CurrentBuildingLevel);
            Assert.Equal(extra - price, ProfileHelper.GetCurrencyById(1, false));
            // The scene building's own VO shows level 2 as well, so the factory VO and the scene
            // agree.
            Assert.Equal(2, city._CityBuilderScene._Building.Single(b => b._UniqId == "BuildingBank-1")._BuildingVo.CurrentBuildingLevel);
        }

        [Fact]
        public void City_SellBuilding()
        {
            GameBoot.StartToMainMenu();
            var city = OpenCity();
            var state = UserModel.Instance.UserProfileVo.CityBuilderState;
            double extra = ProfileHelper.GetCurrencyById(1, false);

            // A destroyed building offers no sale.
            TapBuilding(city, "BuildingBank-1");
            // FindActive gives null when no active object has that name, so this asserts there is
            // no sell button.
            Assert.Null(Program.FindActive("_SellButton"));

            TapBuilding(city, "DecorTauntPoplar-9");
            GameBoot.Click("_SellButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<SellBuildingPopUpView>(), 3f), Program.Screen());
            // The sale is offered for 5. Confirming adds exactly 5 to currency 1 and removes the
            // decoration from both the saved state and the scene.
            Assert.Equal("5", Program.FindActive("_SellText").GetComponent<Text>().text);
            GameBoot.Click("_YesButton");
            Program.Wait(1f);

            Assert.False(GameBoot.IsShown<SellBuildingPopUpView>());
            Assert.Equal(extra + 5, ProfileHelper.GetCurrencyById(1, false));
            Assert.DoesNotContain(state._BuildingVOs, b => b.UniqId == "DecorTauntPoplar-9");
            Assert.DoesNotContain(city._CityBuilderScene._Building, b => b._UniqId == "DecorTauntPoplar-9");
        }

        /// <summary>Repairs the destroyed UNIQID through its info box and the upgrade popup, and closes the result popup.</summary>
        static void Repair(CityBuilderGameLogic city, string uniqId)
        {
            TapBuilding(city, uniqId);
            GameBoot.Click("_UpgradeButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<UpgradeBuildingPopUpView>(), 3f), Program.Screen());
            GameBoot.Click("_UpgradeBuilding");
            Program.Wait(3f);
            GameBoot.Click("ContinueButton");
            Program.Wait(1f);
        }

        [Fact]
        public void City_CollectBuildingIncome()
        {
            GameBoot.StartToMainMenu();
            var city = OpenCity();
            long credits = ProfileHelper.GetSoftCurrency();

            // The bank is ready on build: its first income is paid as soon as its info box shows.
            Repair(city, "BuildingBank-1");
            var income = BuildingFactory.GetVO<IncomeBuildingVO>("BuildingBank-1");
            // The income is divided by the definition's _CollectCoef and the cast truncates the
            // result. The test pins that value to 500 and expects it paid once the repair is done.
            long reward = (long)(income.CurrentIncome / BuildingFactory.GetDefinition<InComeBuildingDefinition>("BuildingBank")._CollectCoef);
            Assert.Equal(500, reward);
            Assert.Equal(credits + reward, ProfileHelper.GetSoftCurrency());
            // Collecting restarts the income timer, so it is not yet expired.
            Assert.False(TimeManager.Instance.IsExpired(income.TimerUniqId));
            Assert.Contains(UTNotifications.Manager.Instance.Scheduled, n => n.Text == "Your City is Ready!");

            // Three hours later the coin button over the bank collects again.
            Input(() => city._CityBuilderScene._MouseDownPlace.GetComponent<SaveMouseDown>().DOWN.Dispatch());
            // One frame of 10800 seconds, which is three hours, moves game time past the income
            // timer. The info test below expects "03:00:00" in the bank's description.
            EngineLoop.RunFrame(10800f);
            Program.Wait(2f);
            Assert.True(TimeManager.Instance.IsExpired(income.TimerUniqId));
            // The coin button is found by the bank's id and its name prefix. Single throws unless
            // exactly one coin button exists for the bank.
            var coin = Program.FindActive("_GuiLayer").GetComponentsInChildren<InGameButton>().Single(b => b._UniqId == "BuildingBank-1" && b.name.StartsWith("InGameButtonCoin"));
            Tap(coin._SaveMouseDown);
            Program.Wait(2f);
            // The second collect pays the same reward again and restarts the timer.
            Assert.Equal(credits + 2 * reward, ProfileHelper.GetSoftCurrency());
            Assert.False(TimeManager.Instance.IsExpired(income.TimerUniqId));
        }

        [Fact]
        public void City_BuildingInfoAndCityStatus()
        {
            GameBoot.StartToMainMenu();
            var city = OpenCity();

            TapBuilding(city, "BuildingBank-1");
            GameBoot.Click("_MoreInfoButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MoreInfoBuildingPopUpView>(), 3f), Program.Screen());
            // The more-info popup shows the title "Bank" and a description that contains the
            // three-hour period.
            Assert.Equal("Bank", Program.FindActive("_TittleText").GetComponent<Text>().text);
            Assert.Contains("03:00:00", Program.FindActive("_DescriptionText").GetComponent<Text>().text);
            GameBoot.Click("_CloseButton");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<MoreInfoBuildingPopUpView>(), 3f), Program.Screen());

            // The info button is clicked through its parent path, because the button itself has a
            // plain name.
            GameBoot.Click("_CityStatusProgress/InfoButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<CityStatusInfoPopup>(), 3f), Program.Screen());
            // Nothing spent on the city yet; status 2 needs 100 extra currency.
            Assert.Equal("0 / 100", Program.FindActive("RequiredExtraCurrencyText").GetComponent<Text>().text);
            GameBoot.Click("CloseButton");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<CityStatusInfoPopup>(), 3f), Program.Screen());
        }

        // ---- rules, branches and error paths the jobs rest on ----

        [Fact]
        public void Roulette_PaysByCoverageWithStakeBackAndTheBrainFavoursTheTopPayingNumber()
        {
            GameBoot.StartToMainMenu();
            var roulette = OpenRoulette();
            var bets = roulette.betOperations;
            // c is the selected chip's value, and each of the eight taps below stakes one c.
            long c = roulette.chipsConfig.GetSelectedChip().value;
            // Single, split, street, corner, six-line, column, dozen and black all cover 17.
            foreach (var place in new[] { new[] { 17 }, new[] { 17, 20 }, new[] { 16, 17, 18 }, new[] { 17, 18, 20, 21 },
                new[] { 16, 17, 18, 19, 20, 21 }, RouletteDefinitions.secondLine.ToArray(), RouletteDefinitions.second12.ToArray(), RouletteDefinitions.black.ToArray() })
                TapTable(roulette, place);

            // Worked number: the places cover 17 at 35 + 17 + 11 + 7 + 5 + 2 + 2 + 1 = 80 times
            // the chip, and the 8 stakes come back too, so the total is 88 * c. GetTotalWinBet
            // gives only the returned stakes, 8 * c, and uncovered numbers such as 0 and 1 win
            // nothing.
            Assert.Equal((35 + 17 + 11 + 7 + 5 + 2 + 2 + 1) * c + 8 * c, bets.GetTotalWin(17));
            Assert.Equal(8 * c, bets.GetTotalWinBet(17));
            Assert.Equal(0, bets.GetTotalWin(0));
            // No place here covers 1.
            Assert.Equal(0, bets.GetTotalWin(1));
            // Each chip is divided by the count of numbers its place covers (1, 2, 3, 4, 6, 12,
            // 12, 18), using long integer division. With c = 100 this gives 100 + 50 + 33 + 25 +
            // 16 + 8 + 8 + 5 = 245, and the experience bet is three times that.
            Assert.Equal(c + c / 2 + c / 3 + c / 4 + c / 6 + c / 12 + c / 12 + c / 18, bets.GetRegulatedBetForRide());
            Assert.Equal(3 * bets.GetRegulatedBetForRide(), bets.GetRegulatedBetForExp());

            // Twenty calls in a row must all return 17, the number these bets pay most on, so a
            // pick that varies between calls would fail the check. The sorted list of win numbers
            // also puts 17 first.
            for (int i = 0; i < 20; i++) Assert.Equal(17, roulette.rouletteAI.GetFinalRouletteNumber(200, 1e-6f));
            Assert.Equal(17, roulette.rouletteAI.GetLastWinNumbersSortedFromHighToLowCrossCombination()[0].number);
        }

        [Fact]
        public void Roulette_RefusesASpinWithoutCreditsAndAChipOverThePlaceLimit()
        {
            GameBoot.StartToMainMenu();
            var roulette = OpenRoulette();
            var bets = roulette.betOperations;
            // Ten chips on 5 are accepted. After the wait, an eleventh tap is refused, the count
            // stays at 10 and the too-many-chips dialog is shown.
            for (int i = 0; i < 10; i++) TapTable(roulette, 5);
            Program.Wait(1f);
            TapTable(roulette, 5);
            Assert.Equal(10, bets.betPlaces.Single(p => p.name == "5").bets.Count);
            Assert.True(Program.FindActive("tooManyChipsDialog") != null);

            // Adding the difference, which is negative here, sets the balance to one below the
            // total stake.
            ProfileHelper.AddSoftCurrency(bets.totalBet - 1 - ProfileHelper.GetSoftCurrency(), "TEST");
            long credits = ProfileHelper.GetSoftCurrency();
            Assert.True(credits < bets.totalBet);
            // The spin is refused: the balance is unchanged, input stays enabled and all 10 bets
            // remain in history.
            Tap(SpinButton);
            Program.Wait(1f);
            Assert.Equal(credits, ProfileHelper.GetSoftCurrency());
            Assert.False(roulette.IsMouseEventsDisabled);
            Assert.Equal(10, bets.history.Count);
        }

        [Fact]
        public void Roulette_LastBetsComeBackOnlyOnTheirOwnTable()
        {
            GameBoot.StartToMainMenu();
            UserModel.Instance.UserProfileVo.PlayerLevel = 12;
            var roulette = OpenRoulette();
            // A spin on the plain table saves that table's last bets.
            long bet = SpinRedAndBlack(roulette);
            GameBoot.Click("BackButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 5f), Program.Screen());

            // On the LiveOps table the last-bet button stays disabled, because last bets are kept
            // per table.
            roulette = OpenRoulette("SlotRouletteLiveOps");
            Assert.False(Program.FindActive("lastBetButton").GetComponent<Button>().interactable);
            GameBoot.Click("BackButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<MainMenuScreenView>(), 5f), Program.Screen());

            // Back on the plain table, the last-bet button restores both chips, so the total
            // matches and history holds two entries.
            roulette = OpenRoulette();
            GameBoot.Click("lastBetButton");
            Assert.Equal(bet, roulette.betOperations.totalBet);
            Assert.Equal(2, roulette.betOperations.history.Count);
        }

        [Fact]
        public void Roulette_ALevelUpThatShortensTheChipListKeepsTheTopChipSelected()
        {
            // The base economy allows one chip fewer at level 30 than at 29.
            GameBoot.StartReturningPlayer(p => { p.TestGroup = 0; p.PlayerLevel = 29; });
            ProfileHelper.AddSoftCurrency(10000000, "TEST");
            // The session opens with an offer and an ad reward.
            while (GameBoot.RunUntil(() => ScreenHolder.Instance._openedPopups.Count > 0, 3f)) GameBoot.Click("CloseButton");
            var roulette = OpenRoulette();
            // At level 29 the table offers 15 chips. Clicking plus until it is disabled selects
            // the highest one.
            Assert.Equal(15, roulette.chipsConfig.supportedChips.Count);
            while (roulette.chipsConfig.plusButton.interactable) GameBoot.Click("plusButton");

            // Experience is set one point below what level 29 needs, so the experience from this
            // spin raises the player to level 30.
            UserModel.Instance.UserProfileVo.ExperienceCurrentLevel = ProfileHelper.GetExperienceNeedForNextLevel(29) - 1;
            GameBoot.Click("red");
            Tap(SpinButton);
            Assert.True(GameBoot.RunUntil(() => ProfileHelper.GetPlayerLevel() == 30 && !roulette.IsMouseEventsDisabled && roulette.betOperations.totalBet == 0, 30f), Program.Screen());
            Program.Wait(2f);
            // After the level-up the list holds 14 chips, and the selected chip is the list's last
            // one.
            Assert.Equal(14, roulette.chipsConfig.supportedChips.Count);
            Assert.Equal(roulette.chipsConfig.supportedChips.Last().value, roulette.chipsConfig.GetSelectedChip().value);
        }

        [Fact]
        public void RouletteQuests_ACompletedQuestIsSwappedForAnotherKind()
        {
            GameBoot.StartToMainMenu();
            UserModel.Instance.UserProfileVo.PlayerLevel = 12;
            // The definitions are loaded fresh, then firstTime is cleared and quests 0, 2 and 5
            // are made active. GameBoot.Field reaches quest 0's private "conditions" list, and its
            // first count is set one below the requirement, so a single spin completes that quest.
            // The edited data is saved before the table opens, so the table loads it.
            var data = RouletteDefinitions.GetQuestSystemData("SlotRouletteLiveOps");
            data.firstTime = false;
            data.activeQuests = new List<RouletteQuest> { data.quests[0], data.quests[2], data.quests[5] };
            var spin = GameBoot.Field<List<Condition>>(data.quests[0], "conditions");
            spin[0].CurrentCount = spin[0].RequiredCount - 1;
            LocalStorage.Save(data, "RouletteQuests_SlotRouletteLiveOps");

            var roulette = OpenRoulette("SlotRouletteLiveOps");
            SpinRedAndBlack(roulette);
            Program.Wait(3f);

            var saved = LocalStorage.Load<RouletteQuestSystemData>("RouletteQuests_SlotRouletteLiveOps");
            // After one completion, three quests are still active. None of them has Type 1, their
            // types are all distinct and each has Difficulty 1.
            Assert.Equal(1, saved.questsCompleted);
            Assert.Equal(3, saved.activeQuests.Count);
            Assert.DoesNotContain(saved.activeQuests, q => q.Type == 1);
            Assert.Equal(3, saved.activeQuests.Select(q => q.Type).Distinct().Count());
            Assert.All(saved.activeQuests, q => Assert.Equal(1, q.Difficulty));
        }

        [Fact]
        public void RouletteQuests_TheLastQuestDoneShowsTheLastRewardAndFreesTheTable()
        {
            GameBoot.StartToMainMenu();
            UserModel.Instance.UserProfileVo.PlayerLevel = 12;
            var data = RouletteDefinitions.GetQuestSystemData("SlotRouletteLiveOps");
            data.firstTime = false;
            // Completions sit one below questsMax and currentReward at the second-to-last reward,
            // so completing quest 0 finishes the whole set.
            data.questsCompleted = data.questsMax - 1;
            data.currentReward = data.rewards.Length - 2;
            data.activeQuests = new List<RouletteQuest> { data.quests[0], data.quests[2], data.quests[5] };
            var spin = GameBoot.Field<List<Condition>>(data.quests[0], "conditions");
            spin[0].CurrentCount = spin[0].RequiredCount - 1;
            LocalStorage.Save(data, "RouletteQuests_SlotRouletteLiveOps");

            OpenRoulette("SlotRouletteLiveOps");
            GameBoot.Click("red");
            Tap(SpinButton);
            // The claim button may take up to 40 seconds to appear after the spin.
            Assert.True(GameBoot.RunUntil(() => Program.FindActive("claimButton") != null, 40f), Program.Screen());
            long before = ProfileHelper.GetSoftCurrency();
            Program.Wait(2f);
            GameBoot.Click("claimButton");
            Assert.True(GameBoot.RunUntil(() => Program.FindActive("collectButton") != null, 15f), Program.Screen());
            GameBoot.Click("collectButton");
            Program.Wait(4f);
            // Collecting the last reward raises the balance and leaves the spin button usable
            // again.
            Assert.True(ProfileHelper.GetSoftCurrency() > before);
            Assert.True(SpinButton.interactable);
        }

        [Fact]
        public void City_WithoutExtraCurrencyNothingIsBoughtOrRepairedAndACancelledPreviewCostsNothing()
        {
            GameBoot.StartToMainMenu();
            UserModel.Instance.UserProfileVo.PlayerLevel = 16;
            // Adding the negated balance brings currency 1 to zero.
            ProfileHelper.AddCurrencyById(1, -ProfileHelper.GetCurrencyById(1, false));
            var city = OpenCity();
            var state = UserModel.Instance.UserProfileVo.CityBuilderState;
            int count = state._BuildingVOs.Count;

            // With no currency 1, buying shows NoExtraCurrencyView, enters no preview and adds no
            // VO.
            Tap(ShopItem("BuildingWildWest")._BuyButton);
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<NoExtraCurrencyView>(), 3f), Program.Screen());
            Assert.False(city.IsPreviewMode());
            Assert.Equal(count, state._BuildingVOs.Count);
            // _CloseButton closes the message, and then CloseButton closes the shop, as the wait
            // that follows confirms.
            GameBoot.Click("_CloseButton");
            GameBoot.Click("CloseButton");
            Assert.True(GameBoot.RunUntil(() => !GameBoot.IsShown<CityShopPopUpView>(), 3f), Program.Screen());

            TapBuilding(city, "BuildingBank-1");
            GameBoot.Click("_UpgradeButton");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<UpgradeBuildingPopUpView>(), 3f), Program.Screen());
            // A repair with no currency also shows the message, closes the upgrade popup and
            // leaves the bank destroyed.
            GameBoot.Click("_UpgradeBuilding");
            Assert.True(GameBoot.RunUntil(() => GameBoot.IsShown<NoExtraCurrencyView>(), 3f), Program.Screen());
            Assert.False(GameBoot.IsShown<UpgradeBuildingPopUpView>());
            Assert.True(BuildingFactory.GetVO<BuildingVO>("BuildingBank-1").IsDestoroyed);
            GameBoot.Click("_CloseButton");

            // With 500 of currency 1 the buy enters preview. Cancelling removes the pending
            // building from the saved state and the scene, and leaves the 500 untouched.
            ProfileHelper.AddCurrencyById(1, 500);
            Tap(ShopItem("BuildingWildWest")._BuyButton);
            Assert.True(GameBoot.RunUntil(() => city.IsPreviewMode(), 3f));
            GameBoot.Click("_CancelNewBuilding");
            Program.Wait(1f);
            Assert.False(city.IsPreviewMode());
            Assert.Equal(count, state._BuildingVOs.Count);
            Assert.Equal(count, city._CityBuilderScene._Building.Count);
            Assert.Equal(500, ProfileHelper.GetCurrencyById(1, false));
        }

        [Fact]
        public void CityIncome_OneCollectPaysEveryExpiredBuilding()
        {
            GameBoot.StartToMainMenu();
            // 1000 of currency 1 is added first to pay for the two repairs.
            ProfileHelper.AddCurrencyById(1, 1000);
            var city = OpenCity();
            Repair(city, "BuildingBank-1");
            Repair(city, "BuildingChurch-2");
            Input(() => city._CityBuilderScene._MouseDownPlace.GetComponent<SaveMouseDown>().DOWN.Dispatch());
            // The balance is read only after both repairs, so their first income payouts are
            // already in it.
            long credits = ProfileHelper.GetSoftCurrency();

            // A three-hour frame expires both income timers, so one coin button appears over each
            // repaired building.
            EngineLoop.RunFrame(10800f);
            Program.Wait(2f);
            var coins = Program.FindActive("_GuiLayer").GetComponentsInChildren<InGameButton>().Where(b => b.name.StartsWith("InGameButtonCoin")).ToList();
            Assert.Equal(new[] { "BuildingBank-1", "BuildingChurch-2" }, coins.Select(b => b._UniqId).OrderBy(x => x));
            // Tapping just one coin pays 500 for each building. It then removes every coin button
            // and restarts every timer in BuildingFactory.m_IncomeVo.
            Tap(coins[0]._SaveMouseDown);
            Program.Wait(2f);

            Assert.Equal(credits + 500 + 500, ProfileHelper.GetSoftCurrency());
            Assert.Empty(Program.FindActive("_GuiLayer").GetComponentsInChildren<InGameButton>().Where(b => b.name.StartsWith("InGameButtonCoin")));
            Assert.All(BuildingFactory.m_IncomeVo, vo => Assert.False(TimeManager.Instance.IsExpired(vo.TimerUniqId)));
        }
    }
}
