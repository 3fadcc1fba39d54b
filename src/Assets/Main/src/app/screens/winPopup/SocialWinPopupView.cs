/*
 * Shows the end-of-tournament result popup: first a ranked list of players scrolled to the local
 * player's row, then, if that player won, a four-second coin count-up with fireball and light
 * effects before the coins are collected. SetParams fills the list through RedrawTable and
 * ScrollToPlayer, and closing the list either starts StartAnimation or closes the popup. Update
 * times the count from m_StarTime and m_Start and calls AnimationCompleted once when it ends.
 * m_CanCloseStep moves from SKIP to COLLECT to DONE; it decides what the back button does and
 * whether the screen may close, and CloseMe marks the tournament CLAIMED.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.model;
using Assets.Scripts;
using Assets.NordeDor.Unity.Framework.MonoBehaviours;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Main.src.app.components;
using System;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.game.engines.Social;

namespace Assets.Main.src.app.screens.winPopup
{
    [ScreenViewPath("Prefabs/Social/SocialWinPopup")]

    public class SocialWinPopupView : ScreenView
    {
        public Text Caption;
        public TextHelper PrizePool;
        public Text ButtonText;
        public Image BadgeImage;
        /*General*/
        public GameObject Panel;
        public TextHelper CoinsText;
        public TextHelper CoinsTextFinal;
        public  AnimationBasic Animations;
        public Button SkipButton;
        public Button CollectButton;
        public GameObject[] FireballPrefabs;
        /// <summary>
        /// Idle fireballs ready for reuse; GetFireBallFromPool takes from the front and creates a
        /// new one when this is empty.
        /// </summary>
        private List<GameObject> m_Pool;
        /// <summary>
        /// Fireballs currently flying; each is removed again in its tween's OnComplete.
        /// </summary>
        private List<GameObject> m_OnStage;/*Ball on stage*/
        public DynamicMaterial LeftLight;
        public DynamicMaterial RightLight;
        public DynamicMaterial WinLight;
        /// <summary>
        /// Parent object that idle and recalled fireballs are moved under.
        /// </summary>
        public GameObject _Pool;
        /*List*/
        [Header("WinList")]
        public GameObject WinPopup;
        public Transform WinListTransform;
        public GameObject ListItemGOBig;
        public Button CloseListButton;
        public ScrollRect Scroller;
        public Transform TopHolder;
        public Transform BottomHolder;
        /// <summary>
        /// Time.time when the coin count started; Update measures progress from it, and Skip zeroes
        /// it to end the count early.
        /// </summary>
        private float m_StarTime;
        /// <summary>
        /// True only between StartAnimation and AnimationCompleted, so the completion runs once per
        /// count.
        /// </summary>
        private bool m_Start;
        private bool isBackground;
        private long m_winAmount;
        private enum CloseStep
        {
            SKIP,
            COLLECT,
            DONE
        }
        private const float m_TotalTime = 4f;
        /// <summary>
        /// Progresses SKIP, then COLLECT (set in AnimationCompleted), then DONE (set in CloseMe);
        /// CanClose and NavigationBackClicked read it.
        /// </summary>
        private CloseStep m_CanCloseStep = CloseStep.SKIP;

        /// <summary>
        /// Set false while a mid-list scroll tween runs and true when any scroll tween completes;
        /// non-forced ScrollToPlayer calls only scroll when it is true.
        /// </summary>
        private bool animReady;
        private Transform playerTransform;
        private int playerIndex;
        private long playerPoints;
        private long playerLastPoints;
        private long playerWin;
        private SocialDefinitions.ETournamentType currTournament;
        public override void Init()
        {

        }

        /// <summary>
        /// _playerIndex indexes the list actually shown: in background mode that is the filtered
        /// list of players with a jackpot win, not the full tournament list.
        /// </summary>
        public void SetParams(int _playerIndex, TournamentData _tournament, bool _isBackground)
        {
            var socialMng = SocialManager.Instance();
            int playerIndex = _playerIndex;

            var tournament = _tournament;
            this.currTournament = tournament.GetEType();
            this.isBackground = _isBackground;

            // Background mode shows only winners, e.g. 20 players of whom 3 won gives a 3-row list
            // with indices 0 to 2.
            var listSource = !isBackground ? tournament.players : tournament.players.Where(p => p.GetJackpotWin() > 0).ToList();

            m_CanCloseStep = CloseStep.SKIP;

            m_winAmount = listSource[playerIndex].GetJackpotWin();
            BadgeImage.sprite = socialMng.GetBadge(tournament.GetEType());
            Caption.text = tournament.GetName();
            PrizePool.SetPrefix("$");
            PrizePool.SetNumberWithAnimation(tournament.GetJackpot());

            // Scrolls with an offset of 3 rows and forces the scroll even though no earlier scroll
            // has completed.
            RedrawTable(Scroller, WinListTransform, ListItemGOBig, listSource, playerIndex, 3, true);

            // A zero win labels the button CLOSE, matching OnTableClose, which then closes instead
            // of starting the coin count.
            ButtonText.text = m_winAmount > 0 ? "COLLECT" : "CLOSE";

            base.Init();
            // The list popup is shown first; the win panel only appears from OnTableClose.
            ShowTopTable();
        }

        /// <summary>
        /// Creates one row per player under targetTransform, then fills every child by its sibling
        /// index, so targetTransform must be empty on entry or an index would run past players;
        /// CloseMe destroys the rows for that reason.
        /// </summary>
        public void RedrawTable(ScrollRect scroller, Transform targetTransform, GameObject newItemGo, List<PlayerData> players, int playerId, int itemOffset = 5, bool forceAnim = false, Action onScrollAction = null)
        {
            for (int i = 0; i < players.Count; i++)
            {
                GameObject item = GameObject.Instantiate(newItemGo, targetTransform);
                item.SetActive(true);
            }

            foreach (Transform child in targetTransform)
            {
                int index = child.GetSiblingIndex();
                PlayerData currPlayerData = players[index];

                // An empty nick is replaced with a random name and written back into the
                // PlayerData, so the name stays the same on later redraws.
                if (currPlayerData.GetNick() == string.Empty)
                    currPlayerData.Nick = OponentsHelper.Instance().GetRandomName(0.8f);
                    
                // The local player's row shows the local player name rather than the stored nick.
                child.GetComponent<PlayerDataItemScript>().SetupValues(index, index == playerId ? OponentsHelper.Instance().GetPlayerName() : currPlayerData.GetNick(), currPlayerData.GetPoints(), currPlayerData.GetLastPoints(), currPlayerData.GetJackpotWin(), false);
                if (playerId == index)
                {
                    // The cached values below are read after UpdateLastValue, and SwitchGoState
                    // uses them for the pinned copy of this row.
                    currPlayerData.UpdateLastValue();
                    this.playerTransform = child;
                    this.playerIndex = index;
                    this.playerPoints = currPlayerData.GetPoints();
                    this.playerLastPoints = currPlayerData.GetLastPoints();
                    this.playerWin = currPlayerData.GetJackpotWin();
                }
            }

            ScrollToPlayer(scroller, targetTransform, newItemGo, playerId, onScrollAction, itemOffset, forceAnim);
        }

        /// <summary>
        /// Acts only while the scroll view is at rest; a moving list ignores the call, including
        /// onScrollAction.
        /// </summary>
        public void ScrollToPlayer(ScrollRect scroller, Transform targetTransform, GameObject itemGo, int playerId, Action onScrollAction, int offSet = 5, bool force = false)
        {
            if (scroller.velocity == Vector2.zero)
            {
                if (force || targetTransform.childCount != 0 && animReady)
                {
                    int maxScroll = targetTransform.childCount - 1;
                    RectTransform rectTransform = (RectTransform)targetTransform;
                    int scrollOffset = offSet;

                    float size = ((RectTransform)itemGo.transform).sizeDelta.y;
                    // Target local Y of the content for a mid-list player: with rows 100 units
                    // tall, offset 3 and playerId 10, the content moves to (10 - 3) * 100 = 700.
                    float item = (playerId - scrollOffset) * size;

                    // Duration is scaled by Time.timeScale.
                    float time = 1f * Time.timeScale;

                    // Players within offSet rows of the end snap to the bottom (normalized 0),
                    // e.g. 30 rows and offset 3 means playerId 26 or more; those at or below
                    // offSet snap to the top (1).
                    if (playerId >= maxScroll - scrollOffset)
                    {
                        scroller.DOVerticalNormalizedPos(0, time).SetEase(Ease.InOutCubic).OnComplete(() =>
                        {
                            scroller.StopMovement();
                            animReady = true;
                        });
                    }
                    else if (playerId <= scrollOffset)
                    {
                        scroller.DOVerticalNormalizedPos(1, time).SetEase(Ease.InOutCubic).OnComplete(() =>
                        {
                            scroller.StopMovement();
                            animReady = true;
                        });               
                    }
                    else
                    {
                        animReady = false;
                        rectTransform.DOLocalMoveY(item, time).SetEase(Ease.InOutCubic).OnComplete(()=>
                        {
                            scroller.StopMovement(); 
                            animReady = true;
                        });
                    }
                }
                // The callback runs as soon as the tween starts, not when it finishes.
                if (!onScrollAction.IsNullOrDestroyed())
                {
                    onScrollAction();
                }
            }
        }

        /// <summary>
        /// Keeps a pinned copy of the player's row visible at TopHolder or BottomHolder while the
        /// real row is scrolled outside that range.
        /// </summary>
        private void OnScrollChange()
        {
            if (playerTransform.IsNullOrDestroyed())
                return;

            Vector2 selfPos = ((RectTransform)playerTransform).anchoredPosition;
            Vector2 listAtPos = ((RectTransform)WinListTransform).anchoredPosition;
            // Row position relative to the list's origin, e.g. list at y 400 and row at y -350
            // gives 50, which pins the copy at the top.
            int myPosInList = Mathf.RoundToInt(listAtPos.y + selfPos.y);

            // Lower limit is the vertical distance from TopHolder to BottomHolder; a row at or
            // below it pins the copy at the bottom.
            int negMaxPos = Mathf.RoundToInt(((RectTransform)BottomHolder).anchoredPosition.y - ((RectTransform)TopHolder).anchoredPosition.y);
            
            if (myPosInList >= 0)
            {
                SwitchGoState(TopHolder, true);
            }
            else if (myPosInList <= negMaxPos)
            {
                SwitchGoState(BottomHolder, true);
            }
            else
            {
                SwitchGoState(null, false);
            }
        }

        /// <summary>
        /// ListItemGOBig is both the template RedrawTable instantiates and the pinned row shown
        /// here; a null target keeps its position and only changes visibility.
        /// </summary>
        private void SwitchGoState(Transform targetTransform, bool isActive)
        {
            if (!targetTransform.IsNullOrDestroyed())
            {
                ListItemGOBig.transform.position = targetTransform.position;
            }
            ListItemGOBig.GetComponent<PlayerDataItemScript>().SetupValues(playerIndex, OponentsHelper.Instance().GetPlayerName(), playerPoints, playerLastPoints, playerWin, true);
            ListItemGOBig.SetActive(isActive);
        }

        public override void RenderBackground(bool normal = false, uint color = 2576980479u)
        {
            // The color argument is ignored; a fixed color is always passed to the base.
            base.RenderBackground(normal, 0x51005AFFu);
        }

        protected override void Awake()
        {
            // Pools are created before base.Awake so they exist for anything the base set-up
            // triggers.
            m_Pool = new List<GameObject>();
            m_OnStage = new List<GameObject>();

            base.Awake();

            CollectButton.onClick.AddListener(Collect);
            SkipButton.onClick.AddListener(Skip);
            CloseListButton.onClick.AddListener(OnTableClose);
            Scroller.onValueChanged.AddListener(delegate (Vector2 targetVector) { OnScrollChange(); });
        }

        private void Skip()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);
            // Zeroing the start time makes Update see more than m_TotalTime elapsed once Time.time
            // passes 4, so the count completes on the next frame.
            m_StarTime = 0;
        }

        private void Collect()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            AnalyticsWrapper.TrackButtonClick(this.GetType().Name + "/" + System.Reflection.MethodBase.GetCurrentMethod().Name);

            // Coins fly from the center of the screen to the coin counter in the top bar before
            // the popup closes.
            EffectHelper.Instance.AddSoftCurrencyAnimated(m_winAmount, Vector3.zero, ListaTopScript.Instace.GetCoinPosition());

            CloseMe();
        }

        private void ShowTopTable()
        {
            Panel.SetActive(false);
            WinPopup.SetActive(true);
        }

        private void ShowPanel()
        {
            Panel.SetActive(true);
            WinPopup.SetActive(false);
        }

        /// <summary>
        /// With a win, switches to the win panel, resets the three lights and starts the count;
        /// without one, closes straight away.
        /// </summary>
        private void OnTableClose()
        {
            if (m_winAmount > 0)
            {
                ShowPanel();
                WinLight.Init();
                LeftLight.Init();
                RightLight.Init();
                StartAnimation();
            }
            else
            {
                CloseMe();
            }
        }

        private void CloseMe()
        {
            // Rows are destroyed so a later RedrawTable starts from an empty list.
            foreach (Transform child in WinListTransform)
            {
                Destroy(child.gameObject);
            }
            var manager = SocialManager.Instance();

            m_CanCloseStep = CloseStep.DONE;
            ScreenHolder.Instance.CloseAllPopups();
            // Returns the manager to SELECTING unless this was a background result while the
            // manager was in another state.
            if (!isBackground || manager.IsSelecting())
            {
                manager.SwitchState(SocialDefinitions.ETournamentsState.SELECTING);
            }
            manager.GetTournaments()[this.currTournament].SwitchCurrentState(SocialDefinitions.ETournamentState.CLAIMED);
        }

        public override void FadeIn()
        {
            SoundManager.PlaySFX(SoundModel.Instance.SlotSocial.SocialWinTable);

            // The popup grows from zero to full size with an overshoot over half a second.
            WinPopup.transform.localScale = new Vector3(0, 0, 0);
            WinPopup.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack); 
        }

        private void StartAnimation()
        {
            SoundManager.PlaySFX(SoundModel.Instance.SlotSocial.SocialWinCollect);

            long total = m_winAmount;

            LeftLight.gameObject.SetActive(true);
            RightLight.gameObject.SetActive(true);

            // Both buttons stay hidden during the count; AnimationCompleted shows Collect again.
            CollectButton.gameObject.SetActive(false);
            SkipButton.gameObject.SetActive(false);

            CoinsTextFinal.SetPrefix("$");
            CoinsTextFinal.SetNumber(total);
            CoinsTextFinal.gameObject.SetActive(false);

            CoinsText.SetPrefix("$");
            CoinsText.SetNumber(0);
            // CoinsText counts from 0 to the win over m_TotalTime while scaling from 0.7 to 1.4
            // over the same time.
            CoinsText.SetNumberWithAnimation(total, m_TotalTime);
            CoinsText.gameObject.transform.localScale = new Vector3(0.7f, 0.7f, 0.7f);
            CoinsText.gameObject.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), m_TotalTime).SetEase(Ease.Linear);

            // Update derives progress from this time only while m_Start is true for the completion
            // step.
            m_StarTime = Time.time;
            m_Start = true;

            Animations.PlayOnIndex(0, true);
        }

        /// <summary>
        /// Snaps the count and its scale to their final values, in case they are still tweening
        /// after a skip, then enables Collect and the COLLECT step.
        /// </summary>
        private void AnimationCompleted()
        {
            LevelScreenView.Instance.PlaySoundTrack();

            long total = m_winAmount;
            CoinsText.StopTweeen();
            CoinsText.SetNumber(total);
            CoinsText.gameObject.transform.DOKill(false);
            CoinsText.gameObject.transform.localScale = new Vector3(1.4f, 1.4f, 1.4f);

            CollectButton.gameObject.SetActive(true);
            SkipButton.gameObject.SetActive(false);

            Animations.PlayOnIndex(1, true);
            WinLight.SetAlpha(1);

            // Recalls flying fireballs so none keep moving after the count ends.
            SetAllFireballToPool();

            m_CanCloseStep = CloseStep.COLLECT;
        }

        protected override void Update()
        {
            float total = m_TotalTime;
            float delta = Time.time - m_StarTime;
            // Count progress, 0 at start and 1 after 4 seconds; past 1 the effects stop.
            float delta01 = delta / total;
            /*Effects*/
            if (delta01 <= 1)
            {
                // Two independent draws: the first passes with chance delta01 and the second with
                // 0.7, so at 2 seconds (0.5) a fireball spawns on about 35% of frames.
                if( UnityEngine.Random.value <= delta01 && UnityEngine.Random.value > 0.3f)
                {
                    CreateFireBall(delta01);
                }
            }
            else if (m_Start)
            {
                m_Start = false;
                AnimationCompleted();
            }
      
            /*Effect*/
            if(m_Start)
            {
                float alpha = WinLight._Color.a;
                // Moves the win light a tenth of the way to zero each frame, e.g. 1, 0.9, 0.81;
                // each landing fireball resets it to 1.
                alpha += (0 - WinLight._Color.a) / 10;
                WinLight.SetAlpha(alpha);
            }
            /*Lights*/
            float alpha2 = RightLight._Color.a;
            // Both side lights take the right light's decayed alpha so they fade in step.
            alpha2 += (0 - RightLight._Color.a) / 10;
            LeftLight.SetAlpha(alpha2);
            RightLight.SetAlpha(alpha2);
        }

        private void SetAllFireballToPool()
        {
            m_OnStage.ForEach(x =>{
                x.transform.SetParent(_Pool.transform);
                // DOKill(false) stops the flight without completing it, so the OnComplete that
                // re-pools the fireball does not run.
                x.transform.DOKill(false);
            });
            m_OnStage = new List<GameObject>();
        }

        private void CreateFireBall(float t)
        {
            // Flickers the side lights to random alphas once they have faded to half or below.
            if (RightLight._Color.a <= 0.5f)
            {
                LeftLight.SetAlpha(UnityEngine.Random.value);
                RightLight.SetAlpha(UnityEngine.Random.value);
            }

            GameObject fireball = GetFireBallFromPool();
            Vector2 pos = Randomizer.OutsideCirclePos(550f, 600f);
            fireball.SetActive(true);
            fireball.transform.SetParent(Panel.transform);
            fireball.transform.localPosition = new Vector3(pos.x, pos.y, 0);

            fireball.transform.rotation = MathHelper.RotationFromVectors(new Vector3(0f, 0f, 0f), fireball.transform.position, 90f);

            // Flight time shrinks as the count progresses: 0.9 seconds at t = 0, 0.4 seconds at t
            // = 1.
            fireball.transform.DOLocalMove(new Vector3(0, -35f, 0), 0.4f + (1 - t) * 0.5f).SetEase(Ease.Linear).OnComplete(()=>
            {//back to pool
                int index = m_OnStage.IndexOf(fireball);
                m_OnStage.RemoveAt(index);
                m_Pool.Add(fireball);

                fireball.transform.SetParent(_Pool.transform);
                fireball.SetActive(false);

                // Each landing fireball flashes the win light to full, which Update then fades.
                WinLight.SetAlpha(1);
            });
        }

        private GameObject GetFireBallFromPool()
        {
            if (m_Pool.Count == 0)
            {
                GameObject item = GameObject.Instantiate(Randomizer.RandomFromArray(FireballPrefabs));
                item.SetActive(false);
                item.transform.SetParent(_Pool.transform, false);
                m_Pool.Add(item);
            }
            // Takes the oldest idle fireball and records it as on stage, where CreateFireBall's
            // completion looks it up.
            GameObject result = m_Pool[0];
            m_Pool.RemoveAt(0);
            m_OnStage.Add(result);
            return result;
        }

        public override bool CanClose()
        {
            return m_CanCloseStep == CloseStep.DONE;
        }

        public override void NavigationBackClicked()
        {
            // Skip leaves the step at SKIP, so at most one of these two branches runs per press;
            // Collect moves it to DONE through CloseMe.
            if (m_CanCloseStep == CloseStep.SKIP)
            {
                Skip();
            }

            if (m_CanCloseStep == CloseStep.COLLECT)
            {
                Collect();
            }
        }


    }
}
