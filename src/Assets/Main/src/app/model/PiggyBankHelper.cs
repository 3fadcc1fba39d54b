/*
 * Keeps the player's piggy bank in the user profile. Each bet adds a share of its credits, held
 * between the current definition's start credits and its cap credits, both multiplied by a level
 * interval chosen from the player's level. That share moves linearly from start percent to cap
 * percent as the bank fills. Reaching the cap starts a named TimeManager timer, and once it
 * expires the next read of the current definition advances to the next level of the same product.
 * Breaking pays out, clears the bank, regenerates a lowest-level definition, shows the crash view
 * and dispatches a signal.
 */
using System;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model.server.intervals;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.specialOffer;
using strange.extensions.signal.impl;
using UnityEngine;

namespace Assets.Main.src.app.model
{
    public static class PiggyBankHelper
    {
        /// <summary>
        /// Key of the level-up timer. It is created at cap, removed on each positive deposit and on
        /// a break, and checked for expiry in GetCurrentPiggyDefinition.
        /// </summary>
        private const string PIGGY_LEVEL_UP_TIMER_ID = "PIGGY_LEVEL_UP_TIMER_ID";
        
        public static long GetCreditsInPiggy()
        {
            // The floor is StartCredits times the level interval, and a lower stored balance is
            // raised to it and saved. With StartCredits 500 and interval 2, a balance of 0 becomes
            // 1000.
            var levelInterval = LevelProgressIntervalVo.GetIntervalValueByPlayerLevel(ProfileHelper.GetPlayerLevel(), AllDefinitions.Economy.GetPiggyLevelIntervals(false));
            if (UserModel.Instance.UserProfileVo.CreditsInPiggyBank < GetCurrentPiggyDefinition().StartCredits * levelInterval)
            {
                UserModel.Instance.UserProfileVo.CreditsInPiggyBank = GetCurrentPiggyDefinition().StartCredits * levelInterval;
                UserModel.Instance.UserProfileVo.Save();
            }

            return UserModel.Instance.UserProfileVo.CreditsInPiggyBank;
        }

        public static void AddCreditsToPiggy(long betCredits)
        {
            var usedPiggy = GetCurrentPiggyDefinition();
            var levelInterval = LevelProgressIntervalVo.GetIntervalValueByPlayerLevel(ProfileHelper.GetPlayerLevel(), AllDefinitions.Economy.GetPiggyLevelIntervals(false));
            
            // k and b are the slope and intercept of the line through (StartCredits·L,
            // StartPercent) and (CapCredits·L, CapPercent), where L is the level interval, so at
            // the floor the share is StartPercent and at the cap it is CapPercent.
            var k = (usedPiggy.CapPercent - usedPiggy.StartPercent) / (usedPiggy.CapCredits * levelInterval - usedPiggy.StartCredits * levelInterval);
            var b = (usedPiggy.StartPercent * usedPiggy.CapCredits * levelInterval - usedPiggy.CapPercent * usedPiggy.StartCredits * levelInterval) / (usedPiggy.CapCredits * levelInterval - usedPiggy.StartCredits * levelInterval);
            // GetCreditsInPiggy may lift the stored balance to the floor here, so the cap check
            // below reads the lifted value.
            var actualPercent = k * GetCreditsInPiggy() + b;
            
            var calculatedCredits = (long)(betCredits * actualPercent);
            // Trims the deposit so the balance lands exactly on the cap. With cap 10000, balance
            // 9800 and deposit 500, the result is 500 + (10000 − 10300) = 200. A balance already
            // at or above the cap turns the deposit zero or negative.
            if (calculatedCredits + UserModel.Instance.UserProfileVo.CreditsInPiggyBank > usedPiggy.CapCredits * levelInterval)
            {
                calculatedCredits += usedPiggy.CapCredits * levelInterval - (calculatedCredits + UserModel.Instance.UserProfileVo.CreditsInPiggyBank);
            }

            // A positive deposit removes any running level-up timer, and a new one is started only
            // if this deposit fills the bank. A zero or negative deposit, from the long cast
            // truncating or from a full bank, goes to ActivateSleepingPig and leaves an existing
            // timer running.
            if (calculatedCredits > 0)
            {
                if (TimeManager.Instance.IsExist(PIGGY_LEVEL_UP_TIMER_ID))
                {
                    TimeManager.Instance.RemoveTimer(PIGGY_LEVEL_UP_TIMER_ID);
                }

                ListaTopScript.Instace.AnimationAddCoinsToPigy();
                UserModel.Instance.UserProfileVo.CreditsInPiggyBank += calculatedCredits;
                UserModel.Instance.UserProfileVo.Save();
                
                if (IsPiggyBankFull())
                {
                    _isWaitingToShowOffer = true;
                    ActivateSleepingPig();
                }
            }
            else
            {
                ActivateSleepingPig();
            }
        }

        /// <summary>
        /// Set to true when a deposit fills the bank.
        /// </summary>
        public static bool _isWaitingToShowOffer = false;
        public static Signal SIGNAL_PIGGY_BREAK = new Signal();

        /// <summary>
        /// Creates the timer only when none exists and the delay is positive, so repeated calls at
        /// cap keep the running countdown. The full-pig animation plays either way.
        /// </summary>
        private static void ActivateSleepingPig()
        {
            if (!TimeManager.Instance.IsExist(PIGGY_LEVEL_UP_TIMER_ID) && GetCurrentPiggyDefinition().TimeToLevelUpAfterCapSecs > 0)
            {
                TimeManager.Instance.CreateTimer(PIGGY_LEVEL_UP_TIMER_ID,GetCurrentPiggyDefinition().TimeToLevelUpAfterCapSecs);
            }
            ListaTopScript.Instace.AnimationPigyFull();
        }
        
