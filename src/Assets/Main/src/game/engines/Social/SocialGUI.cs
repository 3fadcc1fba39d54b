/*
 * Drives a tournament leaderboard panel: it swaps sprites per tournament type, builds and fills a
 * scrolling list of player rows, tweens the list toward the local player's row, and pins a
 * separate copy of that row at the top or bottom holder when the real row scrolls out of view.
 * RedrawTableMain feeds RedrawTable, which either resizes the child list or fills it, then calls
 * ScrollToPlayer. Filling the player's row stores playerTransform, playerIndex and playerData.
 * OnScrollChange and SwitchGoState read these fields. SwitchSocialGraphics clears playerData, and
 * animReady lets an unforced scroll start only after any middle-list tween has finished.
 */
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using Assets.NordeDor.Unity.Framework.MonoBehaviours;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.game.engines.Social
{
    public class SocialGUI: MonoBehaviour, IInspectable
    {
        [SerializeField] private SpriteRenderer Background;
        [SerializeField] private SpriteRenderer Top;
        [SerializeField] private SpriteRenderer Bottom;
        [SerializeField] private Image MiniPanelCaption;
        [SerializeField] private Image BadgeImage;

        [SerializeField] private List<SlotGraphics> SlotsGuiDefinitions;
        
        [Header("MiniPanel")][SerializeField] private Text CaptionText;
        [SerializeField] private TextHelper PrizePoolText;
        [SerializeField] private Text TimerText;
        [SerializeField] private Transform ListTransform;
        [SerializeField] private GameObject ListItemGO;
        [SerializeField] private GameObject ListItemPlayer;
        [SerializeField] private ScrollRect Scroller;

        [SerializeField] private Transform TopHolder;
        [SerializeField] private Transform BottomHolder;
        [SerializeField] private Transform GreyBackground;
        
        
        /// <summary>
        /// Set false only while a middle-list tween runs; until its OnComplete sets it back,
        /// ScrollToPlayer ignores calls without force.
        /// </summary>
        private bool animReady = true;

        /// <summary>
        /// One sprite set per tournament type; lookups match on Type and take the first entry
        /// found.
        /// </summary>
        [Serializable]
        public class SlotGraphics
        {
            public SocialDefinitions.ETournamentType Type;
            public Sprite Background;
            public Sprite Top;
            public Sprite Bottom;
            public Sprite MiniPanelCaption;
            public Sprite MiniPanelHighlight;
            public Sprite SelectionBackground;
        }
        
        private Sprite highlightSprite;
        
        /// <summary>
        /// Anchored positions of the player's row and of the list, cached by the last
        /// OnScrollChange.
        /// </summary>
        public Vector2 playerRealValue;
        public Vector2 targetRealValue;
        public Transform playerTransform;
        public int playerIndex;
        
        
        public PlayerData playerData;
        
        private void Awake()
        {
            // The scroll vector is ignored; every scroll change recomputes where the pinned player
            // row belongs.
            Scroller.onValueChanged.AddListener(targetVector =>
            {
                OnScrollChange();
            });
        }

        void OnEnable()
        {
            CaptionText.text = SocialManager.Instance().GetCurrentTournament().GetName();
        }
        
        private void Update()
        {
        }

        private void OnDestroy()
        {

        }

 
        public void RedrawTableMain(List<PlayerData> players, int playerId, int playerIdLast)
        {
            // Redraws are skipped while the panel is hidden, so they are lost rather than queued.
            if (!gameObject.activeSelf)
                return;
            
            BadgeImage.sprite = SocialManager.Instance().GetBadge(SocialManager.Instance().GetCurrentTournamentType());
            // A change between playerId and playerIdLast forces the scroll animation even if a
            // previous tween has not finished.
            RedrawTable(Scroller, ListTransform, ListItemGO, players, playerId,5, playerId != playerIdLast);
            ScrollToPlayer(ListTransform, ListItemGO, playerId, 5, playerId != playerIdLast);
        }
        
        
        public void RedrawTable(ScrollRect scroller, Transform targetTransform, GameObject newItemGo, List<PlayerData> players, int playerId, int itemOffset = 5, bool forceAnim = false)
        {
            // Each call either adds rows, removes rows or fills them, so a table whose size
            // changed needs another call before it shows data.
            int diff = players.Count - targetTransform.childCount;
            
            //  delete childs
            if (diff < 0)
            {
                for (int i = 0; i < Math.Abs(diff); i++)
                {
                    // Destroy is deferred to the end of the frame, so childCount still includes
                    // these rows right after this loop; e.g. 20 players and 23 children removes
                    // children 0–2 and returns without filling.
                    GameObject.Destroy(targetTransform.GetChild(i).gameObject);
                }
                return;
            }
            
            // create new
            if (diff > 0)
            {
                // Creates exactly diff copies of the item template under the list through
                // LoopHelper under the "SocialActivate" key.
                LoopHelper.Instance().TryLoop("SocialActivate", () =>
                    {
                        var newItem = Instantiate(newItemGo, targetTransform);
                        newItem.SetActive(true);
                    }, 
                    diff, 8f);
                return;
            }

            LoopHelper.Instance().TryLoop("SocialSet", () =>
                {
                    // The row index comes from LoopHelper's counter for the same key rather than
                    // from a local loop variable.
                    var i = LoopHelper.Instance().GetNumerator("SocialSet");
                    // The list may be destroyed before the looped work runs, so each step checks
                    // it again.
                    if (!targetTransform.IsNullOrDestroyed())
                    {
                        var item = targetTransform.GetChild(i);
                        var player = players[i];

                        if (player.GetNick() == String.Empty)
                        {
                            // The random name is written back onto the player, so it stays the
                            // same on later redraws.
                            player.Nick = OponentsHelper.Instance().GetRandomName(0.8f);
                        }
                        
                        item.GetComponent<PlayerDataItemScript>().SetupValues(i,
                            i == playerId ? OponentsHelper.Instance().GetPlayerName() : player.GetNick(),
                            player.GetPoints(),
                            player.GetLastPoints(),
                            player.GetJackpotWin()
                        );
                        if (playerId == i)
                        {
                            // Runs after SetupValues, so this draw still uses the previous last
                            // value.
                            player.UpdateLastValue();
                            playerTransform = item.transform;
                            playerIndex = playerId;
                            playerData = player;
                        }
                    }
                }, 
                targetTransform.childCount, 8f);
            
            
            
            // Runs only after a fill; the resize paths return before reaching it.
            ScrollToPlayer(targetTransform, newItemGo, playerId, itemOffset, forceAnim);
        }

        public void SwitchGoState(Transform targetTransform, bool isActive)
        {
            // Nothing is pinned until a fill has stored playerData, and SwitchSocialGraphics
            // clears it again.
            if (playerData.IsNullOrDestroyed())
                return;
            
            // A null holder keeps the pinned row where it is, and the isActive flag then hides it.
            if(!targetTransform.IsNullOrDestroyed())
                ListItemPlayer.transform.position = targetTransform.position;
            
            ListItemPlayer.GetComponent<PlayerDataItemScript>().SetupValues(playerIndex,
                OponentsHelper.Instance().GetPlayerName(),
                playerData.GetPoints(), 
                playerData.GetLastPoints(),
                playerData.GetJackpotWin(),
                true
            );
            ListItemPlayer.SetActive(isActive);
           
        }
        
        public void ScrollToPlayer(Transform targetTransform, GameObject itemGo, int playerId, int offSet = 5, bool force = false)
        {
            // Runs only when the scroller is not coasting, so an auto-scroll never fights the
            // user's drag.
            if (Scroller.velocity == Vector2.zero)
            {
                if (force || (targetTransform.childCount != 0 &&  animReady))
                {
                    // Index of the last row.
                    var playersCnt = targetTransform.childCount - 1;
                    
                    RectTransform rcTransform = (RectTransform)targetTransform;
                    
                    var centerIndex = offSet;
                    var itemHeight = itemGo.transform.GetComponent<RectTransform>().sizeDelta.y;
                    // With offSet 5 and 40-high items, playerId 12 gives (12−5)*40 = 280, so the
                    // list moves to local Y 280 and the player's row sits about five rows below
                    // the top.
                    float offsetIndex = (playerId - centerIndex)*itemHeight;
                    // Scaling by timeScale ties the tween length to the game's time scale.
                    float time = 1f*Time.timeScale;
                    
                    // With 30 rows, playersCnt is 29 and any playerId ≥ 24 snaps to the bottom,
                    // since centering would overshoot the list end.
                    if(playerId >= playersCnt - centerIndex) // je dole
                        Scroller.DOVerticalNormalizedPos (0f, time).SetEase( Ease.InOutCubic ).OnComplete(() =>  {
                            Scroller.StopMovement();
                            animReady = true;
                        });
                    else if(playerId <= centerIndex)
                        Scroller.DOVerticalNormalizedPos (1f, time).SetEase( Ease.InOutCubic ).OnComplete(() =>  {
                            Scroller.StopMovement();
                            animReady = true;
                        });
                    else
                    {
                        animReady = false;
                        rcTransform.DOLocalMoveY (offsetIndex, time).SetEase( Ease.InOutCubic ).OnComplete(() =>  {
                            Scroller.StopMovement();
                            animReady = true;
                        });
                    }        
                }
                    
                // Called even when no tween starts, so the pinned row matches the current
                // position.
                OnScrollChange();
            }
        }

        public void RedrawJackpot(long targetJackpot)
        {
            var value = targetJackpot;
            PrizePoolText.SetPrefix("$");
            PrizePoolText.SetNumberWithAnimation(value);
        }

        public SlotGraphics GetGuiDefinition(SocialDefinitions.ETournamentType tournamentType)
        {
            // Returns null when no definition matches the type.
            return SlotsGuiDefinitions.Find(d => d.Type == tournamentType);
        }
        
        public void RedrawTimer(string timerId)
        {
            // An empty timer id is treated as an ended tournament.
            if (timerId == string.Empty)
            {
                TimerText.text = "FINISHED";
            }
            else
            {
                TimerText.text = TimeManager.Instance.GetTimerInfoExpireteTimeFormat(timerId, DateTimeHelper.FormatType.SIMPLE);
            }
        }

        public void SwitchSocialGraphics(SocialDefinitions.ETournamentType type)
        {
            SlotGraphics def = SlotsGuiDefinitions.Find(d => d.Type == type);
            // With no matching sprites, the panel keeps its current graphics.
            if (def == null)
            {
                Debug.LogError("Nenalezena grafika pro dany socialSlot");
                return;
            }

            // A new tournament starts scrolled to the top, with no pinned row and no player data
            // until the next fill.
            Scroller.verticalNormalizedPosition = 1;
            ListItemPlayer.SetActive(false);
            playerData = null;

            Background.sprite = def.Background;
            Top.sprite = def.Top;
            Bottom.sprite = def.Bottom;
            MiniPanelCaption.sprite = def.MiniPanelCaption;
            highlightSprite = def.MiniPanelHighlight;
        }

        public Sprite GetPlayerHighlightSprite()
        {
            return highlightSprite;
        }

        void OnScrollChange()
        {
            if(playerTransform.IsNullOrDestroyed())
                return;
            
            playerRealValue = playerTransform.GetComponent<RectTransform>().anchoredPosition;
            targetRealValue = ListTransform.GetComponent<RectTransform>().anchoredPosition;
            
            // The sum of the list and row positions gives the row's offset; a value ≥ 0 pins it at
            // the top, and a value at or below the distance from the top holder to the bottom
            // holder pins it at the bottom.
            int offset = Mathf.RoundToInt(targetRealValue.y + playerRealValue.y);
            
            int maxLimiter = Mathf.RoundToInt(BottomHolder.GetComponent<RectTransform>().anchoredPosition.y - TopHolder.GetComponent<RectTransform>().anchoredPosition.y);

          
            if (offset >= 0)
            {
                SwitchGoState(TopHolder, true);
                // The grey strip is moved down by the top holder's height, scaled to screen units
                // by the canvas Y scale, so it clears the pinned row.
                GreyBackground.position = TopHolder.position - new Vector3(0, TopHolder.GetComponent<RectTransform>().sizeDelta.y * CanvasScalerCustom.Instance._CanvasScaleY, 0);
            }
            else if (offset <= maxLimiter)
            {
                SwitchGoState(BottomHolder, true);
                GreyBackground.position = TopHolder.position;
            }
            else
            {
                // Between the two limits the real row is on screen, so the pinned copy is hidden.
                SwitchGoState(null, false);
                GreyBackground.position = TopHolder.position;
            }
        }
    }
}
