/*
 * Scene-wide test switchboard for the slot engines: a singleton holding inspector flags for
 * automated test runs, logging, time scale and forced outcomes. ZadelNasobok and ZadelFeatureHru
 * raise a flag only for the duration of one synchronous spin click, so the engine must read it
 * inside that call. AddSpinLog records one line per spin. Once its counter reaches
 * _testTotalSpins, it stops autoplay and resets the test settings.
 */
using Assets.External_Assets.Utils.components;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;

using Assets.Main.src.app.model.user;
using Assets.Main.src.app.definitions;
using System;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Assets.Main.src.game.common;
using Math = System.Math;

namespace Assets.Main.src.game.components.simulator
{
    public class LevelEngineBoss : MonoBehaviour
    {
        public bool RISK_ALWAYS_WIN = false;

        /// <summary>
        /// Set in Awake; the last instance to wake wins.
        /// </summary>
        public static LevelEngineBoss Instance;

        [Header("Toto je Sefko vsetkych Enginov")]
        public bool IS_AUTO_TEST_MODE = false;
        public bool IS_LOG_ENABLED = false;
        public int _testCurrentSpin = 0;
        [Header("toto nic nerobi len informuje ci bol loose brain zapaty posledny otoc")]
        public bool IS_LOOSE_BRAIN_ACTIVE = false;

        public int WIN_SPINS_AFTER_PURCHASE = 0;

        /// <summary>
        /// Limited to 1–5 in the inspector. AddSpinLog sets it back to 1 when a test ends and asks
        /// the engine to reapply the time scale.
        /// </summary>
        [Range(1, 5)]
        public float _timeScaleMultiplier = 1;
        public int _testTotalSpins = 100;
        public float _testPercStavka = 1;
        [Header("zadeli nasobok betu (nasobok musi byt definovany)")]
        public float _testNasobok = 1;//Toto su hacky na zadele nasobok
        /// <summary>
        /// Kept out of serialization, so logs live only for the session.
        /// </summary>
        [System.NonSerialized]
        public List<string> Logs = new List<string>();
        public bool TestZadelNasobok { get; set; }//Toto su hacky na zadele nasobok
        public bool TestZadelFeatureGame { get; set; }
        public WinPrototypeVo WinPrototype { get; set; }

        public void Awake()
        {
            Instance = this;
        }

        public void Start()
        {

        }
        /// <summary>
        /// The flag is reset right after the call returns, so it affects only that one spin click.
        /// </summary>
        public void ZadelNasobok()
        {
            TestZadelNasobok = true;
            LevelEngine.Instance.SpinButtonClick();
            TestZadelNasobok = false;
        }

        public void ZadelFeatureHru()
        {
            TestZadelFeatureGame = true;
            LevelEngine.Instance.SpinButtonClick();
            TestZadelFeatureGame = false;
        }

        /// <summary>
        /// Before-spin credits add the bet back to current soft currency, and after-spin credits
        /// add totalWin, so the call is expected after the bet is taken and before the win is
        /// credited. With _testTotalSpins 100, calls 1–100 increment the counter and call 101 ends
        /// the test, giving 101 logged lines.
        /// </summary>
        public void AddSpinLog(long bet, long totalWin)
        {
            if (IS_LOG_ENABLED)
            {
                var creditsBeforeSpin = UserModel.Instance.UserProfileVo.SoftCurrency + bet;
                var creditsAfterSpin = UserModel.Instance.UserProfileVo.SoftCurrency + totalWin;
                string log = Logs.Count + " " + _testCurrentSpin + " " + creditsBeforeSpin + " " + bet + " " + totalWin + " " + creditsAfterSpin + " "+ProfileHelper.GetPlayerLevel();
                Logs.Add(log);
                Debug.Log(log);
                if (_testCurrentSpin < _testTotalSpins)
                {
                    _testCurrentSpin++;
                }
                else
                {
                    LevelEngine.Instance.StopAutoSpin();
                    IS_AUTO_TEST_MODE = false;
                    IS_LOG_ENABLED = false;
                    _testCurrentSpin = 0;
                    _testTotalSpins = 0;
                    _timeScaleMultiplier = 1;
                    LevelEngine.Instance.RefreshTimeScale();
                    Debug.LogError("-----TEST COMPLETE-----");
                }
            }
        }
        public void Update()
        {
        }


    }

}
