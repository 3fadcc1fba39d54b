/*
 * Runs a pick-a-basket bonus game. Each tap reveals the next symbol in AllSymbolsList and drops a
 * fruit into that symbol's container. After TryCountWin taps, the rest of the baskets are
 * revealed, the winning container is framed and a final window counts up its credits. SetParams
 * must run before the popup is shown, because it picks the winning symbol and tap count, resets
 * the baskets and builds the symbol list. The claim button closes every popup and passes the
 * winning container's credits to the MegaJokerEngine.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.screenshot;
using Assets.External_Assets.Utils.time;
using Assets.External_Assets.DORDELIX.core;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.game;
using Assets.Main.src.game.components.simulator;
#pragma warning disable CS0618 // Type or member is obsolete

using Assets.Main.src.game.engines.megaJoker;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.miniGames.kosiky
{
    [ScreenViewPath("MiniGames/MiniGameMegaJokerPopup")]
    public class MiniGameMegaJokerPopupView: ScreenView
    {
        /// <summary>
        /// BasketList, FruitsList and FruitContainers are matched by index. Symbol s maps to
        /// FruitContainers[s - 1].
        /// </summary>
        public List<UnityEngine.UI.Button> BasketList = new List<Button>();
        public List<UnityEngine.UI.Image> FruitsList = new List<UnityEngine.UI.Image>();
        public List<FruitContainerScript> FruitContainers = new List<FruitContainerScript>();
        
        public GameObject Panel;
        private int TryCountWin;
        private int TryCountCurrent;
        private int WinSymbol;
        public List<int> AllSymbolsList;
        private bool _isWin;
        
        // Sprites
        public Sprite FruitSprite1;
        public Sprite FruitSprite2;
        public Sprite FruitSprite3;
        public Sprite FruitSprite4;
        public Sprite FruitSprite5;
        public Image BgImage;
        public GameObject PanelEnd;
        public Text WinCreditText;

        protected override void Start()
        {
            base.Start();

            WinCreditText.gameObject.GetComponent<TextHelper>().SetPrefix("$");
            _winClaimButton.onClick.AddListener(ShowFinalWinWindowComplete);
        }

        private void RenderBackground()
        {
            if (BgImage != null)
            {
                // The screenshot becomes the blurred backdrop behind the end panel. The tint
                // material is cached in m_ShaderedMaterial after the first use.
                BgImage.sprite = ScreenshotHelper.TakeScreenshot(200, 2, 2);
                if (m_ShaderedMaterial == null)
                {
                    m_ShaderedMaterial = SharedMST.Instance.MATERIAL_BASIC_TINT;
                }

                BgImage.material = m_ShaderedMaterial;
            }
        }
        private void BasketClick(Button button)
        {
            // Once the game is won, whether by tapping or by the auto-test path, further taps are
            // ignored.
            if (_isWin)
                return;
            SoundManager.PlaySFX(SoundModel.Instance.SlotMegaJoker.MinigameMegaJokerKosikTap);
            
            TryCountCurrent += 1;
            // Removing the listeners and disabling the button stop the same basket from being
            // counted twice.
            button.onClick.RemoveAllListeners();
            button.interactable = false;
            button.gameObject.GetComponent<Image>()
                .DOFade(0.0f, 0.4f)
                .OnComplete(() => { button.gameObject.SetActive(false); });
            // Always takes the head of the list. Because of how PrepareSymbolList orders it, the
            // winning symbol reaches three fruits exactly on the last tap.
            FruitContainers[AllSymbolsList[0] - 1].AddFruit(button.transform.position);
            AllSymbolsList.RemoveAt(0);
            // Check win
            if (TryCountCurrent >= TryCountWin)
                _isWin = true;
                
            // Win - show final animation
            if (_isWin)
                ShowFinalAnimation();
        }
        
        private void ShowFinalAnimation()
        {
            var sequence = DOTween.Sequence();
            float currentTime = 1f;
            // Each basket still unopened is faded out one after another, 0.1 s apart from 1 s. Its
            // paired fruit image shows the next symbol from the remaining list.
            for(var i=0; i < BasketList.Count; i++)
            {
                var basket = BasketList[i];
                if (basket.interactable)
                {
                    basket.interactable = false;
                    currentTime += 0.1f;

                    basket.onClick.RemoveAllListeners();
                    sequence.Insert(currentTime, basket.gameObject.GetComponent<Image>()
                        .DOFade(0.0f, 0.4f)
                        .OnComplete(() => { basket.gameObject.SetActive(false); }));
                    
                    sequence.InsertCallback(currentTime, () =>
                    {
                        SoundManager.PlaySFX(SoundModel.Instance.SlotTiger.TigersWildSwitch);
                    });

                    var pom = FruitsList[i];
                    SetFruitTextureByType(pom, AllSymbolsList[0]);
                    AllSymbolsList.RemoveAt(0);
                    pom.gameObject.SetActive(true);
                    // Makes the fruit image transparent right away, so its fade-in inside the
                    // sequence starts from nothing.
                    pom.DOFade(0.0f, 0.001f);
                    sequence.Insert(currentTime, pom.DOFade(1.0f, 0.4f));
                }
            }
            
            // With three unopened baskets (at 1.1, 1.2 and 1.3 s), the frame and win sound come at
            // 1.8 s and the final window at 5.3 s.
            currentTime += 0.5f;
            sequence.InsertCallback(currentTime, () =>
            {
                FruitContainers[WinSymbol - 1].Ramcek.gameObject.SetActive(true);
            });
            
            sequence.InsertCallback(currentTime, () =>
            {
                SoundManager.PlaySFX(SoundModel.Instance.SlotMegaJoker.MinigameMegaJokerFruitWin);
            });
            
            currentTime += 3.5f;
            sequence.InsertCallback(currentTime, () =>
            {
                ShowFinalWinWindow(FruitContainers[WinSymbol - 1].WinCredits);
            });
        }

        public void ShowFinalWinWindow(long winCredit)
        {
            WinCreditText.text = string.Empty;
            // Takes a fresh screenshot for the backdrop each time the window opens.
            // ShowFinalWinWindowComplete destroys it again.
            RenderBackground();
            BgImage.gameObject.SetActive(true);
            PanelEnd.SetActive(true);
            
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.LevelUpFanfare);
            PanelEnd.transform.position = new Vector3(0, 0f, 0);
            PanelEnd.transform.localScale = new Vector3(0, 0f, 0);
            
            var sequence = DOTween.Sequence();
            // Gives the sequence this DOTween id, so it can be controlled together with other
            // tweens that share the id.
            sequence.SetId("LevelEngineTweensId");
            sequence.Insert(0, PanelEnd.transform.transform.DOScale(new Vector3(1f, 1f, 1f), .5f)
                .SetEase(Ease.OutBack));
            sequence.InsertCallback(0.5f, () =>
            {
                SetFinalWinCredit(winCredit);
            });
            // The claim button stays disabled for 3 s, until well after the 1 s count-up that
            // starts at 0.5 s has finished.
            sequence.InsertCallback(3f, () =>
            {
                _winClaimButton.interactable = true;
            });
        }
        
        private void SetFinalWinCredit(long winCredit)
        {
            // Resets to 0 first, so the animation always counts up from zero instead of from the
            // last value shown.
            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumber(0);
            WinCreditText.gameObject.GetComponent<TextHelper>().SetNumberWithAnimation(winCredit, 1.0f, 0f);
        }
        
        [SerializeField]
        private Button _winClaimButton;

        private void ShowFinalWinWindowComplete()
        {
            if (BgImage != null && BgImage.sprite != null)
            {
                // Destroys the backdrop's texture and sprite, which RenderBackground replaced with
                // a screenshot when the window opened.
                UnityEngine.Object.Destroy(BgImage.sprite.texture);
                UnityEngine.Object.Destroy(BgImage.sprite);
            }

            //Win end
            ScreenHolder.Instance.CloseAllPopups();
            ((MegaJokerEngine)LevelEngine.Instance).ShowFeatureGameComplete(FruitContainers[WinSymbol - 1].WinCredits);
        }

        private void SetFruitTextureByType(Image fruit, int type)
        {
            switch (type)
            {
                case 1:
                    fruit.sprite = FruitSprite1;
                    break;
                case 2:
                    fruit.sprite = FruitSprite2;
                    break;
                case 3:
                    fruit.sprite = FruitSprite3;
                    break;
                case 4:
                    fruit.sprite = FruitSprite4;
                    break;
                case 5:
                    fruit.sprite = FruitSprite5;
                    break;
                default:
                    // Any type outside 1–5 leaves the image without a sprite.
                    fruit.sprite = null;
                    break;
            }
        }

        public void SetParams(int multiplier = 10)
        {
            ((MegaJokerEngine)LevelEngine.Instance).RefreshTimeScale(false);
            PrepareWinSymbol(multiplier);
            _isWin = false;
            // Unity's integer Random.Range excludes the maximum, so this gives 3 to 11 taps.
            TryCountWin = Random.Range(3, 12);
            TryCountCurrent = 0;
            PrepareBaskets();
            PrepareSymbolList();
            InitFruitContainers();
            _winClaimButton.interactable = false;
            BgImage.gameObject.SetActive(false);
            PanelEnd.SetActive(false);
        }

        private void PrepareBaskets()
        {
            for (var i = 0; i < BasketList.Count; i++)
            {
                var basket = BasketList[i];
                basket.interactable = true;
                basket.onClick.RemoveAllListeners();
                basket.onClick.AddListener(() => { BasketClick(basket); });

                basket.gameObject.GetComponent<Image>()
                    .DOFade(1.0f, 0.01f)
                    .OnComplete(() => { basket.gameObject.SetActive(true); });

                var fruit = FruitsList[i];
                fruit.gameObject.SetActive(false);
            }
        }

        private void InitFruitContainers()
        {
            var bet = 10L;
            // Without a current level engine, the amounts are based on a bet of 10.
            if (LevelScreenView.Instance.CurrentLevelEngine != null)
                bet = LevelScreenView.Instance.CurrentLevelEngine.Bet;
            
            FruitContainers[0].Init(bet * 10);
            FruitContainers[1].Init(bet * 20);
            FruitContainers[2].Init(bet * 30);
            FruitContainers[3].Init(bet * 40);
            FruitContainers[4].Init(bet * 50);
        }

        /// <summary>
        /// Multiplier m maps to symbol m/10, and that symbol's container pays bet × m. Bet 100 with
        /// multiplier 30 gives symbol 3 and a prize of 3000. Any other multiplier falls back to
        /// symbol 1.
        /// </summary>
        private void PrepareWinSymbol(int multiplier = 10)
        {
            switch (multiplier)
            {
                case 10:
                    WinSymbol = 1;
                    break;
                case 20:
                    WinSymbol = 2;
                    break;
                case 30:
                    WinSymbol = 3;
                    break;
                case 40:
                    WinSymbol = 4;
                    break;
                case 50:
                    WinSymbol = 5;
                    break;
                default:
                    WinSymbol = 1;
                    break;
            }
        }

        /// <summary>
        /// Builds the tap order. The four losing symbols get two entries each (8), which are
        /// shuffled and cut to TryCountWin - 3 (0–8). Two winning symbols are added and shuffled,
        /// then a third is appended. No losing symbol can reach three. Example: win 2, five taps
        /// gives [2,4,1,2,2].
        /// </summary>
        private void PrepareSymbolList()
        {
            AllSymbolsList = new List<int>();
            for (int i = 1; i < 6; i++)
            {
                if (i == WinSymbol)
                    continue;
                AllSymbolsList.Add(i);
                AllSymbolsList.Add(i);
            }
            
            Randomizer.ShuffleList(AllSymbolsList);
            AllSymbolsList = AllSymbolsList.GetRange(0, TryCountWin - 3);
            AllSymbolsList.Add(WinSymbol);
            AllSymbolsList.Add(WinSymbol);
            
            Randomizer.ShuffleList(AllSymbolsList);
            AllSymbolsList.Add(WinSymbol);

            // This pool holds 25 entries. Each symbol already used is removed once, and the
            // shuffled rest is appended, so the whole list always has 25 entries.
            var prePareList = new List<int>() {1,1,1,1,1,1,1, 2,2,2,2,2,2, 3,3,3,3,3, 4,4,4,4, 5,5,5};
            foreach (var one in AllSymbolsList)
            {
                prePareList.Remove(one);
            }
            Randomizer.ShuffleList(prePareList);
            AllSymbolsList.AddRange(prePareList);
        }

        public override void FadeIn()
        {
            ((MegaJokerEngine)LevelEngine.Instance).RefreshTimeScale(false);
            // The panel slides down from 800 units above to the centre over 0.4 s.
            Panel.transform.localPosition = new Vector3(0, 800, 0);
            Panel.transform.DOLocalMoveY(0, 0.4f).SetEase(Ease.Linear).OnComplete(FadeInComplete);
        }

        private void FadeInComplete()
        {
            // In auto-test mode no taps happen. After 2 s the final animation reveals every basket
            // from the full list.
            if (LevelEngineBoss.Instance.IS_AUTO_TEST_MODE)
            {
                _isWin = true;
                CallBackManager.Instance.AddCallBack(2f, ShowFinalAnimation);
            }
        }
    }
}
