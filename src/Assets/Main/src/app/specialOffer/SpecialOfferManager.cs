/*
 * Picks which in-app offer popup to show at a game event and keeps each offer's impression counts,
 * cooldown timers and offer timers. Each Action method passes an ordered list of offer ids to
 * CreateShowFirstOfferIfPossible, which tries them through CreateOfferIfPossible until one is
 * shown or scheduled. The ids after that one, minus those whose definition disallows continuing,
 * are queued; when that offer's popup closes, ClosePopUp calls ContinueInAction to try the queue.
 * An offer is created when one of its condition groups passes: CanCreate stores that group in
 * m_AllowedConditions and CreateOffer reads it, so CanCreate must run first for the same id.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.External_Assets.Utils.time.timeoutManager;
using Assets.Main.src.app.checkUpdate;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.server;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.payments;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using Assets.Main.src.app.screens.specialOffer.condition;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Main.src.app.specialOffer
{
    /// <summary>
    /// Lazily created singleton. Its constructor loads the offer definitions, syncs the saved
    /// per-offer records and subscribes to popup closes.
    /// </summary>
    public class SpecialOfferManager
    {
        /// <summary>
        /// Offer ids, matched against each definition's _SpecialOfferId. WELCOME_BONUS, LIVE_OPS,
        /// CROSS_PROMO_REWARD, UPDATE_NEW_VERSION and UPDATE_NEW_VERSION_REWARD also get their own
        /// branch in CreateOfferIfPossible.
        /// </summary>
        public const string WELCOME_BONUS = "WelcomeBonus";
        public const string CROSS_PROMO = "CrossPromo";
        public const string CROSS_PROMO_REWARD = "CrossPromoReward";
        public const string BEST_DEAL = "bestDeal";
        public const string SPECIAL_OFFER = "specialOffer";
        public const string SPECIAL_OFFER_BIG = "specialOfferBig";
        public const string OFFER_BOOKS = "booksOffer";
        public const string OFFER_BOOKS_V2 = "booksOfferV2";
        public const string OFFER_DEVIL = "devilOffer";
        public const string OFFER_DEVIL_GOLD = "devilOfferGold";
        public const string OFFER_SOCIAL = "socialOffer";
        public const string OFFER_ROULETTE = "rouletteOffer";
        public const string OFFER_BUILDING = "buildingOffer";
        public const string OFFER_EXTRA_CURRENCY = "gemsOffer";
        public const string MYSTERY_OFFER = "mysteryOffer";
        public const string RESPIN_OFFER = "respinOffer";
        public const string DEAL_OF_FUN = "dealOfFun";
        public const string JOKER_FRIEND = "JokerFriend";
        public const string JOKER_FRIEND_FREE = "JokerFriendFree";
        public const string CHOOSE_3 = "choose3";
        public const string PIGGY_FULL = "piggyFull";
        public const string LIVE_OPS = "liveOps";
        public const string UPDATE_NEW_VERSION = "UPDATE_NEW_VERSION";
        public const string UPDATE_NEW_VERSION_REWARD = "UPDATE_NEW_VERSION_REWARD";
        
        /// <summary>
        /// Timer key prefixes. The save-time prefix plus an offer id is that offer's cooldown, the
        /// timer prefix plus an offer id is the running timed offer, and the group prefix plus a
        /// group id is a cooldown shared by every offer in that group. For example, the timer key
        /// for "bestDeal" is "SpecialOfferTimerID_bestDeal".
        /// </summary>
        private const string SPECIAL_OFFER_SAVE_TIME_ID = "SpecialOfferSaveTimeID_";
        public  const string SPECIAL_OFFER_TIMER_ID = "SpecialOfferTimerID_";
        private const string SPECIAL_OFFER_TIME_GROUP_ID = "SpecialOfferTimeGroupID_";
        
        /// <summary>
        /// Loaded once in the constructor; every lookup by offer id or by screen searches this
        /// list.
        /// </summary>
        private List<SpecialOfferDefinition> m_Definitions;
        
        /// <summary>
        /// The first signal is dispatched when CreateOffer starts a timed offer. The second is
        /// dispatched 0.1 seconds after a timed offer's popup closes.
        /// </summary>
        public  Signal SIGNAL_NEW_TIME_OFFER = new Signal();
        public  Signal SIGNAL_NEW_TIME_OFFER_AFTER_CLOSE_POPUP = new Signal();
        
       
        /// <summary>
        /// Set to the id of the last timed offer created and cleared by ClosePopUp, so the
        /// after-close signal fires once per created timed offer.
        /// </summary>
        public string m_lastTimeOfferCreated;
        /// <summary>
        /// Delay from the last CreateShowFirstOfferIfPossible call; ContinueInAction reuses it plus
        /// 0.1 seconds.
        /// </summary>
        private float m_LastDelay;

        /// <summary>
        /// Offer shown by the latest chain step. ClosePopUp continues the chain only when the
        /// closed screen belongs to this offer.
        /// </summary>
        private string m_LastSpecialOffer;
        /// <summary>
        /// Held only in memory, so the too-much-extra-currency level-up view shows at most once per
        /// manager instance.
        /// </summary>
        private bool tooMuchExtraCurViewShowed;
        
        
        /// <summary>
        /// Set to true by ActionPigyFull before it tries the piggy-full offer.
        /// </summary>
        public bool AutoShowPiggy;
        
        private static SpecialOfferManager m_Instance;

        /// <summary>
        /// Per-offer impression counters held only in memory, unlike the persisted _Impresions on
        /// each SpecialOfferVO. They start at zero for each new manager instance.
        /// </summary>
        private Dictionary<string, SpecialOfferSessionInfo> m_sessionInfos = new Dictionary<string, SpecialOfferSessionInfo>();
        /// <summary>
        /// Pending delayed ShowScreen callbacks. They are cancelled before each new show, so only
        /// the latest scheduled popup opens.
        /// </summary>
        private List<TimeoutElement> _waitingActions = new List<TimeoutElement>();

        /// <summary>
        /// Offer ids still to try when the current chain continues.
        /// </summary>
        private List<string> m_OffersInQueue = new List<string>();
        /// <summary>
        /// Condition group chosen by the last CanCreate call; CreateOffer reads its ConditionBasic
        /// entries to start cooldowns.
        /// </summary>
        private List<Condition> m_AllowedConditions = new List<Condition>();
        
        /// <summary>
        /// Gives every definition a session counter and a persisted SpecialOfferVO, then saves the
        /// profile once after the loop, whether or not anything was added.
        /// </summary>
        public SpecialOfferManager()
        {
            m_Definitions = AllDefinitions.InAppPurchases.GetSpecialOfferDefinitions(false);
            for (int i = 0; i < m_Definitions.Count; i++)
            {
                string specialOfferId = m_Definitions[i]._SpecialOfferId;
                m_sessionInfos[specialOfferId] = new SpecialOfferSessionInfo();

                // Checking before adding keeps the impressions already saved for known offers;
                // only ids new to the profile get a fresh record.
                SpecialOfferVO offer = UserModel.Instance.UserProfileVo.SpecialOffers.Find((x) => x._SpecialOfferId == specialOfferId);
                if (offer == null)
                {
                    UserModel.Instance.UserProfileVo.SpecialOffers.Add(new SpecialOfferVO()
                    {
                        _SpecialOfferId = specialOfferId
                    });
                }
            }
            UserModel.Instance.UserProfileVo.Save();

            // From here on, ClosePopUp runs for every popup that closes.
            ScreenHolder.Instance.SIGNAL_CLOSE_POPUP.AddListener(ClosePopUp);
        }


     /// <summary>
     /// Forwards the purchase to PurchaseScript. On success it resets best-deal impressions when
     /// the offer's passing condition group contains a best-deal condition, then expires the
     /// offer's timer so a bought timed offer ends.
     /// </summary>
     public   void BuySpecialOffer(string gameProductId, string specialOfferId, Action<string, bool> callback = null)
        {
            PurchaseScript.Instance.BuyProductById(gameProductId, (gameProcutId,success) =>
            {
                if (success)
                {
                    SpecialOfferDefinition offerDefinition = m_Definitions.Find(x => x._SpecialOfferId == specialOfferId);
                    if (offerDefinition != null)
                    {
                        // The condition groups are evaluated again at purchase time, including the
                        // random roll and cooldown timers of basic conditions, so the group found
                        // here can differ from the one used when the offer was shown.
                        var bestConditions =
                            Condition.GetConditions<ConditionBestDeal>(
                                GetFirstAllowConditions(offerDefinition._Condition, specialOfferId));
                        if (bestConditions.Count > 0)
                        {
                            ClearDealOfFun(offerDefinition, true);
                        }
                   
                        // The timer is expired when the offer is running or when its definition
                        // has a non-zero duration.
                        if (IsRunning(specialOfferId) || offerDefinition._TimeDuration != 0)
                        {
                          
                            string timerId = SPECIAL_OFFER_TIMER_ID + specialOfferId;
                            TimeManager.Instance.SetExpiredIfRunning(timerId);
                        }
                    }
                }
                // The callback runs on failure as well as success, after the bookkeeping above.
                callback?.Invoke(gameProcutId,success);
            });
        }


     /// <summary>
     /// Resets the persisted and session impressions and the profile's CreditBestDealMaxAchieved
     /// once the persisted impressions reach the best-deal condition's _ClearImpresion.
     /// </summary>
     private void ClearDealOfFun(SpecialOfferDefinition definition, bool force = false)
     {
         SpecialOfferVO offer =
             UserModel.Instance.UserProfileVo.SpecialOffers.Find(x => x._SpecialOfferId == definition._SpecialOfferId);
         var firstAllowConditions = Condition.GetConditions<ConditionBestDeal>(GetFirstAllowConditions(definition._Condition, definition._SpecialOfferId));
         
         if (firstAllowConditions.Count > 0)
         {
             // The first element is read only when the first passing group holds a
             // ConditionBestDeal.
             ConditionBestDeal conditionTimer = firstAllowConditions[0];

             // For example, with _ClearImpresion 3, an offer at 3 impressions is reset to 0 and
             // saved; at 2 nothing changes. The record is found because the constructor adds one
             // for every definition id.
             if (conditionTimer._ClearImpresion <= offer._Impresions)
             {
                 offer._Impresions = 0;
                 m_sessionInfos[definition._SpecialOfferId]._SessionImpresion = 0;
                 UserModel.Instance.UserProfileVo.CreditBestDealMaxAchieved = 0;
                 UserModel.Instance.UserProfileVo.Save();
             }
         }
     }
     
    /// <summary>
    /// Runs on every popup close and returns early unless the closed screen belongs to an offer
    /// definition. It then handles the timed-offer signal, the best-deal impression reset and
    /// continuation of the offer chain.
    /// </summary>
    private void ClosePopUp(ScreenItem screen, bool actionCloseAll)
    {
        // If several definitions share a screen, the first one in the list is used.
        var definition = m_Definitions.Find((x) => screen.IsScreen(x.Screen));
        if (definition == null)
        {
            return;
        }
        // Only checks that some timed offer was created since the last close, not that it is this
        // one.
        if (m_lastTimeOfferCreated != null && definition._TimeDuration != 0)
        {
            m_lastTimeOfferCreated = null;
            CallBackManager.Instance.AddCallBack(0.1f, () =>
            {
                SIGNAL_NEW_TIME_OFFER_AFTER_CLOSE_POPUP.Dispatch();
            });
        }

        ClearDealOfFun(definition, false);

        // A close-all action does not continue the chain; the queue stays until the next
        // CreateShowFirstOfferIfPossible or CancelAllContinueActions resets it.
        if (actionCloseAll == false && m_LastSpecialOffer != null)
        {
            SpecialOfferDefinition nextOffer = m_Definitions.Find((x) => x._SpecialOfferId == m_LastSpecialOffer);
            if (nextOffer != null && screen.IsScreen(nextOffer.Screen))
            {
                ContinueInAction();
            }
        }
    }


     /// <summary>
     /// Returns false for an unknown id or for a timed offer that is already running, and true when
     /// the offer has no conditions. Otherwise it evaluates the condition groups.
     /// </summary>
     public bool CanCreate(string specialOfferId)
     {
         SpecialOfferDefinition definition = m_Definitions.Find((x) => x._SpecialOfferId == specialOfferId);

         if (definition == null)
         {
             return false;
         }

         if (definition._TimeDuration != 0 &&  IsRunning(specialOfferId))
         {
             return false;
         }
         
         if (definition._Condition == null)
         {
             return true;
         }
         
         // Stored as a side effect so a following CreateOffer can apply the cooldowns of the group
         // that passed.
         m_AllowedConditions = GetFirstAllowConditions(definition._Condition, specialOfferId);
         return m_AllowedConditions.Count > 0;
     }

     /// <summary>
     /// Groups are alternatives and the conditions inside a group must all pass; the first passing
     /// group is returned. Conditions are checked by type in the fixed order below, not in list
     /// order. A null list gives an empty result.
     /// </summary>
     private List<Condition> GetFirstAllowConditions(List<List<Condition>> conditions, string specialOfferId)
     {
         if (conditions == null)
         {
             return new List<Condition>();
         }
         for (int i = 0; i < conditions.Count; i++)
         {
             List<Condition> conditionGroup = conditions[i];

             // Shared by the lambdas below: once any check fails, the remaining conditions of the
             // group are skipped without being evaluated.
             bool success = true;
             
             // Basic conditions go first; each evaluation draws a new Random.value.
             Condition.GetConditions<ConditionBasic>(conditionGroup).ForEach((x) =>
             {
                 if (success)
                 {
                     success = IsConditionTrue(specialOfferId, x);
                 }
             });
             
             Condition.GetConditions<ConditionProduct>(conditionGroup).ForEach((x) =>
             {
                 if (success)
                 {
                     success = IsConditionTrue(x);
                 }
             });
             
             Condition.GetConditions<ConditionBestDeal>(conditionGroup).ForEach((x) =>
             {
                 if (success)
                 {
                     success = IsConditionTrue(x);
                 }
             });
             
             Condition.GetConditions<ConditionPiggyFull>(conditionGroup).ForEach((x) =>
             {
                 if (success)
                 {
                     success = IsConditionTrue(x);
                 }
             });
             
             Condition.GetConditions<ConditionCrossPromo>(conditionGroup).ForEach((x) =>
             {
                 if (success)
                 {
                     success = IsConditionTrue(x);
                 }
             });
             
             
             Condition.GetConditions<ConditionPlayer>(conditionGroup).ForEach((x) =>
             {
                 if (success)
                 {
                     success = IsConditionTrue(x);
                 }
             });
             
             Condition.GetConditions<ConditionJokerFriend>(conditionGroup).ForEach((x) =>
             {
                 if (success)
                 {
                     success = IsConditionTrue(x);
                 }
             });
             
             Condition.GetConditions<ConditionTimer>(conditionGroup).ForEach((x) =>
             {
                 if (success)
                 {
                     success = IsConditionTrue(x);
                 }
             });
             
             Condition.GetConditions<ConditionSlotDefinition>(conditionGroup).ForEach((x) =>
             {
                 if (success)
                 {
                     success = IsConditionTrue(x);
                 }
             });
             
             Condition.GetConditions<ConditionScreen>(conditionGroup).ForEach((x) =>
             {
                 if (success)
                 {
                     success = IsConditionTrue(x);
                 }
             });
             
             Condition.GetConditions<ConditionBuilding>(conditionGroup).ForEach((x) =>
             {
                 if (success)
                 {
                     success = IsConditionTrue(x);
                 }
             });
             
             // The group itself is returned, not a copy. An empty group passes here but yields an
             // empty list, which CanCreate treats as failure.
             if (success)
             {
                 return conditionGroup;
             }
         }

         // No group passed.
         return new List<Condition>();
     }
     
     /// <summary>
     /// Starts the cooldowns from the group stored by CanCreate, counts an impression, starts the
     /// offer timer for timed offers, saves the profile and shows the offer's screen.
     /// </summary>
     public void CreateOffer(string specialOfferId, float showDelay = 0)
     {
         SpecialOfferDefinition definition = m_Definitions.Find((x) => x._SpecialOfferId == specialOfferId);
         if (definition == null)
         {
             return;
         }
         
         // Uses the group stored by the last CanCreate call; nothing is evaluated again here.
         List<ConditionBasic> conditions =
             Condition.GetConditions<ConditionBasic>(m_AllowedConditions);

         conditions.ForEach((basicCondition =>
         {
             if (basicCondition._SessionTimeSaveZone != 0)
             {
                 // The key is the offer id plus the session group id, the same key that
                 // IsConditionTrue for basic conditions passes to Randomizer.SanceInTime.
                 Randomizer.SanceInTimeSetExpired(specialOfferId + basicCondition._SessionTimeGroupId);
             }
             
             if (basicCondition._TimeSaveZone != 0)
             {
                 // Two timers with the same length start here. For example, _TimeSaveZone 3600 and
                 // group "A" create "SpecialOfferSaveTimeID_" plus the offer id and
                 // "SpecialOfferTimeGroupID_A", and while either runs, basic conditions using them
                 // fail.
                 string timeId = SPECIAL_OFFER_SAVE_TIME_ID + specialOfferId;
                 string timeGroup = SPECIAL_OFFER_TIME_GROUP_ID + basicCondition._TimeGroupId;
                 TimeManager.Instance.CreateTimer(timeId, basicCondition._TimeSaveZone);
                 TimeManager.Instance.CreateTimer(timeGroup, basicCondition._TimeSaveZone);
             }
         }));

         
         SpecialOfferVO offer =
             UserModel.Instance.UserProfileVo.SpecialOffers.Find(x => x._SpecialOfferId == specialOfferId);
         // The record exists because the constructor adds one for each definition.
         offer._Impresions++;
         
         m_sessionInfos[specialOfferId]._SessionImpresion++;
         
         // A non-zero duration makes this a timed offer that stays running on its own timer.
         if (definition._TimeDuration != 0)
         {
             string timerId = SPECIAL_OFFER_TIMER_ID + specialOfferId;
             TimeManager.Instance.CreateTimer(timerId, definition._TimeDuration);
             m_lastTimeOfferCreated = specialOfferId;
             SIGNAL_NEW_TIME_OFFER.Dispatch();
         }
         
         // Saved before the screen opens, so the impression and timers are stored even if the
         // popup is never seen.
         UserModel.Instance.UserProfileVo.Save();
         
         
         ShowScreen(definition.Screen, showDelay);
     }


     /// <summary>
     /// Cancels any pending delayed show first. A zero delay opens the screen at once; otherwise
     /// the show is scheduled and tracked.
     /// </summary>
     private void ShowScreen(Type screen, float showDelay)
     {
         ClearAllWaitActions();
         if (showDelay != 0)
         {
            TimeoutElement timeout = CallBackManager.Instance.AddCallBack(showDelay, () =>
             {
                 ScreenHolder.Instance.ShowScreen(screen);
             });
            // Tracked so a later ShowScreen or ClearAllWaitActions can cancel it before it fires.
            _waitingActions.Add(timeout);
         }
         else
         {
             ScreenHolder.Instance.ShowScreen(screen);
         }
     }

     /// <summary>
     /// Removes each pending callback, then empties the list.
     /// </summary>
     public void ClearAllWaitActions()
     {
         for (int i = 0; i < _waitingActions.Count; i++)
         {
             _waitingActions[i].Remove();
         }
         _waitingActions.Clear();
     }

    /// <summary>
    /// Walks the profile's offer records in stored order and returns the first running offer with a
    /// known definition that is allowed on the current screen. If there is none, it returns an info
    /// with both fields null.
    /// </summary>
    public SpecialOfferInfo GetFirstSpecialOfferTimed()
     {
         List<SpecialOfferVO> offers = UserModel.Instance.UserProfileVo.SpecialOffers;
         for (int i = 0; i < offers.Count; i++)
         {
             SpecialOfferVO offer = offers[i];
             if (IsRunning(offer._SpecialOfferId))
             {
                 SpecialOfferDefinition definition =
                     m_Definitions.Find((x) => x._SpecialOfferId == offer._SpecialOfferId);
                 if (definition == null)
                 {
                     continue;
                 }

                 // Compared by the runtime type of the current screen object.
                 if (definition.allowedScreens.Contains(ScreenHolder.Instance._currentScreenItem.Screen.GetType()))
                 {
                     return new SpecialOfferInfo()
                     {
                         _Definition = definition,
                         _Vo = offer
                     };
                 }
             }
         }

         return new SpecialOfferInfo();
     }

     /// <summary>
     /// The remaining time on the offer's timer, formatted by TimeManager.
     /// </summary>
     public  string GetTimeLeftTimeOffer(string specialOfferId)
     {
         string timerId = SPECIAL_OFFER_TIMER_ID + specialOfferId;
         return TimeManager.Instance.GetTimerInfoExpireteTimeFormat(timerId);
     }
     
     public  float GetTimeLeftTimeOfferFloat(string specialOfferId)
     {
         string timerId = SPECIAL_OFFER_TIMER_ID + specialOfferId;
         return TimeManager.Instance.GetTimerInfoExpireteTimeFormatFloat(timerId);
     }
     
     /// <summary>
     /// An offer counts as running exactly while its offer timer runs.
     /// </summary>
     public  bool IsRunning(string specialOfferId)
     {
         return TimeManager.Instance.IsRunning(SPECIAL_OFFER_TIMER_ID + specialOfferId);
     }

     /// <summary>
     /// Returns true when something is shown or scheduled, and returns false while the tutorial
     /// runs. Each special id gets its own check first; if that check fails, the id falls through
     /// to the generic path of re-showing a running offer or creating a new one.
     /// </summary>
     private bool CreateOfferIfPossible(float showDelay, string specialOfferId)
     {
         if (TutorialController.IsRunning)
         {
             return false;
         }
         // For example, a player at level 15 with 5 collections gets the welcome popup while the
         // lucky wheel is not ready; at level 16 the id falls through to the generic path.
         if (specialOfferId == WELCOME_BONUS && LuckyWheelButtonScript.IsReady() == false)
         {
             if (UserModel.Instance.UserProfileVo.WelcomeBonusCollected <= 5 && UserModel.Instance.UserProfileVo.PlayerLevel < 16)
             {
                 ShowScreen(typeof(WelcomeBonusPopupView), showDelay);
                 return true;
             }
             
         }

         if (specialOfferId == LIVE_OPS)
         {
             // A null popup id means no live-ops event popup is pending.
             if (LiveOpsController.Instance.EventStartPopupID != null)
             {
                 // The key depends on the live-ops slot id.
                 string timer = "liveOp_timer_" + GameModel.Instance._GameState.LiveOps.SlotID;

                 if (TimeManager.Instance.IsRunning(timer) == false)
                 {
                     var cityInfo = CityHelper.GetCityInfo();
                     var cityReady = CityHelper.GetCityReadyForRewardTime();
                     
                     // Requires time before the city reward to be greater than zero, the lucky
                     // wheel not ready, and soft currency at least the city's total daily income.
                     if (cityReady > 0 && LuckyWheelButtonScript.IsReady() == false && cityInfo.DailySoftCurrencyIncomeTotal <= ProfileHelper.GetSoftCurrency())
                     {
                         // Starts the slot's timer with 7200, so this popup is not offered again
                         // while the timer runs. Clearing the popup id afterwards makes it show
                         // once.
                         TimeManager.Instance.CreateTimer(timer, 7200);
                         ShowScreen(LiveOpsController.Instance.EventStartPopupID, showDelay);
                         LiveOpsController.Instance.EventStartPopupID = null;
                         return true;
                     }
                 }
             }
         }
         
         if (specialOfferId == CROSS_PROMO_REWARD)
         {
             // TryToGetReward handles the reward itself, so nothing is shown here.
             if (CrossPromo.Instance.TryToGetReward())
             {
                 return true;
             }
         }

         if (specialOfferId == UPDATE_NEW_VERSION)
         {
             if (UpdateMediator.Instance.TryToShowUpdateVersionWindow())
             {
                 ShowScreen(typeof(UpdateVersionPopupView), showDelay);
                 return true;   
             }
         }
         
         if (specialOfferId == UPDATE_NEW_VERSION_REWARD)
         {
             if (UpdateMediator.Instance.TryToShowRewardFromUpdate())
             {
                 ShowScreen(typeof(UpdateRewardScreenView), showDelay);
                 return true;   
             }
         }
         
         // A running timed offer is shown again without checking conditions or counting a new
         // impression.
         if (IsRunning(specialOfferId))
         {
             SpecialOfferDefinition definition = m_Definitions.Find((x) => x._SpecialOfferId == specialOfferId);
             
             ShowScreen(definition.Screen, showDelay);
             return true;
         }

         // CanCreate must run before CreateOffer, because CreateOffer reads the condition group it
         // stores.
         if (CanCreate(specialOfferId))
         {
             CreateOffer(specialOfferId, showDelay);
             return true;
         }

         return false;
     }

     /// <summary>
     /// Immediately re-shows the first running timed offer that is allowed on the current screen.
     /// </summary>
     public bool ShowOfferIfRuning()
     {
         SpecialOfferInfo info = GetFirstSpecialOfferTimed();
         if (info._Vo != null && info._Definition != null && info._Definition.allowedScreens.
             Contains(ScreenHolder.Instance._currentScreenItem.Screen.GetType()))
         {
             ShowScreen(info._Definition.Screen, 0);
             return true;
         }

         return false;
     }
     
     /// <summary>
     /// Starts a new chain and tries the ids in the given order, so earlier ids take priority. For
     /// example, with ids A, B, C, D where B succeeds at i = 1, the queue becomes C, D; if C's
     /// definition has _ContinueAction false, only D stays. Ids without a definition stay queued.
     /// </summary>
     public bool CreateShowFirstOfferIfPossible(float delay, params string[] initParams)
     {
         m_LastDelay = delay;
         // Reset first, so a call where nothing shows leaves an empty chain.
         m_OffersInQueue = new List<string>();
         
         m_LastSpecialOffer = null;
         for(int i = 0; i < initParams.Length; i++)
         {
             string specialOfferId = initParams[i];
             bool result = CreateOfferIfPossible(delay, specialOfferId);
             if (result)
             {
                 m_LastSpecialOffer = specialOfferId;
                 m_OffersInQueue = initParams.ToList();
                 m_OffersInQueue.RemoveRange(0, i + 1);
                 m_OffersInQueue.RemoveAll((x) => m_Definitions.Any(( y) => y._SpecialOfferId == x) && m_Definitions.Find((y) => y._SpecialOfferId == x)._ContinueAction == false );
                 
                 return true;
             }
         }

         return false;
     }

     /// <summary>
     /// Tries the queued ids with the last delay plus 0.1 seconds; for example, a delay of 1
     /// becomes 1.1. On success it drops that id and every id before it; if none succeeds, the
     /// chain is cleared.
     /// </summary>
     public bool ContinueInAction()
     {
         for(int i = 0; i < m_OffersInQueue.Count; i++)
         {
             string specialOfferId = m_OffersInQueue[i];
             bool result = CreateOfferIfPossible(m_LastDelay + 0.1f, specialOfferId);
             if (result)
             {
                 m_LastSpecialOffer = specialOfferId;
                 // Ids skipped before the one that succeeded are dropped as well, so they are not
                 // tried again in this chain.
                 m_OffersInQueue.RemoveRange(0, i + 1);
                 return true;
             }
         }

         m_OffersInQueue = new List<string>();
         m_LastSpecialOffer = null;

         return false;
     }

     /// <summary>
     /// Clears the chain, so the next popup close does not continue it.
     /// </summary>
     public void CancelAllContinueActions()
     {
         m_OffersInQueue = new List<string>();
         m_LastSpecialOffer = null;
         m_LastDelay = 0;
     }

     #region Conditionals

     /// <summary>
     /// Passes when the session counter has reached _SessionEnabled, session impressions are below
     /// _SessionMaxImpresion, the random roll passes, and neither the group cooldown nor the offer
     /// cooldown is running. For example, _SanceToShow 0.3 passes when Random.value is at most 0.3.
     /// </summary>
     private bool IsConditionTrue(string specialOfferId, ConditionBasic condition)
     {
         SpecialOfferSessionInfo info = m_sessionInfos[specialOfferId];
         int sessionCounter = UserModel.Instance.UserProfileVo.SessionCounter;

         if (condition._SessionEnabled <= sessionCounter)
         {
             if (condition._SessionMaxImpresion > info._SessionImpresion)
             {
                 if (condition._SanceToShow >= UnityEngine.Random.value)
                 {
                     string timeGroup = SPECIAL_OFFER_TIME_GROUP_ID + condition._TimeGroupId;
                     string timeId = SPECIAL_OFFER_SAVE_TIME_ID + specialOfferId;
             
                     if (TimeManager.Instance.IsRunning(timeGroup) == false && TimeManager.Instance.IsRunning(timeId) == false)
                     {
                         // A zero _SessionTimeSaveZone skips the Randomizer check.
                         if (condition._SessionTimeSaveZone != 0 && !Randomizer.SanceInTime(specialOfferId + condition._SessionTimeGroupId, condition._SessionTimeSaveZone))
                         {
                             return false;
                         }

                         return true;
                     }
                 }
             }
         }

         return false;
     }
     
     /// <summary>
     /// Compares the configured level with the player's level; GREAT means the player is above
     /// _Level. For example, with _Level 10, GREAT passes at level 11 and fails at 10. An unmatched
     /// compare value fails.
     /// </summary>
     private bool IsConditionTrue(ConditionPlayer condition)
     {
         if (condition._Compare == ConditionPlayer.Compare.GREAT)
         {
             if (condition._Level < UserModel.Instance.UserProfileVo.PlayerLevel)
             {
                 return true;
             }
         }
         else if (condition._Compare == ConditionPlayer.Compare.GREAT_EQ)
         {
             if (condition._Level <= UserModel.Instance.UserProfileVo.PlayerLevel)
             {
                 return true;
             }
         }
         else if (condition._Compare == ConditionPlayer.Compare.LESS)
         {
             if (condition._Level > UserModel.Instance.UserProfileVo.PlayerLevel)
             {
                 return true;
             }
         }
         else if (condition._Compare == ConditionPlayer.Compare.LESS_EQ)
         {
             if (condition._Level >= UserModel.Instance.UserProfileVo.PlayerLevel)
             {
                 return true;
             }
         }
         else if (condition._Compare == ConditionPlayer.Compare.EQUALS)
         {
             if (condition._Level == UserModel.Instance.UserProfileVo.PlayerLevel)
             {
                 return true;
             }
         }

         return false;
     }
     
     private bool IsConditionTrue(ConditionPiggyFull condition)
     {
         return PiggyBankHelper.IsPiggyBankFull();
     }
     
     private bool IsConditionTrue(ConditionCrossPromo condition)
     {
         return CrossPromo.Instance.CanShowCrossPromo();
     }
     
     /// <summary>
     /// Passes when the timer's running state equals _IsTimerRunning, so one condition type can
     /// require the timer either running or stopped.
     /// </summary>
     private bool IsConditionTrue(ConditionTimer condition)
     {
         if (TimeManager.Instance.IsRunning(condition._TimerId) == condition._IsTimerRunning)
         {
             return true;
         }
         return false;
     }
     
     /// <summary>
     /// PREREQUISITE passes only when a level screen with a slot definition exists and its slot id
     /// is listed. Any other type fails when the current slot is listed and passes when no level
     /// screen is open.
     /// </summary>
     private bool IsConditionTrue(ConditionSlotDefinition condition)
     {
         if (condition._CondtionType == ConditionSlotDefinition.ConditionType.PREREQUISITE)
         {
             if (LevelScreenView.Instance.IsNullOrDestroyed() || LevelScreenView.Instance._CurrentSlotsDefinition.IsNullOrDestroyed())
             {
                 return false;
             }
             for (int i = 0; i < condition._SlotIds.Length; i++)
             {
                 string slotId = condition._SlotIds[i];
                 if (slotId == LevelScreenView.Instance._CurrentSlotsDefinition._SlotId)
                 {
                     return true;
                 }
             }
             
             return false;
         }

         if (LevelScreenView.Instance.IsNullOrDestroyed() == false && LevelScreenView.Instance._CurrentSlotsDefinition.IsNullOrDestroyed() == false)
         {
             for (int i = 0; i < condition._SlotIds.Length; i++)
             {
                 string slotId = condition._SlotIds[i];
                 if (slotId == LevelScreenView.Instance._CurrentSlotsDefinition._SlotId)
                 {
                     return false;
                 }
             }
         }



         return true;
     }


     /// <summary>
     /// PREREQUISITE passes when the current screen matches any listed screen, LIMIT when it
     /// matches none, and other types fail. With an empty list, PREREQUISITE fails and LIMIT
     /// passes.
     /// </summary>
     private bool IsConditionTrue(ConditionScreen condition)
     {
         switch (condition.CondtionType)
         {
             case ConditionScreen.ConditionType.PREREQUISITE:
                 return condition.Screens.Any(screen =>
                     ScreenHolder.Instance._currentScreenItem.IsScreen(screen));
             case ConditionScreen.ConditionType.LIMIT:
                 return condition.Screens.All(screen =>
                     !ScreenHolder.Instance._currentScreenItem.IsScreen(screen));
         }

         return false;
     }
     
     /// <summary>
     /// A building counts as built once its count in the city reaches the definition's _TimesBuy;
     /// for example, with _TimesBuy 2, a count of 1 is not built. With an empty id list, the first
     /// two types pass and AnyBuildingLeftToBuild fails.
     /// </summary>
     private bool IsConditionTrue(ConditionBuilding condition)
     {
         switch (condition.CondtionType)
         {
             case ConditionBuilding.ConditionType.AllBuilded:
                 foreach (string b in condition.BuildingsDefinitionIds)
                 {
                     int buyInSlot = CityHelper.GetCount(b);
                     var definition = BuildingFactory.GetDefinition<BuildingDefinition>(b);
                     if (buyInSlot < definition._TimesBuy)
                     {
                         return false;
                     }
                 }
                 return true;
             case ConditionBuilding.ConditionType.AllNotBuilded:
                 foreach (string b in condition.BuildingsDefinitionIds)
                 {
                     int buyInSlot = CityHelper.GetCount(b);
                     var definition = BuildingFactory.GetDefinition<BuildingDefinition>(b);
                     if (buyInSlot >= definition._TimesBuy)
                     {
                         return false;
                     }
                 }
                 return true;
             case ConditionBuilding.ConditionType.AnyBuildingLeftToBuild:
                 foreach (string b in condition.BuildingsDefinitionIds)
                 {
                     int buyInSlot = CityHelper.GetCount(b);
                     var definition = BuildingFactory.GetDefinition<BuildingDefinition>(b);
                     if (buyInSlot < definition._TimesBuy)
                     {
                         return true;
                     }
                 }
                 return false;
         }

         return false;
     }

     
     /// <summary>
     /// The first two flags are optional gates. The result then requires the joker-friend active
     /// zone state to equal _PrerequisiteJokerActive.
     /// </summary>
     private bool IsConditionTrue(ConditionJokerFriend jokerFried)
     {
         if (jokerFried._OnlyIfFreeNotUsed && UserModel.Instance.UserProfileVo.JokerFriendFreeActivations != 0)
         {
             return false;
         }

         if (jokerFried._RequireServerEnabled && ServerModel.Instance.CurrentServerConfig.JokerFriendFreeActivation == false)
         {
             return false;
         }

         return (jokerFried._PrerequisiteJokerActive == JokerFriendScript.IsJokerFriendActiveZone());
     }
     
     /// <summary>
     /// Needs at least one current best-deal product and checks only the first one. The three
     /// listed product ids pass directly; any other product passes unless it was bought in the
     /// current session.
     /// </summary>
     private bool IsConditionTrue(ConditionBestDeal condition)
     {
         if (PurchaseHelper.GetActualOfferBestDealProducts().Count > 0)
         {
             string currentProduct = PurchaseHelper.GetActualOfferBestDealProducts()[0].GameProductId;

             if (currentProduct == "OFFER_SPECIAL_DEAL5" 
                 || currentProduct == "OFFER_SPECIAL_DEAL6" 
                 || currentProduct == "OFFER_SPECIAL_DEAL7")
             {
                 return true;
             }
             
             if (UserModel.Instance.UserProfileVo.ProductsOwnedList.Any((x) => x.GameProductId == currentProduct && UserModel.Instance.UserProfileVo.SessionCounter == x.Session) == false)
             {
                 return true;
             }
         }

         return false;
     }
     
     /// <summary>
     /// Works on a copy of the owned list, so the RemoveAll calls below leave the profile's list
     /// unchanged.
     /// </summary>
     private bool IsConditionTrue(ConditionProduct condition)
     {
         List<BoughtGameProductVO> products = UserModel.Instance.UserProfileVo.ProductsOwnedList.ToList();
         if (condition._Filter != null)
         {
             FilterConditionCategory filterCategory = condition._Filter as FilterConditionCategory;
             FilterConditionProduct filterProduct = condition._Filter as FilterConditionProduct;
             
             if (filterCategory != null)
             {
                 if (condition._Filter._Inclusive)
                 {
                     // FindAll returns a new list, keeping only products whose category is listed.
                     products = products.FindAll((x) => filterCategory._CategoriesIds.Any((y) => y == x.CategoryId));
                 }
                 else
                 {
                     // The exclusive branch removes products whose category is in the listed ids.
                     products.RemoveAll((x) => filterCategory._CategoriesIds.Any((y) => y == x.CategoryId));
                 }
             }
             
             if (filterProduct != null)
             {
                 if (condition._Filter._Inclusive)
                 {
                     products = products.FindAll((x) => filterProduct._GameProductIds.Any((y) => y == x.GameProductId));
                 }
                 else
                 {
                     products.RemoveAll((x) => filterProduct._GameProductIds.Any((y) => y == x.GameProductId));
                 }
             }
         }
         
         // Keeps only purchases made in the current session.
         if (condition._OnlySession)
         {
             products.RemoveAll((x) => (x.Session != UserModel.Instance.UserProfileVo.SessionCounter));
         }

         // PREREQUISITE needs at least _Bought matching purchases and LIMIT needs fewer. For
         // example, with _Bought 2, one purchase fails PREREQUISITE and passes LIMIT.
         if (condition._CondtionType == ConditionProduct.ConditionType.PREREQUISITE && products.Count >= condition._Bought)
         {
             return true;
         }

         if (condition._CondtionType == ConditionProduct.ConditionType.LIMIT && products.Count < condition._Bought)
         {
             return true;
         }

         return false;
     }

     #endregion

     #region Actions

     /// <summary>
     /// Entering the city screen tries these offers after a delay of 1, in this priority order.
     /// </summary>
     public void ActionEnterToCityScreen()
     {
         CreateShowFirstOfferIfPossible(1, OFFER_BUILDING, OFFER_EXTRA_CURRENCY, JOKER_FRIEND_FREE, JOKER_FRIEND);
     }
     
     public void ActionEnterToMainScreen()
    {
        CreateShowFirstOfferIfPossible(1, LIVE_OPS);
    }
    
    /// <summary>
    /// Entering the slot screen triggers no offer.
    /// </summary>
    public void ActionEnterToSlotScreen()
    {
  
    }
    
     /// <summary>
     /// Running out of credits tries update-related screens first, then the offers in this order,
     /// with no delay.
     /// </summary>
     public void ActionNoCredits()
     {
         CreateShowFirstOfferIfPossible(0, 
             UPDATE_NEW_VERSION_REWARD, 
             UPDATE_NEW_VERSION,
             OFFER_BOOKS, 
             OFFER_BOOKS_V2,
             OFFER_ROULETTE,
             MYSTERY_OFFER,
             OFFER_DEVIL,
             OFFER_DEVIL_GOLD,
             OFFER_SOCIAL,
             BEST_DEAL,
             DEAL_OF_FUN,
             SPECIAL_OFFER_BIG,
             SPECIAL_OFFER,
             CHOOSE_3,
             CROSS_PROMO);
     }

     /// <summary>
     /// Closing the shop tries these offers in order with no delay.
     /// </summary>
     public void ActionShopClose()
     {
         CreateShowFirstOfferIfPossible(0, 
             DEAL_OF_FUN,
             SPECIAL_OFFER_BIG,
             SPECIAL_OFFER,
             CROSS_PROMO);
            
     }
     
     public void ActionRespinButttonClick()
     {
         CreateShowFirstOfferIfPossible(0, RESPIN_OFFER);
     }

     /// <summary>
     /// On start, the cross-promo reward is tried first and the plain special offer last.
     /// </summary>
     public void ActionStartApplication()
    {
        CreateShowFirstOfferIfPossible(1, CROSS_PROMO_REWARD,UPDATE_NEW_VERSION_REWARD, WELCOME_BONUS, UPDATE_NEW_VERSION,  SPECIAL_OFFER);
    }
    
    /// <summary>
    /// Returns whether the piggy-full offer was shown or scheduled.
    /// </summary>
    public bool ActionPigyFull()
    {
        AutoShowPiggy = true;
        return CreateShowFirstOfferIfPossible(0, PIGGY_FULL);
    }

    /// <summary>
    /// Regaining focus only tries the two reward screens.
    /// </summary>
    public void ActionFocusedApplication()
    {
        CreateShowFirstOfferIfPossible(1, CROSS_PROMO_REWARD, UPDATE_NEW_VERSION_REWARD);
    }


    /// <summary>
    /// Shows at most one level-up popup instead of an offer chain, in this priority: unlocked
    /// slots, then the too-much-extra-currency view, then unlocked buildings. Returns whether one
    /// was shown.
    /// </summary>
    public bool ActionLevelUpComplete(int firstLevel, int lastLevel)
    {
        // Reads the current slot from LevelScreenView.Instance, so a level screen with a slot
        // definition must exist.
        List<SlotsDefinition> newSlotUnlocked = SlotsFactory.GetUnlockSlotByLevelAndSlot(LevelScreenView.Instance._CurrentSlotsDefinition._SlotId, UserModel.Instance.UserProfileVo.PlayerLevel);
        List<BuildingDefinition> newUnlockedBuilding = BuildingFactory.GetUnlockedBuildings(firstLevel, lastLevel, true, true);
        
        if (newSlotUnlocked.Count  > 0)
        {
            ScreenHolder.Instance.ShowScreen<LevelUpUnlockSlotView>((popup) =>
            {
                popup.SetParams(newSlotUnlocked);
            });
            return true;
        } 
        // Shown once per manager instance, and only from the onboarding start level onward.
        if (CityHelper.GetIsMostExpensCostExceeded() && !tooMuchExtraCurViewShowed 
            && ProfileHelper.GetPlayerLevel() >= AllDefinitions.Onboarding.START_LEVEL_TOO_MUCH_EXTRA_CURRENCY)
        {
            tooMuchExtraCurViewShowed = true;
            ScreenHolder.Instance.ShowScreen<LevelUpTooMuchExtraCurrencyView>();
            return true;
        }

        if (newUnlockedBuilding.Count  > 0)
        {
            ScreenHolder.Instance.ShowScreen<LevelUpUnlockBuildingView>((popup) =>
            {
                popup.SetParams(newUnlockedBuilding);
            });
            return true;
        } 
        
        return false;
    }

    #endregion
  

    /// <summary>
    /// True when no owned product has the category id "CATEGORY_SHOP".
    /// </summary>
    public bool IsFirstTimeDealShop()
    {
        return UserModel.Instance.UserProfileVo.ProductsOwnedList.Find((x) => x.CategoryId == "CATEGORY_SHOP") == null;
    }

    #region Singleton


    /// <summary>
    /// Created on first access. The constructor reads the user profile and the offer definitions,
    /// so they must be loaded before this is first used.
    /// </summary>
    public static SpecialOfferManager Instance
    {
        get => m_Instance ?? (m_Instance = new SpecialOfferManager());
    }

    #endregion
}
}
