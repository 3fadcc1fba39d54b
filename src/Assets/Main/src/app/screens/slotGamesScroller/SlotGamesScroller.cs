/*
 * Lays out the slot game tiles of one category in a horizontal scroll view by packing them into a
 * grid of four rows. The top-left three columns are kept for the tile of the live-ops event in
 * force. Init must run once after Awake: it hands the live-ops tiles to LiveOpsController,
 * subscribes to its new-event signal and opens the Classic category. Each OpenCategory parks the
 * shown tiles in a cache, draws the category's definitions in _Ordering order, reusing cached
 * tiles by slot id, and then scrolls to the selected slot. A new live-ops event redraws the
 * current category the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.defSlots;
using Assets.Main.src.app.screens.slotGamesScroller;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;

namespace Assets.Main.src.app.screens.slotGamesScroller
{
	public class SlotGamesScroller : MonoBehaviour, IInspectable
	{
		public SlotGameItem _PrefabItemSize2x2;
		public SlotGameItem _PrefabItemSize2x4;
		public SlotGameItem _PrefabItemSize3x4;

		/// <summary>
		/// Live-ops tiles found under this object on the first Init; null until then, which is how
		/// Init tells the first call from later ones.
		/// </summary>
		private ILiveOpsItem[] m_LiveOpsItems;

		private List<SlotGameItem> m_SlotGamesView;
		/// <summary>
		/// Tiles taken out of the layout by ClearView and kept for reuse, matched by slot id in
		/// DrawView; tiles of other categories stay here until their category is drawn again.
		/// </summary>
		private List<SlotGameItem> m_CachcedCityShopItemsView;

		/// <summary>
		/// Read only by GetSelectedSlot; Init does not pass it on to OpenCategory.
		/// </summary>
		private string m_selectSlot;
		private string m_ShowingLiveOpsSlot;
		private SlotGameItem m_CurrentLiveOps;

		public GameObject _ScrollContainer; 
		public ScrollRect _ScrollRect;

		private ESlotCategory m_CurrentCategory;
		private string m_SelectSlotId;
		/// <summary>
		/// Content position per category, rewritten every frame by Update.
		/// </summary>
		private Dictionary<ESlotCategory, Vector2> m_lastPosition = new Dictionary<ESlotCategory, Vector2>();
		private List<PrefabDefinition> _Definitions = new List<PrefabDefinition>();

		private void Awake()
		{
			m_SlotGamesView = new List<SlotGameItem>();
			m_CachcedCityShopItemsView = new List<SlotGameItem>();
			// Each model is a list of grid rows, each holding one flag per column, so 2x4 below is
			// two columns wide and four rows tall, and 3x4 is three by four.
			_Definitions.Add( 
				new PrefabDefinition() {
					_Id = SlotsDefinition.SIZE_2x2, 
					_Model = new List<List<bool>>() {
						new List<bool>{ true, true },
						new List<bool>{ true, true }
			},
					_Prefab = _PrefabItemSize2x2
				}
			);

			_Definitions.Add( 
				new PrefabDefinition() {
					_Id = SlotsDefinition.SIZE_2x4,
					_Model = new List<List<bool>>() {
						new List<bool>{ true, true },
						new List<bool>{ true, true } ,
						new List<bool>{ true, true },
						new List<bool>{ true, true }
					},
					_Prefab = _PrefabItemSize2x4
				}
			);

			_Definitions.Add( 
				new PrefabDefinition() {
					_Id = SlotsDefinition.SIZE_3x4,
					_Model = new List<List<bool>>() {
						new List<bool>{ true, true , true},
						new List<bool>{ true, true, true },
						new List<bool>{ true, true, true },
						new List<bool>{ true, true, true }

					},
					_Prefab = _PrefabItemSize3x4
				}
			);
		}
		

		public void Init(string selectSlot = null)
		{
			_ScrollRect.enabled = true;
            m_selectSlot = selectSlot;
			// The templates stay hidden; DrawView activates each copy it places.
			_PrefabItemSize2x2.gameObject.SetActive(false);
			_PrefabItemSize2x4.gameObject.SetActive(false);
			_PrefabItemSize3x4.gameObject.SetActive(false);

			// The first Init hands the live-ops tiles over and has the event in force chosen.
			if (m_LiveOpsItems == null)
			{
				// The true argument includes inactive children, since every tile but the event in
				// force is kept hidden.
				m_LiveOpsItems = GetComponentsInChildren<ILiveOpsItem>(true);
				LiveOpsController.Instance.Init(m_LiveOpsItems);
				LiveOpsController.Instance.ChooseEvent();
				LiveOpsController.NewEventSignal.AddListener(OnNewLiveOps);
			}

			// Always opens Classic with no selection, whatever selectSlot was.
			OpenCategory( ESlotCategory.Classic,null);
		}

		public string GetSelectedSlot(){
			return m_selectSlot;
		}

		/// <summary>
		/// Needs Init to have run, since DrawView's SetLiveOps walks m_LiveOpsItems. Tiles are
		/// parked before the redraw so DrawView can reuse them, and selection comes last because it
		/// reads the positions just assigned.
		/// </summary>
		public void OpenCategory(ESlotCategory category, string selectSlotId)
		{
			m_CurrentCategory = category;
			m_SelectSlotId = selectSlotId;
			ClearView();

		    DrawView(GetSlotsInCategory(m_CurrentCategory));

            SelectSlot(m_SelectSlotId);
		}

		void DrawView(List<SlotsDefinition> defs)
		{
			if (defs == null)
            {
                return;
            }
            
            // OrderBy is stable, so definitions with equal _Ordering keep their factory order.
            defs = defs.OrderBy(x => x._Ordering).ToList();

            // Each grid cell is 95 units on both axes: an 85-unit tile plus a 10-unit gap.
            float SPACE_X = 10f;
            float SIZE_ITEM_X = 85f;
            float SIZE_ITEM_Y = SIZE_ITEM_X + SPACE_X;

            // Occupancy grid indexed [column][row]: 150 columns of four rows, true meaning free.
            var list = new List<List<bool>>();
            const int maxNumItemsDefoult = 150;
            for (int i = 0; i < maxNumItemsDefoult; i++)
            {
                list.Add(new List<bool>());
                list[i].Add(true);
                list[i].Add(true);
                list[i].Add(true);
                list[i].Add(true);
            }
            
            // Columns 0-2, rows 0-3 are taken up front for the live-ops tile, which SetLiveOps
            // puts at local (-200, 0), the spot of column 0, row 0; the block stays reserved even
            // when no event tile is shown.
            Vector2 MaxSizeSlot = new Vector2(3, 4);
            for (int i = 0; i < MaxSizeSlot.x; i++)
            {
                for (int j = 0; j < MaxSizeSlot.y; j++)
                {
                    list[i][j] = false;
                }            
            }
            SetLiveOps();

            float contentWidth = 800f;
            for (int i = 0; i < defs.Count; i++)
            {
                SlotsDefinition definition = defs[i];
                
                //check timer prerequesite
                if (definition._TimerPrerequesite != null && TimeManager.Instance.IsRunning(definition._TimerPrerequesite._TimerId) != definition._TimerPrerequesite._IsTimerRunning)
                {
                    continue;
                }
                
                // A parked tile with the same slot id is reused as is, without SetDefinition or
                // SetIcon again, and taken out of the cache so it can't be claimed twice.
                SlotGameItem itemView = m_CachcedCityShopItemsView.Find(x => x._SlotId == definition._SlotId);

                if (itemView == null)
                {
                    // New tiles are cloned from the template for the definition's size; an unknown
                    // size gets the 2x2 template.
                    itemView = Instantiate(GetTypePredab(definition._Size)._Prefab.gameObject).GetComponent<SlotGameItem>();
                    itemView.SetDefinition(definition);
                    Sprite spr = LoadResourcesCache.Instance.Load<Sprite>(definition._SpriteIconURL);
					itemView.SetIcon(spr);
                }
                else
                {
                    m_CachcedCityShopItemsView.Remove(itemView);
                }
                
                float posX = 0;
                float posY = 0;

                bool isDrawItem = false;
                int finalI_ = 0;
                int finalj_ = 0;
                // First fit: scans column by column, and within a column row by row, for the first
                // spot where every true cell of the shape is free. Example: with the reserved
                // block, a first 2x4 lands at column 3, row 0, then a 2x2 at column 5, row 0, and
                // another 2x2 at column 5, row 2.
                for (int j = 0; j < list.Count; j++)
                {
                    if (isDrawItem) break;
                    // Only k values up to 4 minus the shape height pass the bounds check below;
                    // the rest of this loop changes nothing.
                    for (int k = 0; k < list.Count; k++)
                    {
                        if (isDrawItem) break;
                      
                        var modelSlotDrawDependSize = GetTypePredab(definition._Size)._Model;
                        var lenghtModelSlotX = modelSlotDrawDependSize[0].Count;
                        var lenghtModelSlotY = modelSlotDrawDependSize.Count;
                        
                        if (j + lenghtModelSlotX <= list.Count && k + lenghtModelSlotY <= list[0].Count)   
                        {
                            bool isMatchModelPrefab = true;
                            var indexDrawSlotList = new List<Vector2>();
                            for (int n = 0; n < modelSlotDrawDependSize[0].Count; n++)
                            {
                                for (int m = 0; m < modelSlotDrawDependSize.Count; m++)
                                {
                                    if (modelSlotDrawDependSize[m][n])   // == true
                                    {
                                        // One taken cell rejects this spot, though the scan over
                                        // the shape still finishes; the cells gathered here are
                                        // marked only if the whole shape fits.
                                        if (!list[j + n][k + m])  // cell occupied
                                        {
                                            isMatchModelPrefab = false;    
                                        }
                                        else
                                        {
                                            indexDrawSlotList.Add(new Vector2(j+n,k+m));                                            
                                        }
                                    }
                                }
                            }

                            if (isMatchModelPrefab)
                            {
                                finalI_ = j;
                                finalj_ = k;
                                // set occupied
                                foreach (Vector2 index in indexDrawSlotList)
                                {
                                    list[(int)index.x][ (int)index.y] = false;  
                                }

                                isDrawItem = true;
                                break;
                            }
                        }
                    }
                }

                // Grid to local position, e.g. column 5, row 2: x = 5 * 95 = 475 and y = -2 * 95 =
                // -190; the tile is then shifted 200 left.
                posX = finalI_ * (SIZE_ITEM_X + SPACE_X);
                // Content reaches the right edge of the rightmost tile, at least 800: a 2x2 at
                // column 8 gives (8 + 2) * 95 = 950.
                contentWidth = Mathf.Max(contentWidth, (finalI_ + GetTypePredab(definition._Size)._Model[0].Count) * (SIZE_ITEM_X + SPACE_X));
                posY = finalj_ * SIZE_ITEM_Y * -1;
                  
                m_SlotGamesView.Add(itemView);
                
				itemView.transform.SetParent(_ScrollContainer.transform);
                itemView.transform.localPosition = new Vector3(posX - 200, posY, 0f) ;
				itemView.transform.localScale = Vector3.one;
                itemView.gameObject.SetActive(true);
                
                RedrawItem(itemView);
			}
            
           _ScrollRect.content.sizeDelta = new Vector2(contentWidth,290);
           _ScrollRect.content.anchoredPosition += new Vector2(1, 0);
		}

        /// <summary>
        /// Shows only the live-ops tile whose SlotID matches the slot in the game state, hides the
        /// rest and puts the match in the reserved block. Each ILiveOpsItem must be a MonoBehaviour
        /// carrying a SlotGameItem, or the cast or the SetActive call fails.
        /// </summary>
        private void SetLiveOps()
        {
            m_ShowingLiveOpsSlot = GameModel.Instance._GameState.LiveOps.SlotID;
            m_CurrentLiveOps = null;
            foreach (ILiveOpsItem item in m_LiveOpsItems)
            {
                SlotGameItem itemView = ((MonoBehaviour)item).GetComponent<SlotGameItem>();
                bool isCurrent = item.SlotID == m_ShowingLiveOpsSlot;
                itemView.gameObject.SetActive(isCurrent);
                if (!isCurrent)
                {
                    continue;
                }
                m_CurrentLiveOps = itemView;
                itemView.transform.SetParent(_ScrollContainer.transform);
                itemView.transform.localPosition = new Vector3(-200f, 0f, 0f);
                itemView.transform.localScale = Vector3.one;
                RedrawItem(itemView);
            }

            // The tile of the event in force is in the reserved block: the player has seen it.
            if (m_CurrentLiveOps != null && GameModel.Instance._GameState.LiveOps.State == LiveOpsState.None)
            {
                // Only the None state moves to Seen, so later redraws don't track Seen again while
                // the state stays Seen.
                GameModel.Instance._GameState.LiveOps.State = LiveOpsState.Seen;
                AnalyticsWrapper.TrackLiveOps(LiveOpsAnalayticsType.Seen, m_ShowingLiveOpsSlot, GameModel.Instance._GameState.LiveOps.Progress);
            }
        }

		private void RedrawItem(SlotGameItem item)
        {
			item.Redraw();
		}

		private void Update()
		{
			// Keyed by the category being shown, so each category keeps its own last position.
			m_lastPosition[m_CurrentCategory] = this._ScrollRect.content.anchoredPosition;
		}
		/// <summary>
		/// Parks every shown tile: back under this object, inactive, and into the cache for
		/// DrawView to reuse.
		/// </summary>
		private void ClearView()
		{
			for (int i = 0; i < m_SlotGamesView.Count; i++)
			{
				SlotGameItem city = m_SlotGamesView[i];
				m_CachcedCityShopItemsView.Add(city);
				city.transform.SetParent( this.transform);
				city.gameObject.SetActive(false);
			}
           
           
			m_SlotGamesView.Clear();
        }

		/// <summary>
		/// Scrolls so the selected tile sits at the content origin: a tile at local x 275 gives
		/// content x -275, with y reset to 0. Null or an id not in view leaves the scroll alone.
		/// </summary>
		void SelectSlot(string selectSlotId)
		{
			if (selectSlotId != null)
			{
				var slotView = m_SlotGamesView.Find(x => x._SlotId == selectSlotId);
				if (slotView != null)
				{

					_ScrollRect.content.anchoredPosition = new Vector2(-slotView.gameObject.transform.localPosition.x, 0f);
				}	
			}
		}

		/// <summary>
		/// Returns a new list on each call, in factory order; DrawView does the sorting.
		/// </summary>
		private List<SlotsDefinition> GetSlotsInCategory(ESlotCategory categoryId)
		{
			return new List<SlotsDefinition>(from d in SlotsFactory.GetDefinitions() where d._Category == categoryId select d);
		}


		/// <summary>
		/// Unknown size ids fall back to the first entry, the 2x2 shape.
		/// </summary>
		public PrefabDefinition GetTypePredab(string type)
		{
			var slotView = _Definitions.Find(x => x._Id == type);
			if (slotView != null)
			{
				return slotView;
			}
			return _Definitions[0];
		}
        
		#region LIVE OPS
		/// <summary>
		/// Redraws the current category with the same selection, so the tile of the newly chosen
		/// event replaces the old one.
		/// </summary>
		private void OnNewLiveOps()
		{
			OpenCategory(m_CurrentCategory, m_SelectSlotId);
		}

		/// <summary>
		/// The signal is reached through the type and outlives this object; removing the listener
		/// stops calls into a destroyed component.
		/// </summary>
		private void OnDestroy()
		{
			LiveOpsController.NewEventSignal.RemoveListener(OnNewLiveOps);
		}
		#endregion

		
	}
}

/// <summary>
/// Ties a size id to its tile template and its shape. _Model lists grid rows, each with one flag
/// per column, and every true cell must be free for a placement.
/// </summary>
public class PrefabDefinition
{
	public string _Id;
	public SlotGameItem _Prefab;
	public List<List<bool>> _Model;
}