        public static PiggyDefinition GetCurrentPiggyDefinition()
        {
            // A missing, destroyed or wrongly defined stored definition is replaced by the lowest
            // level of the first actual piggy product.
            if (UserModel.Instance.UserProfileVo.CurrentPiggydefinition.IsNullOrDestroyed() || !UserModel.Instance.UserProfileVo.CurrentPiggydefinition.IsDefinedCorrectly())
            {
                RegenPiggyDefinition();
            }
            
            // The timer is removed before PiggyLevelUp because that method calls back into this
            // one, and an expired timer left in place would start another level-up from inside it.
            if (TimeManager.Instance.IsExpired(PIGGY_LEVEL_UP_TIMER_ID))
            {
                TimeManager.Instance.RemoveTimer(PIGGY_LEVEL_UP_TIMER_ID);
                PiggyLevelUp();
            }

            return UserModel.Instance.UserProfileVo.CurrentPiggydefinition;
        }

        public static int GetPiggyIndexDefinition()
        {
            // Maps the four known product ids to tier indexes 0 to 3. A null definition or any
            // other id also gives 0.
            PiggyDefinition pigDef = GetCurrentPiggyDefinition();
            if (pigDef == null)
            {
                return 0;
            }
            if (pigDef.GameProductId == "PIGGY_BANK_BREAK1")
            {
                return 0;
            }
            if (pigDef.GameProductId == "PIGGY_BANK_BREAK2")
            {
                return 1;
            }
            if (pigDef.GameProductId == "PIGGY_BANK_BREAK3")
            {
                return 2;
            }
            if (pigDef.GameProductId == "PIGGY_BANK_BREAK4")
            {
                return 3;
            }

            return 0;
        }
        
        private static void PiggyLevelUp()
        {
            // Takes the definitions that share the current product id, sorted by ascending
            // PiggyLevel, and picks the first one above the current level. With levels 1, 2, 3 and
            // current 2 it picks 3. At the top level nothing changes or is saved.
            var allPigLevels = AllDefinitions.InAppPurchases.GetPiggyDefinitions(false).FindAll(x => x.GameProductId == GetCurrentPiggyDefinition().GameProductId);
            allPigLevels.Sort((x,y) => x.PiggyLevel.CompareTo(y.PiggyLevel));
            for (var i = 0; i < allPigLevels.Count; i++)
            {
                if (allPigLevels[i].PiggyLevel > GetCurrentPiggyDefinition().PiggyLevel)
                {
                    UserModel.Instance.UserProfileVo.CurrentPiggydefinition = allPigLevels[i];
                    UserModel.Instance.UserProfileVo.Save();
                    break;
                }
            }
        }

        public static void RegenPiggyDefinition()
        {
            // An empty product list, or no definition matching the first product, throws on the
            // [0] index.
            GameProductVo gameproductPiggy = PurchaseHelper.GetActualPiggyProducts()[0];
            var allPigLevels = AllDefinitions.InAppPurchases.GetPiggyDefinitions(false).FindAll(x => x.GameProductId == gameproductPiggy.GameProductId);
            allPigLevels.Sort((x, y) => x.PiggyLevel.CompareTo(y.PiggyLevel));
            UserModel.Instance.UserProfileVo.CurrentPiggydefinition = allPigLevels[0];
            UserModel.Instance.UserProfileVo.Save();
        }
        
        public static bool IsPiggyBankFull()
        {
            var levelInterval = LevelProgressIntervalVo.GetIntervalValueByPlayerLevel(ProfileHelper.GetPlayerLevel(), AllDefinitions.Economy.GetPiggyLevelIntervals(false));
            // Full means at or above CapCredits times the level interval. Reading through
            // GetCreditsInPiggy may first raise the balance to the floor and save it.
            return GetCreditsInPiggy() >= GetCurrentPiggyDefinition().CapCredits * levelInterval;
        }

        public static void BreakPiggy(long credits)
        {
            // The tier is read before the definition is cleared, so the crash view shows the tier
            // that was broken, not the regenerated one.
            int indexOfPiggyTier = GetPiggyIndexDefinition();
            ProfileHelper.AddSoftCurrency(credits, "SHOP_CREDITS",false, 0.4f);
            
            // Clearing the timer and the definition ends any pending level-up. The zero balance is
            // lifted to the new definition's floor on the next GetCreditsInPiggy.
            TimeManager.Instance.RemoveTimer(PIGGY_LEVEL_UP_TIMER_ID);
            UserModel.Instance.UserProfileVo.CreditsInPiggyBank = 0;
            UserModel.Instance.UserProfileVo.CurrentPiggydefinition = null;
            UserModel.Instance.UserProfileVo.Save();
            
            ListaTopScript.Instace.AnimationAddCoinsToPigy();
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.PiggyBreak);

            RegenPiggyDefinition();
            
            ScreenHolder.Instance.ShowScreen<PigyCrashView>(pop =>
            {
                pop.SetParams(credits, indexOfPiggyTier);
            });
            SIGNAL_PIGGY_BREAK.Dispatch();
        }
    }
}
