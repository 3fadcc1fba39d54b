/*
 * Popup with a text field that either runs a built-in tester command or redeems a coupon through a
 * web request. Awake registers the commands in a dictionary keyed by their first word.
 * ActivateCoupon splits the input on spaces and runs a matching command with the second word as
 * its argument; otherwise it sends the whole input to the coupon service. WaitForRequest waits for
 * the reply, and DecodeResponse decrypts it, parses it and applies its rewards. MessageText is the
 * status line that every path writes to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.storage;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.screens.components;

namespace Assets.Main.src.app.screens.coupons
{
    [ScreenViewPath("ServiceKeyPopup")]
    public class ServiceKeyView : ScreenView
    {
        public GameObject Panel;
        public Button CloseButton;
        public Button SendButton;
        public InputField Inputfield;
        public Text MessageText;
        public Button _PrefabButton;

        /// <summary>
        /// Maps a command name to its action; the action gets the second space-separated word of
        /// the input, or an empty string when there is none.
        /// </summary>
        private Dictionary<string, Action<string>> m_Cheats = new Dictionary<string, Action<string>>();
        /// <summary>
        /// Guards the codes command so it creates its buttons only on the first run.
        /// </summary>
        private bool m_inicializedCodes;

        protected override void Awake()
        {
            base.Awake();

            CloseButton.onClick.AddListener(OnCloseButtonClick);
            SendButton.onClick.AddListener(OnSendButtonClick);

            // For example, setlevel 12 sets PlayerLevel to 12, writes 12 to a separate
            // LocalStorage entry, saves the profile through both save calls, then calls
            // BuildingFactory.RecountCourcesBuilding.
            m_Cheats["setlevel"] = (param1) =>
            {
                var value = int.Parse(param1);

                UserModel.Instance.UserProfileVo.PlayerLevel = value;
                LocalStorage.Save(value, AllDefinitions.FACEBOOK_LOGIN_SKIP_LEVEL_ID);
                UserModel.Instance.UserProfileVo.Save();
                UserModel.Instance.SaveUserProfile();
                AnalyticsWrapper.TrackTester();
                MessageText.text = string.Format("<color=#FF0000FF> Set Level {0}</color>", value);

                BuildingFactory.RecountCourcesBuilding();
            };

            // Replaces the soft currency balance with the given amount instead of adding to it.
            m_Cheats["setcoins"] = (param1) =>
            {
                var value = long.Parse(param1);

                ProfileHelper.SetSoftCurrency(value);
                UserModel.Instance.SaveUserProfile();
                MessageText.text = string.Format("<color=#FF0000FF> Set Coins {0}</color>", value);
                AnalyticsWrapper.TrackTester();
            };

            // Unlike setcoins, this adds the amount to each of three currencies, so setcurrencies
            // 500 raises each balance by 500.
            m_Cheats["setcurrencies"] = (param1) =>
            {
                {
                    var value = long.Parse(param1);

                    ProfileHelper.AddCurrencyById(CurrencyID.CURRENCY_COINS, value);
                    ProfileHelper.AddCurrencyById(CurrencyID.EXTRA_CURRENCY_1, value);
                    ProfileHelper.AddCurrencyById(CurrencyID.EXTRA_CURRENCY_2, value);
                    UserModel.Instance.SaveUserProfile();
                    MessageText.text = string.Format("<color=#FF0000FF> Set Currencies {0}</color>", value);
                    AnalyticsWrapper.TrackTester();
                }
            };

            m_Cheats["settime"] = (param1) =>
            {
                // The text is parsed as a whole number first, so only integer text is accepted;
                // the result is then passed to TimeManager as a float.
                var value = (float)long.Parse(param1);

                TimeManager.Instance.SetAllRuningToTime(value);
                UserModel.Instance.SaveUserProfile();
                MessageText.text = string.Format("<color=#FF0000FF> Set Time {0}</color>", value);
                AnalyticsWrapper.TrackTester();
            };

            // Hides the close, send and input controls so nothing else can be entered, then wipes
            // both LocalStorage stores and the profile. It then listens for the two
            // online-clearing events to report progress, and the second event quits the
            // application.
            m_Cheats["clearme"] = (param1) =>
            {
                MessageText.text = "<color=#FF0000FF>Profile Cleaning 0/2 Progressing...</color>";

                CloseButton.gameObject.SetActive(false);
                SendButton.gameObject.SetActive(false);
                Inputfield.gameObject.SetActive(false);

                LocalStorage.ClearAll();
                LocalStorage.ClearAllREFACTORING();
                UserModel.Instance.ClearProfile();

                UserModel.Instance.FirebaseScript.ClearProfileCookieCompleted.AddListener(() =>
                    {
                        Debug.LogError("Saving Online Profile Progress: 1/2");
                        MessageText.text = "<color=#FF0000FF>Profile Cleaning 1/2 Progressing...</color>";
                    });

                UserModel.Instance.FirebaseScript.ClearProfileCompleted.AddListener(() =>
                {
                    Debug.LogError("Saving Online Profile Progress: 2/2 Completed!");
                    MessageText.text = "<color=#0CFF00>Profile Cleaning 2/2 Completed </color>";

                    Application.Quit();
                });

                AnalyticsWrapper.TrackTester();

                if (LuckyWheelButtonScript.Instance != null)
                {
                    LuckyWheelButtonScript.Instance.CancelNotification();
                }
            };

            // Adds an owned-product record with zero price and the current session and impression
            // counters, the same shape the noAds coupon reward adds, then saves the profile.
            m_Cheats["adfree"] = (param1) =>
            {
                UserModel.Instance.UserProfileVo.ProductsOwnedList.Add(
                    new BoughtGameProductVO(
                        "AdsFreeCode",
                        "CodeKey",
                        "CodeKeyID",
                        0d,
                        0,
                        DateTime.UtcNow,
                        UserModel.Instance.UserProfileVo.SessionCounter,
                        0,
                        0,
                        UserModel.Instance.UserProfileVo.ImpressionBuySomethingCounter));
                UserModel.Instance.UserProfileVo.Save();
                UserModel.Instance.SaveUserProfile();
                MessageText.text = "<color=#FF0000FF>No Ads Activated:</color>";
            };

            m_Cheats["notifme"] = (param1) =>
            {
                // Integer Random.Range excludes the upper bound, so the type is one of the first
                // four values, 0 to 3.
                var type = (NotificationWrapper.Types)UnityEngine.Random.Range(0, 4);
                // The stored id is raised and saved before sending, so each test notification gets
                // a new id.
                GameModel.Instance._GameState.LastNotificationDailyBonusId++;
                GameModel.Instance.Save();
                NotificationWrapper.Notification(10, "NORDEDOR Slotsv4", "Test!", GameModel.Instance._GameState.LastNotificationDailyBonusId, type);
                MessageText.text = "<color=#FF0000FF> test notification sent</color>";
                AnalyticsWrapper.TrackTester();
            };

            m_Cheats["debugads"] = (param1) =>
            {
                AdsHelper.Instance.Interstitial.ShowDebug();
                AdsHelper.Instance.RewardedVideo.ShowDebug();
                MessageText.text = "<color=#FF0000FF> debug ads</color>";
            };

            m_Cheats["settester"] = (param1) =>
            {
                AnalyticsWrapper.TrackTester();
                MessageText.text = "<color=#FF0000FF> settester!</color>";
            };

            m_Cheats["adid"] = (param1) =>
            {
                AndroidNativeFunctions.ShowToast("AdvertisingId: " + AndroidNativeFunctions.AndroidAdvertisementId());
                MessageText.text = "<color=#FF0000FF>AdvertisingId:</color>" + UserModel.Instance.UserProfileVo.AdvertisingId;
            };

            // Lists every other command as a button that copies its name into the input field.
            // Buttons stack 30 units apart from y 240 downward, so the first sits at 240, the
            // second at 210 and so on, in the dictionary's enumeration order.
            m_Cheats["codes"] = (param1) =>
            {
                if (!m_inicializedCodes)
                {
                    var index = 0;
                    foreach (var cheat in m_Cheats)
                    {
                        if (cheat.Key != "codes")
                        {
                            Button buttonObj = Instantiate(_PrefabButton);
                            // Each foreach iteration has its own cheat variable, so each button
                            // captures its own key.
                            buttonObj.onClick.AddListener(() =>
                            {
                                Inputfield.text = cheat.Key;
                            });

                            buttonObj.transform.localPosition = new Vector3(10, -index * 30 + 240, 0);
                            buttonObj.gameObject.GetComponentInChildren<Text>().text = cheat.Key;
                            buttonObj.gameObject.SetActive(true);
                            // Parenting with worldPositionStays false keeps the local position set
                            // above, now relative to this popup.
                            buttonObj.transform.SetParent(transform, false);

                            index++;
                        }
                    }

                    m_inicializedCodes = true;
                }
            };

            m_Cheats["setdebug"] = (param1) =>
            {
                if (!GameModel.Instance.IsNullOrDestroyed())
                {
                    // Flips the current debug mode and reports the new value; the else branch
                    // covers GameModel being absent.
                    GameModel.Instance.SetDebugMode(!GameModel.Instance.IsDebugMode());
                    MessageText.text = string.Format("<color=#FF0000FF> Success! Debug mode = {0}</color>", GameModel.Instance.IsDebugMode());
                }
                else
                {
                    MessageText.text = string.Format("<color=#FF0000FF> UNABLE TO SET!</color>");
                }
            };

            m_Cheats["showtestgroup"] = (param1) =>
            {
                if (!UserModel.Instance.IsNullOrDestroyed())
                {
                    MessageText.text = "<color=#FF0000FF> Test Group: " + UserModel.Instance.UserProfileVo.TestGroup + "</color>";
                }
                else
                {
                    MessageText.text = "<color=#FF0000FF> Unable to Show!</color>";
                }
            };
        }

        private void OnSendButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            // The click is logged under the class and method name before the raw input text runs.
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);
            ActivateCoupon(Inputfield.text);
        }

        private void OnCloseButtonClick()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(GetType().Name + "/" + MethodBase.GetCurrentMethod().Name);

            ScreenHolder.Instance.CloseLastPopup();
        }

        public override void Init()
        {
            base.Init();

            // Clears the input and message each time the popup opens, after the base setup.
            Inputfield.text = string.Empty;
            MessageText.text = string.Empty;
        }

        /// <summary>
        /// Matching on the first word is exact and case-sensitive: setlevel 5 runs setlevel with 5,
        /// while SetLevel 5 matches nothing and goes to the coupon service as the full text.
        /// </summary>
        public void ActivateCoupon(String inputString)
        {
            foreach (var cheat in m_Cheats)
            {
                if (cheat.Key == GetKey(inputString))
                {
                    // Only the second word is passed and anything after it is ignored, so setcoins
                    // 100 200 sets 100.
                    m_Cheats[GetKey(inputString)].Invoke(GetParameter(inputString));
                    return;
                }
            }

            // When no command matches, the full input, spaces included, becomes the key query
            // value of the request, and WaitForRequest handles the reply as a coroutine.
            var urlWithKey = "http://coupons.example/coupons/coupons.php?k=" + inputString;
            WWW www = new WWW(urlWithKey);
            StartCoroutine(WaitForRequest(www));
        }

        private string GetKey(string key)
        {
            string[] stringSeparators = new string[] { " " };
            // Empty entries are kept, so even an empty input yields one element and index 0 always
            // exists.
            var contentWithParams = key.Split(stringSeparators, StringSplitOptions.None);
            return contentWithParams[0];
        }

        private string GetParameter(string key)
        {
            string[] stringSeparators = new string[] { " " };
            var contentWithParams = key.Split(stringSeparators, StringSplitOptions.None);
            if (contentWithParams.Length > 1)
            {
                return contentWithParams[1];
            }
            return string.Empty;
        }

        private IEnumerator WaitForRequest(WWW www)
        {
            // Yielding the WWW pauses the coroutine until the request finishes.
            yield return www;

            // check for errors
            if (www.error == null)
            {
                DecodeResponse(www.text);
            }

            else
            {
                MessageText.text = "<color=#FF0000FF>WWW Error: " + www.error + "</color>  Check your internet connection.";
            }
        }

        private void DecodeResponse(string value)
        {
            // The reply is decrypted before parsing, so the body is expected to be encrypted JSON
            // for CouponVo.
            var content = EasyCrypt.Decrypt(value);
            var vo = JsonConvert.DeserializeObject<CouponVo>(content);

            if (vo.status == "failed")
            {
                // Only these five reasons are shown; a failed reply with any other reason leaves
                // the message unchanged, and the popup stays open on failure.
                if (vo.reason == "DB ERROR" || vo.reason == "INPUT EMPTY" || vo.reason == "KEY INVALID" || vo.reason == "KEY INACTIVE" || vo.reason == "KEY EXPIRED")
                {
                    MessageText.text = "<color=#FF0000FF>fail: " + vo.reason + "</color>";
                }
            }

            if (vo.status == "success")
            {
                // Result entries are applied in order, and types other than addGold, noAds and
                // setLevel are skipped; one reply can carry several entries.
                foreach (var item in vo.result)
                {
                    if (item.type == "addGold")
                    {
                        // Gold is added through the animated effect, which runs from the origin to
                        // the position given by ListaTopScript.Instace.GetCoinPosition().
                        EffectHelper.Instance.AddSoftCurrencyAnimated(int.Parse(item.value), Vector3.zero, ListaTopScript.Instace.GetCoinPosition());
                    }

                    if (item.type == "noAds")
                    {
                        UserModel.Instance.UserProfileVo.ProductsOwnedList.Add(
                            new BoughtGameProductVO(
                                "AdsFreeServiceKey",
                                "ServiceKey",
                                "ServiceKeyID",
                                0d,
                                0,
                                DateTime.UtcNow,
                                UserModel.Instance.UserProfileVo.SessionCounter,
                                0,
                                0,
                                UserModel.Instance.UserProfileVo.ImpressionBuySomethingCounter));
                        UserModel.Instance.UserProfileVo.Save();
                        UserModel.Instance.SaveUserProfile();
                    }

                    // Unlike the setlevel command, this only sets and saves the level, with no
                    // extra LocalStorage entry and no building recount.
                    if (item.type == "setLevel")
                    {
                        var levelValue = int.Parse(item.value);

                        UserModel.Instance.UserProfileVo.PlayerLevel = levelValue;
                        UserModel.Instance.UserProfileVo.Save();
                        UserModel.Instance.SaveUserProfile();
                    }
                }

                // The popup closes only after a success reply, once all entries are applied.
                ScreenHolder.Instance.CloseLastPopup();
            }
        }
    }
}
