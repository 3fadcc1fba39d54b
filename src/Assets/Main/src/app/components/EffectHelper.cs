/*
 * Plays the coin-flight and particle effects shown when soft currency is granted.
 * AddSoftCurrencyAnimated and AddSoftCurrencyAnimatedSine credit the full amount through
 * ProfileHelper at once. They then split it across pooled coin objects whose count comes from
 * GetTotalCoins. As each coin arrives it adds its share to the top-bar counter and, when a
 * city-builder screen exists, to that screen's currency panel. Coins and most particles are
 * parented under this object, so it must be in a scene and awake before Instance is used.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.pool.gameObject;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.model;
using Assets.Main.src.app.utils.graphics;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.game.engines.sizzling;
using Assets.Main.src.app.screens;
using System;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.specialOffer;

namespace Assets.Main.src.app.components {

    public class EffectHelper : MonoBehaviour {

        /// <summary>
        /// Set in Awake, so the most recently awakened instance wins; it stays null until one has
        /// awoken.
        /// </summary>
        public static EffectHelper Instance;

        public EffectHelper() {
        }

        private void Awake() {
            EffectHelper.Instance = this;
        }

        /// <summary>
        /// Fixed eight-coin version driven by one DOTween sequence per coin instead of
        /// CallBackManager; the balance is credited from inside the eighth coin's sequence rather
        /// than up front.
        /// </summary>
        public void ObsoloteAddSoftCurrencyAnimated(int currencyValue, Vector3 startPosition, Vector3 endPosition) {

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.CoinsPick);
            int maxCoin = 8;
            for (int i = 1; i <= maxCoin; i++) {
                PoolableItemGO poolableItemGO = ObjectFactoryGO._getNewObject("Prefabs/CoinPoolableOld");
                GameObject gameObject = poolableItemGO.gameObject;
                gameObject.SetActive(true);
                gameObject.transform.localPosition = startPosition;
                gameObject.transform.localScale = Vector3.zero;
                gameObject.transform.SetParent(this.transform);

                Sequence sequence = DOTween.Sequence();
                sequence.Insert(0, gameObject.GetComponent<SpriteRenderer>().DOFade(1, 0.1f));
                sequence.Insert(0, gameObject.transform.DOScale(new Vector3(1, 1, 1), 0.6f));

                // Each coin first jumps to a random offset of -50..49 on x and -50..9 on y
                // (integer Random.Range excludes the upper bound).
                sequence.Insert(0, gameObject.transform.DOJump(new Vector3(gameObject.transform.localPosition.x + UnityEngine.Random.Range(-50, 50), gameObject.transform.localPosition.y + UnityEngine.Random.Range(-50, 10), 0), 50, 1, 0.6f));
                // The flight starts at 0.6s and lasts longer for later coins, so coin i lands at
                // 1.0 + 0.1·i seconds (coin 8 at 1.8s) and fades out right then, staggering
                // arrivals.
                sequence.Insert(0.6f, gameObject.transform.DOMove(endPosition, 0.4f + i * 0.1f));
                sequence.Insert(1f + i * 0.1f, gameObject.GetComponent<SpriteRenderer>().DOFade(0, 0.1f));

                if (i == maxCoin) {
                    // Runs at 1.2s, while coin 8 is still flying, and credits the whole value in
                    // one call.
                    sequence.InsertCallback(1.2f, () => {
                        ProfileHelper.AddSoftCurrency(currencyValue, Static.DEFAULT, false, 0.4f);
                    });
                }

                sequence.OnComplete(poolableItemGO._destroy);
            }
        }

        /// <summary>
        /// currencyDispatcher goes to ProfileHelper, initScale to each coin's MoveFromCircle, and
        /// overrideCoinsCount replaces the computed coin count unless it is -1.
        /// </summary>
        public void AddSoftCurrencyAnimated(long currencyValue, Vector3 startPosition, Vector3 endPosition, string currencyDispatcher = Static.DEFAULT, float initScale = 1, long overrideCoinsCount = -1) {
            PlayPickSound();

            long coins = GetTotalCoins(currencyValue);

            if (overrideCoinsCount != -1) {
                coins = overrideCoinsCount;
                // An override of 0 becomes 1, so the division below has a nonzero divisor and at
                // least one coin flies.
                if (coins == 0) {
                    coins = 1;
                }
            }

            // Integer division; the remainder goes to the last coin. For 1000 over 3 coins: 333,
            // 333, 334, summing back to 1000.
            long value = currencyValue / coins;

            // The profile gets the full amount now; the coins below only animate the displayed
            // counters.
            ProfileHelper.AddSoftCurrency(currencyValue, currencyDispatcher, true);

            for (int i = 1; i <= coins; i++) {
                long currency;
                if (i == coins) {
                    currency = value + (currencyValue - value * coins);
                }
                else {
                    currency = value;
                }

                // Spawn delays are random between 0 and 1 second for four or more coins, between 0
                // and 0.3s for two or three, and a near-immediate 0.01s for a single coin.
                float time = UnityEngine.Random.value * 1f;
                if (coins == 1) {
                    time = 0.01f;
                }
                else if (coins <= 3) {
                    time = UnityEngine.Random.value * 0.3f;
                }

                // Each callback captures this iteration's currency, so every coin adds its own
                // share when MoveFromCircle signals arrival; AddOnce drops the listener after its
                // first dispatch.
                CallBackManager.Instance.AddCallBack(time, delegate () {

                    PoolableItemGO poolableItemGO = ObjectFactoryGO._getNewObject("Prefabs/CoinPoolable");
                    poolableItemGO.gameObject.transform.SetParent(this.transform, false);
                    poolableItemGO.GetComponent<MoveFromCircle>().Init(startPosition, endPosition, initScale);
                    poolableItemGO.GetComponent<MoveFromCircle>().SIGNAL_COMPLETED.AddOnce(delegate () {

                        ListaTopScript.Instace.AddSoftVirutalCurrency(currency, 0.4f);
                        // The city-builder panel is updated only while that screen's Instance is
                        // non-null.
                        if (CityBuilderScreenView.Instance != null) {
                            CityBuilderScreenView.Instance._CurrencyPanelAnimator.AddSoftVirutalCurrency(currency, 0.4f);
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Plays the sizzling collect sound only when the current level engine's exact runtime type
        /// is SizzlingEngine, so a subclass would not match; a missing screen or engine, or any
        /// other type, falls back to the common coin sound.
        /// </summary>
        private void PlayPickSound() {

            if (!LevelScreenView.Instance.IsNullOrDestroyed() &&
                !LevelScreenView.Instance.CurrentLevelEngine.IsNullOrDestroyed()) {

                var levelEngine = LevelScreenView.Instance.CurrentLevelEngine.GetComponent<LevelEngine>();
                if (!levelEngine.IsNullOrDestroyed() && levelEngine.GetType() == typeof(SizzlingEngine)) {
                    SoundManager.PlaySFX(SoundModel.Instance.SlotSizzling.SizzlingCollectSound);
                    return;
                }
            }

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.CoinsPick);

        }

        /// <summary>
        /// Same split and up-front credit as AddSoftCurrencyAnimated, but coins launch on a fixed
        /// cadence along a MoveWithSine path, and action is scheduled alongside the last coin.
        /// </summary>
        public void AddSoftCurrencyAnimatedSine(long currencyValue, Vector3 startPosition, Vector3 endPosition, string currencyDispatcher = Static.DEFAULT, float initScale = 1, Action action = null) {

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.CoinsPick);

            long coins = GetTotalCoins(currencyValue);

            long value = currencyValue / coins;

            ProfileHelper.AddSoftCurrency(currencyValue, currencyDispatcher, true);

            for (int i = 1; i <= coins; i++) {
                long currency;

                // Coin i launches at i·0.18s, e.g. 5 coins at 0.18, 0.36, 0.54, 0.72 and 0.90s.
                float time = i * 0.18f;

                if (i == coins) {
                    currency = value + (currencyValue - value * coins);
                    // action shares the last coin's launch delay, so it fires about when that coin
                    // appears, not when it lands.
                    if (action != null) {
                        CallBackManager.Instance.AddCallBack(time, action);
                    }
                }
                else {
                    currency = value;

                }

                CallBackManager.Instance.AddCallBack(time, delegate () {

                    PoolableItemGO poolableItemGO = ObjectFactoryGO._getNewObject("Prefabs/CoinPoolableSine");
                    poolableItemGO.gameObject.transform.SetParent(this.transform, false);
                    poolableItemGO.GetComponent<MoveWithSine>().Init(startPosition, endPosition, initScale);
                    poolableItemGO.GetComponent<MoveWithSine>().SIGNAL_COMPLETED.AddOnce(delegate () {

                        ListaTopScript.Instace.AddSoftVirutalCurrency(currency, 0.4f);
                        if (CityBuilderScreenView.Instance != null) {
                            CityBuilderScreenView.Instance._CurrencyPanelAnimator.AddSoftVirutalCurrency(currency, 0.4f);
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Visual-only payout: spreads currentCoin over enough coins to fill roughly time seconds
        /// and reports progress through refreshCurrencyInfo instead of crediting the profile.
        /// </summary>
        public void ReplaceSoftCurrency(long currentCoin, float time, bool randomType, Vector3 startPosition, Vector3 endPosition, Action<long, long> refreshCurrencyInfo, Action completedAnimation) {
            const float timeBetweenEachCoin = 0.18f;
            // One coin per 0.18s, rounded up: time 1.0 gives Ceil(5.56) = 6 coins, launched at
            // 0.18 through 1.08s.
            long numCoins = (long)Mathf.Ceil(time / timeBetweenEachCoin);
            long totalCoins = 0;

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.CoinsPick);

            long value = currentCoin / (numCoins);
            for (int i = 1; i <= numCoins; i++) {
                long currencyCount;

                float time1 = i * timeBetweenEachCoin;
                if (i == numCoins) {
                    currencyCount = value + (currentCoin - value * numCoins);
                }
                else {
                    currencyCount = value;
                }

                CallBackManager.Instance.AddCallBack(time1, delegate () {

                    PoolableItemGO poolableItemGO = ObjectFactoryGO._getNewObject("Prefabs/CoinPoolableSine");
                    poolableItemGO.gameObject.transform.SetParent(this.transform, false);
                    // With randomType each coin gets a random choice of 0, 1 or 2 as the fourth
                    // Init argument instead of 1.
                    poolableItemGO.GetComponent<MoveWithSine>().Init(startPosition, endPosition, 1, randomType ? Randomizer.RandomObject(new int[] { 0, 1, 2 }) : 1);
                    poolableItemGO.GetComponent<MoveWithSine>().SIGNAL_COMPLETED.AddOnce(delegate () {
                        // totalCoins is shared by every arrival closure, so it is a running sum in
                        // arrival order; refreshCurrencyInfo receives that sum and this coin's
                        // share.
                        totalCoins += currencyCount;
                        refreshCurrencyInfo(totalCoins, currencyCount);

                        // The last share carries the division remainder, so the running sum
                        // reaches currentCoin once every coin has landed.
                        if (currentCoin == totalCoins)  {
                            completedAnimation();
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Maps a win to 1–26 coins on a log scale whose base is 45 times max bet over min bet,
        /// with max bet floored at 5000. With minBet 100 and maxBet 5000 the base is 2250: a win of
        /// 100 gives log 0 and 1 coin, 225000 gives log 1 and 26 coins, and anything below minBet,
        /// including 0, clamps to 1 coin.
        /// </summary>
        public long GetTotalCoins(long currencyValue) {
            long maxBet = ProfileHelper.GetMaxBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), Static.SLOT_DEF_MULTIPLAI);
            if (maxBet <= 5000) maxBet = 5000;

            long minBet = ProfileHelper.GetMinBetByPlayerLevel(ProfileHelper.GetPlayerLevel(), Static.SLOT_DEF_MULTIPLAI);

            // Pow(x, 1) is x itself; the 45.0f literal makes the product and the quotient float
            // arithmetic rather than integer division.
            float logBase = Mathf.Pow(45.0f * maxBet / minBet, 1);
            float win = (float)currencyValue / minBet;

            float result = Mathf.Log(win, logBase);

            result = Mathf.Max(result, 0);
            result = Mathf.Min(result, 1);

            // The cast truncates: a result of 0.5 gives 1 + 12.5, so 13 coins.
            long numCoins = (long)(1 + result * 25);

            return numCoins;
        }

        public void ShowParticlesSpecialOfferActivated(Vector3 position) {
            GameObject gameObject = LoadResourcesCache.Instance.LoadAndInit<GameObject>("Prefabs/ParticleSpecialOfferActivated");
            if (gameObject) {
                // Parented first and then placed by world position, so the given position holds
                // whatever this object's transform is.
                gameObject.transform.SetParent(this.transform, false);
                gameObject.transform.position = position;
            }
        }

        public GameObject ShowParticlesCoinsFall() {
            GameObject gameObject = LoadResourcesCache.Instance.LoadAndInit<GameObject>("Prefabs/ParticleCoinsFall");
            if (gameObject) {
                // Positioned before reparenting with worldPositionStays false, so the local
                // coordinates in effect after this assignment carry over unchanged under the new
                // parent.
                gameObject.transform.position = new Vector3(0, 500, -20);
                gameObject.transform.SetParent(this.transform, false);
            }
            // Returned whether or not the check above passed.
            return gameObject;
        }

        public void ShowParticlesStarsSmall(Vector3 position) {
            GameObject gameObject = LoadResourcesCache.Instance.LoadAndInit<GameObject>("Prefabs/ParticleStarsSmall");
            if (gameObject) {
                // Not reparented, unlike the other two effects.
                gameObject.transform.position = position;
            }
        }
    }
}
