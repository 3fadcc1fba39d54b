/*
 * Runs the city shop popup: it groups building definitions by category and sub-category, shows one
 * horizontal row of item views for the chosen sub-category, and wires the menu buttons under
 * MenuParent to switch rows. Awake and SetParams both call CheckInit, which builds the definition
 * table and the button listeners once. SetParams then refreshes the currency labels and calls
 * OpenCategory, which redraws the row only when the category or sub-category changes. Item views
 * are pooled: views leaving the row go to a cache and are reused by definition id. Update records
 * the scroll offset for each base category, and DrawDefinitions restores it on every redraw.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.needLevelPopUp;
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder.popUp.shop {

    [ScreenViewPath("Prefabs/CityPrefabs/CityShopPopUp")]
    public class CityShopPopUpView : ScreenView {
        /// <summary>
        /// Set to the most recently awakened instance in Awake, before base.Awake runs.
        /// </summary>
        public static CityShopPopUpView Instance;

        [SerializeField]
        public CityShopItem _PrefabItem;

        /// <summary>
        /// Pool of inactive item views parked under the popup's own transform; DrawDefinitions
        /// takes a view back out by definition id instead of instantiating a new one.
        /// </summary>
        List<CityShopItem> m_CachcedCityShopItemsView;
        /// <summary>
        /// Views currently laid out in the scroll row, in display order; OpenCategory moves them
        /// all into the pool before drawing another sub-category.
        /// </summary>
        List<CityShopItem> m_ShopItemsView;

        public GameObject _ScrollContainer;

        public ScrollRect _ScrollRect;
        public GameObject Panel;
        public Button CloseButton;
        public TextHelper SoftCurrencyText;
        public TextHelper ExtraCurrency1Text;
        public TextHelper ExtraCurrency2Text;
        public Transform MenuParent;

        const string MENU = "menu";
        const string SUBMENU = "submenu";
        const string BUILDING = "Buildings";
        const string DECORATION = "Decorations";
        const string OFFER = "Offers";

        string[] m_Notifications;

        string m_BaseCategory;
        int m_Category;

        bool _showTutorialArrow;
        bool _unlockTutorialController;

        string m_CheapestBuilding;

        string _selectBuildingDefinition;

        /// <summary>
        /// Scroll offset per base category, written every frame by Update and restored by
        /// DrawDefinitions, so all sub-categories of one base category share one offset.
        /// </summary>
        Dictionary<string, Vector2> m_lastPosition = new Dictionary<string, Vector2>();

        /// <summary>
        /// Horizontal spacing between item views and the unit used for the content width.
        /// </summary>
        int ITEM_SIZE_WIDTH = 150;
        /// <summary>
        /// Base category name, then sub-category index, then definitions; CheckInit fills only the
        /// Buildings key, so menus for other names find no entry.
        /// </summary>
        Dictionary<string, Dictionary<int, List<BuildingDefinition>>> m_Definitions = new Dictionary<string, Dictionary<int, List<BuildingDefinition>>>();



        protected override void Awake() {
            Instance = this;
            base.Awake();
            CheckInit();


            
            var definitions = BuildingFactory.GetDefinitions<BuildingDefinition>();

            // Picks the cheapest building the player can still buy: decorations are excluded, as
            // are definitions already owned _TimesBuy times or locked above the player's level.
            // OrderBy is stable, so ties keep definition order; if nothing qualifies,
            // m_CheapestBuilding stays null.
            var definitionCheaper = definitions
                .Where(d => d._Category != BuildingDefinition.Category.DecorationDefault
                         && CityHelper.GetCount(d._BuildingDefinitionId) < d._TimesBuy
                         && !(d._UnlockOnPlayerLevel > UserModel.Instance.UserProfileVo.PlayerLevel))
                .OrderBy(d => BuildingPrice(d))
                .FirstOrDefault();

            if (definitionCheaper != null) {
                m_CheapestBuilding = definitionCheaper._BuildingDefinitionId;
            }
        }

        

        /// <summary>
        /// Returns the value of the last price entry whose currency id is 1, or 0 when the price
        /// list has none; Awake sorts by this value.
        /// </summary>
        long BuildingPrice(BuildingDefinition building) {
            long price = 0;
            for (int l = 0; l < building.GetBuildingPrice().Count; l++) {
                Currency currency = building.GetBuildingPrice()[l];
                if (currency._CurrencyId == 1) {
                    price = currency._Value;
                }
            }
            return price;
        }

        public void SetParams(string selectBuildingDefinition = null, bool showTutorialArrow = false, bool unlockTutorialController = false) {
            _selectBuildingDefinition = selectBuildingDefinition;
            _showTutorialArrow = showTutorialArrow;
            _unlockTutorialController = unlockTutorialController;


            // Blocks the back button for guided openings; CloseButtonClick releases it.
            if (showTutorialArrow || selectBuildingDefinition != null) {
                ScreenHolder.Instance.DisableBackButton(true);
            }

            SoftCurrencyText.SetNumber(ProfileHelper.GetSoftCurrency());
            ExtraCurrency1Text.SetNumber((long)ProfileHelper.GetCurrencyById(1, false));
            ExtraCurrency2Text.SetNumber((long)ProfileHelper.GetCurrencyById(2, false));

            CheckInit();
            
            // The cheapest building serves as the default selection only once; clearing it makes a
            // later SetParams without a selection open with none.
            if (_selectBuildingDefinition == null) {
                _selectBuildingDefinition = m_CheapestBuilding;
                m_CheapestBuilding = null;
            }

            // Passes the previous category so a reopen keeps it, unless the selected id belongs
            // elsewhere; on the first call m_BaseCategory is null and OpenCategory falls back to
            // Buildings.
            OpenCategory(m_BaseCategory, m_Category, _selectBuildingDefinition);
        }



        void CheckInit() {
            // The body runs only while the table is empty, so listeners are added once even though
            // both Awake and SetParams call this.
            if (m_Definitions.Count == 0) {
                CloseButton.onClick.AddListener(CloseButtonClick);


                var buildingDefinitions = BuildingFactory.GetDefinitions<BuildingDefinition>();

                Dictionary<int, List<BuildingDefinition>> subMenus = new Dictionary<int, List<BuildingDefinition>>();
                subMenus.Add(0, buildingDefinitions.FindAll(d => d._Category == BuildingDefinition.Category.BuildingWestern).ToList());
                subMenus.Add(1, buildingDefinitions.FindAll(d => d._Category == BuildingDefinition.Category.BuildingAmusement).ToList());
                subMenus.Add(2, buildingDefinitions.FindAll(d => d._Category == BuildingDefinition.Category.BuildingChinatown).ToList());
                subMenus.Add(3, buildingDefinitions.FindAll(d => d._Category == BuildingDefinition.Category.BuildingFuturistic).ToList());
                subMenus.Add(4, buildingDefinitions.FindAll(d => d._Category == BuildingDefinition.Category.BestOf).ToList());
                subMenus.Add(5, buildingDefinitions.FindAll(d => d._Category == BuildingDefinition.Category.DecorationDefault).ToList());

                m_Definitions.Add(BUILDING, subMenus);

                for (int i = 0; i < MenuParent.childCount; i++) {

                    Transform child = MenuParent.GetChild(i);
                    // Strips the suffix to get the base category; submenu is removed first because
                    // it contains menu, so a child named Buildingssubmenu yields Buildings, where
                    // removing menu first would leave Buildingssub.
                    string baseCategory = child.name.Replace(SUBMENU, string.Empty).Replace(MENU, string.Empty);


                    // Tested before MENU because every submenu name also contains menu.
                    if (child.name.Contains(SUBMENU)) {
                        for (int j = 0; j < child.childCount; j++) {
                            Transform grandchildren = child.GetChild(j);
                            Button button = grandchildren.GetComponent<Button>();

                            // Copies the loop index so each listener keeps its own sub-category; a
                            // lambda capturing j directly would see childCount after the loop
                            // ends.
                            int subCategory = j;
                            button.onClick.AddListener(() => {
                                OpenCategory(baseCategory, subCategory);
                            });
                        }
                    } else if (child.name.Contains(MENU)) {
                        Button button = child.GetComponent<Button>();
                        // Reads m_Category at click time, so switching base category tries to keep
                        // the current sub-category index; OpenCategory resets it to 0 when the
                        // target has fewer than two.
                        button.onClick.AddListener(() => {
                            OpenCategory(baseCategory, m_Category);
                        });
                    }
                }
                _ScrollRect.enabled = true;
                TryToInit();

            }
        }


        /// <summary>
        /// Creates the view lists once and hides the template prefab so it never appears in the row
        /// itself.
        /// </summary>
        void TryToInit() {
            if (m_CachcedCityShopItemsView == null) {
                m_CachcedCityShopItemsView = new List<CityShopItem>();
                m_ShopItemsView = new List<CityShopItem>();

                _PrefabItem.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows one sub-category row. A non-null buildingDefinitionId replaces both arguments with
        /// the first category and sub-category whose list contains it; if no list contains it, the
        /// arguments stay as passed.
        /// </summary>
        public void OpenCategory(string category, int subCategory, string buildingDefinitionId = null) {


            if (string.IsNullOrEmpty(category))
                category = BUILDING;

            if (buildingDefinitionId != null) {
                bool found = false;
                foreach (string analizedCategory in m_Definitions.Keys) {
                    if (found)
                        break;
                    foreach (int analizedSubcategory in m_Definitions[analizedCategory].Keys) {
                        if (m_Definitions[analizedCategory][analizedSubcategory].Exists(b => b._BuildingDefinitionId == buildingDefinitionId)) {
                            category = analizedCategory;
                            subCategory = analizedSubcategory;
                            found = true;
                            break;
                        }

                    }
                }
            }

          

            // A full redraw happens only on a change; asking for the current selection again just
            // refreshes each shown item.
            if (this.m_BaseCategory != category || this.m_Category != subCategory) {
               
                SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);

                m_BaseCategory = category;
                m_Category = subCategory;

                // Returns every shown view to the pool, reparented under the popup and
                // deactivated, before the new row is drawn.
                for (int i = 0; i < m_ShopItemsView.Count; i++) {
                    CityShopItem item = m_ShopItemsView[i];

                    m_CachcedCityShopItemsView.Add(item);

                    item.transform.SetParent(transform);
                    item.gameObject.SetActive(false);
                }
                m_ShopItemsView.Clear();
                // Categories without sub-categories always use index 0, whatever index was
                // requested. The category must be a key of m_Definitions, or the lookup throws
                // KeyNotFoundException.
                if (m_Definitions[m_BaseCategory].Count < 2){
                    m_Category = 0;
                }
                
                DrawDefinitions(m_Definitions[m_BaseCategory][m_Category].ToList());

                SelectButton();
            } else {

                m_ShopItemsView.ForEach(x => RedrawItem(x));
            }

            // Runs after DrawDefinitions has restored the remembered offset, so a requested item
            // takes precedence over it.
            if (buildingDefinitionId != null) {
                CityShopItem cityShopItem = m_ShopItemsView.Find(x => x._BuildingDefinitionId == buildingDefinitionId);
                if (cityShopItem != null) {
                    // Moves the content left by the item's x so the item sits at the left edge; an
                    // item at x 450 gives an offset of -450.
                    _ScrollRect.content.anchoredPosition = new Vector2(-cityShopItem.gameObject.transform.localPosition.x, 0);

                }
            }
        }

        /// <summary>
        /// Lays out views in ascending unlock level and skips definitions hidden from the shop
        /// without leaving gaps.
        /// </summary>
        void DrawDefinitions(List<BuildingDefinition> defs) {
            if (defs == null)
                return;
            defs = defs.OrderBy(x => x._UnlockOnPlayerLevel).ToList();

            int removedItems = 0;

            for (int i = 0; i < defs.Count; i++) {
                BuildingDefinition definition = defs[i];

                // Looked up before the _ShowInShop check, so a pooled view for a hidden definition
                // stays in the pool.
                CityShopItem element = m_CachcedCityShopItemsView.Find(x => x._BuildingDefinitionId == definition._BuildingDefinitionId);

                // removedItems counts skipped definitions so later positions close up: with A
                // shown, B hidden and C shown, A sits at x 0 and C at (2 - 1) * 150 = 150.
                if (!definition._ShowInShop) {
                    removedItems++;
                    continue;
                }

                if (element == null) {
                    element = GameObject.Instantiate(_PrefabItem.gameObject).GetComponent<CityShopItem>();
                    element.SetDefinition(definition);
                    // Listeners are added only when a view is created; pooled views keep theirs,
                    // each closing over its own definition. A successful purchase closes the
                    // popup.
                    element._BuyButton.CLICK.AddListener(delegate () {
                       bool canBuild = CityBuilderGameLogic.Instance.TryToBuyBuilding(definition._BuildingDefinitionId);
                        if (canBuild == true) {
                            CloseButtonClick();
                        }

                    });
                    element._NeedLevelButton.CLICK.AddListener(delegate () {
                        SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
                        ScreenHolder.Instance.ShowScreen<NeedLevelPopupView>((popup) => {
                            popup.SetParams(definition._UnlockOnPlayerLevel, string.Format("You need Level {0}.\n Keep playing!",definition._UnlockOnPlayerLevel));
                        });
                    });
                } else {
                    // Taken out of the pool so the same view cannot be handed to two definitions.
                    m_CachcedCityShopItemsView.Remove(element);
                }

                m_ShopItemsView.Add(element);
                element.transform.SetParent(_ScrollContainer.transform);
                element.transform.localPosition = new Vector3((i - removedItems) * ITEM_SIZE_WIDTH, 6, 0);
                element.transform.localScale = new Vector3(1, 1, 1);
                element.gameObject.SetActive(true);



                RedrawItem(element);
            }
            // Width covers only shown items plus 20: three definitions with one hidden give 150 *
            // 3 - 150 + 20 = 320.
            _ScrollRect.content.sizeDelta = new Vector2((ITEM_SIZE_WIDTH * defs.Count) - (ITEM_SIZE_WIDTH * removedItems) + 20, 290);

            // The first visit to a base category starts at offset zero and records it.
            if (!m_lastPosition.ContainsKey(m_BaseCategory)) {
                m_lastPosition[m_BaseCategory] = _ScrollRect.content.anchoredPosition = new Vector2(0, 0);
            } else {
                _ScrollRect.content.anchoredPosition = m_lastPosition[m_BaseCategory];
            }
            // Nudges the content one unit right after restoring. Update stores the offset every
            // frame, so each later redraw of the same category starts from the nudged value.
            _ScrollRect.content.anchoredPosition += new Vector2(1,0);

        }

        /// <summary>
        /// Refreshes one view; the tutorial arrow appears only on the view matching the selected
        /// id, and only while the arrow flag is set.
        /// </summary>
        void RedrawItem(CityShopItem item) {

            bool showTutorialArrow = item._BuildingDefinitionId.Equals(_selectBuildingDefinition) && _showTutorialArrow;

            item.Redraw(showTutorialArrow);

            // With a non-empty m_Notifications, the badge marks exactly the listed ids; otherwise
            // any active badge is turned off.
            if ((m_Notifications != null) && (m_Notifications.Length > 0)) {
                item._Notification.SetActive(System.Array.IndexOf(m_Notifications, item._BuildingDefinitionId) != -1);
            } else if (item._Notification.activeSelf) {
                item._Notification.SetActive(false);
            }
        }

        /// <summary>
        /// Records the scroll offset for the active base category each frame; m_BaseCategory is a
        /// dictionary key here, and a null key throws ArgumentNullException.
        /// </summary>
        protected override void Update() {
            m_lastPosition[m_BaseCategory] = _ScrollRect.content.anchoredPosition;
        }


        /// <summary>
        /// Syncs every menu button with the current selection. Sub-menu rows appear only for the
        /// active base category, and only when it has more than one sub-category. Each button's
        /// Disabled child, when present, mirrors its interactable state.
        /// </summary>
        void SelectButton() {
            bool displaySubMenus = m_Definitions[m_BaseCategory].Count > 1;

            foreach (Transform child in MenuParent) {

                if (child.name.Contains(SUBMENU)) {
                    child.gameObject.SetActive(child.name.Contains(m_BaseCategory) && displaySubMenus);
                    for (int j = 0; j < child.childCount; j++) {

                        Transform grandchildren = child.GetChild(j);
                        MenuButton menuButton = grandchildren.GetComponent<MenuButton>();
                        // A sub-category button is enabled only when its list has at least one
                        // definition; with none it is disabled.
                        bool available = m_Definitions[m_BaseCategory].Count > j && m_Definitions[m_BaseCategory][j].Count > 0;
                        var diableTransform = grandchildren.Find("Disabled");
                        menuButton._Button.interactable = available;

                        if (diableTransform != null) {
                            
                            diableTransform.gameObject.SetActive(!menuButton._Button.interactable);
                        }

                        menuButton.SetSelected(m_Category == j);

                    }

                } else if (child.name.Contains(MENU)) {
                    MenuButton menuButton = child.GetComponent<MenuButton>();
                    string category = child.name.Replace(SUBMENU, string.Empty).Replace(MENU, string.Empty);

                    var diableTransform = child.Find("Disabled");
                    // Only the Buildings menu child controls the panel's Border, which shows while
                    // Buildings is the active base category.
                    if (child.name.Contains(BUILDING)) {
                        Panel.transform.Find("Border").gameObject.SetActive(category == m_BaseCategory);
                    }
                    // A base category absent from m_Definitions, or one with no sub-categories,
                    // gets a non-interactable button.
                    bool availible = m_Definitions.ContainsKey(category) && m_Definitions[category].Count > 0;
                    menuButton._Button.interactable = availible;
                    if (diableTransform != null) {
                        diableTransform.gameObject.SetActive(!menuButton._Button.interactable);
                    }
                   

                    menuButton.SetSelected(category == m_BaseCategory);
                }


            }
        }
        /// <summary>
        /// Pops the panel in from zero scale over half a second; OutBack overshoots slightly before
        /// settling at full size.
        /// </summary>
        public override void FadeIn() {

            Panel.transform.localScale = new Vector3(0, 0, 0);
            Panel.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.OutBack).OnComplete(FadeInComplete);

        }
        void FadeInComplete() {
           
        }
        /// <summary>
        /// Clears TutorialController.IsRunning when SetParams asked for it, re-enables the back
        /// button when the arrow flag or a selected id is set, and then closes the topmost popup.
        /// </summary>
        public void CloseButtonClick() {
            if (_unlockTutorialController) {
                TutorialController.IsRunning = false;
            }

            if (_showTutorialArrow || _selectBuildingDefinition != null) {
                ScreenHolder.Instance.DisableBackButton(false);
            }

            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            ScreenHolder.Instance.CloseLastPopup(false);
        }
    }
}
