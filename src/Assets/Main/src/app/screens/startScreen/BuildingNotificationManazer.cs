/*
 * Owns the floating buttons drawn over city buildings, grouped by Category, with one prefab and
 * one list per category. Each building uniq id gets at most one button per category, placed over
 * the building found through BuildingOperations. Buttons are taken down by Remove, RemoveBuilding
 * or Clear. The manager also holds four custom notification objects that read and change the same
 * lists, and its Update forwards to each of them.
 */
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.view;
using DG.Tweening;
using System;
using System.Collections.Generic;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder;
using Assets.Main.src.app.model.user;

namespace Assets.Main.src.app.screens.startScreen
{
    public class BuildingNotificationManazer
    {
        /// <summary>
        /// Set by Init; null until Init has run.
        /// </summary>
        private static BuildingNotificationManazer m_Instance;

        private BuildingOperations m_buildingsOperation;

        public enum Category
        {
            INCOME_READY,
            RECOMEND_POINTER,
            RECOMEND_UPGRADE,
            INCOME_READY_COLLECT,
            REMINING_TIME_COLLECT_INFO
        }

        /// <summary>
        /// Prefab resource per category. The constructor gives every Category value a prefab and a
        /// list, so lookups by these five values always find an entry.
        /// </summary>
        private Dictionary<Category, string> m_PrefabByCategory = new Dictionary<Category, string>();
        private Dictionary<Category, List<InGameButton>> m_InGameButtons = new Dictionary<Category, List<InGameButton>>();

        private List<ANotificationBuildingCustom> m_CustomNotification = new List<ANotificationBuildingCustom>();
        public BuildingNotificationManazer(BuildingOperations buildingsOperation)
        {
            m_buildingsOperation = buildingsOperation;
            m_PrefabByCategory[Category.INCOME_READY] = BuildingFactory.PrefabBuildingInGameButtonCoin;
            m_PrefabByCategory[Category.RECOMEND_POINTER] = BuildingFactory.PrefabBuildingInGameButtonRecomendPointer;
            m_PrefabByCategory[Category.RECOMEND_UPGRADE] = BuildingFactory.PrefabBuildingInGameButtonUpgrade;
            m_PrefabByCategory[Category.INCOME_READY_COLLECT] = BuildingFactory.PrefabBuildingCollectFreeCoins;
            m_PrefabByCategory[Category.REMINING_TIME_COLLECT_INFO] = BuildingFactory.PrefabBuildingInGameReminingTimeInfo;

            m_InGameButtons[Category.INCOME_READY] = new List<InGameButton>();
            m_InGameButtons[Category.RECOMEND_POINTER] = new List<InGameButton>();
            m_InGameButtons[Category.RECOMEND_UPGRADE] = new List<InGameButton>();
            m_InGameButtons[Category.INCOME_READY_COLLECT] = new List<InGameButton>();
            m_InGameButtons[Category.REMINING_TIME_COLLECT_INFO] = new List<InGameButton>();

            m_CustomNotification.Add(new NotificationRecomendPointer(Category.RECOMEND_POINTER));
            m_CustomNotification.Add(new Assets.Main.src.app.screens.cityBuilder.view.buildingNotification.NotificationRecomendCollect(Category.INCOME_READY_COLLECT));
            m_CustomNotification.Add(new Assets.Main.src.app.screens.cityBuilder.view.buildingNotification.NotificationReminingTime(Category.REMINING_TIME_COLLECT_INFO));
            m_CustomNotification.Add(new NotificationRecomendUpgrade(Category.RECOMEND_UPGRADE));
        }

        /// <summary>
        /// Returns the custom notification whose runtime type is exactly T (subclasses do not
        /// match), or null when there is none.
        /// </summary>
        public T GetManazer<T>()
        {
            Type t = typeof(T);
            var result = m_CustomNotification.Find(x => x.GetType() == t);
            return (T)Convert.ChangeType(result, t);
        }

        public bool IsExist(Category cateogry, string buildingUniqId)
        {
            return m_InGameButtons[cateogry].Find(x => x._UniqId == buildingUniqId) != null;
        }

        /// <summary>
        /// Removes the building's button from the category and detaches its click listeners.
        /// Collect and remaining-time buttons are only deactivated; buttons in other categories are
        /// destroyed. Returns false when no button was registered.
        /// </summary>
        public bool Remove(Category cateogry, string buildingUniqId)
        {
            var list = m_InGameButtons[cateogry];
            var button = list.Find(x => x._UniqId == buildingUniqId);
            if (button != null)
            {
                list.Remove(button);
                button._SaveMouseDown.interactable = false;
                button._SaveMouseDown.CLICK.RemoveListenerAll();
                if (cateogry != Category.INCOME_READY_COLLECT && cateogry != Category.REMINING_TIME_COLLECT_INFO)
                {
                    button.gameObject.DestroySave();
                }
                else
                {
                    button.gameObject.SetActive(false);
                }

                return true;
            }
            return false;
        }

        public InGameButton GetButton(Category cateogry, string buildingUniqId)
        {
            var list = m_InGameButtons[cateogry];
            var button = list.Find(x => x._UniqId == buildingUniqId);
            return button;
        }

        /// <summary>
        /// Returns null both when the building already has a button in this category and when
        /// BuildingOperations has no building for the id, so callers cannot tell these cases apart.
        /// Otherwise it loads the prefab, tags it with the uniq id, wires the click to
        /// customAction, adds it to the GUI layer and pins it to the building.
        /// </summary>
        public InGameButton CreateButtonIfNotExist(Category cateogry, string buildingUniqId, Action customAction, int AligntType = 0)
        {
            var list = m_InGameButtons[cateogry];
            var button = list.Find(x => x._UniqId == buildingUniqId);
            if (button != null)
            {
                return null;
            }
            Building building = m_buildingsOperation.GetBuilding(buildingUniqId);
            if (building == null)
            {
                return null;
            }

            button = LoadResourcesCache.Instance.LoadAndInit<InGameButton>(m_PrefabByCategory[cateogry]);
            button._UniqId = buildingUniqId;
            button._SaveMouseDown.CLICK.AddListener(() =>
            {
                if (customAction != null)
                {
                    customAction();
                }

            });
            list.Add(button);

            CityBuilderGameLogic.Instance._CityBuilderScene.AddGraphicsGuiLayer(button.gameObject);

            // Offset passed to SetTarget, chosen by AligntType: 0 gives height + 17, 1 gives a
            // fixed 50, 2 gives half the height, and any other value gives 0. A building 100 high
            // gets 117, 50 or 50.
            int shift = 0;
            if (AligntType == 0)
            {
                shift = (int)(building.Height() + 17);
            }
            if (AligntType == 2)
            {
                shift = (int)(building.Height() * 0.5f);
            }
            if (AligntType == 1)
            {
                shift = 50;
            }
            button.SetTarget(building.gameObject, shift, CityBuilderGameLogic.Instance._CityBuilderScene._ScrollRect);
            return button;
        }

        /// <summary>
        /// Drops the building's buttons from every category, with the same destroy-or-deactivate
        /// rule as Remove.
        /// </summary>
        public void RemoveBuilding(string uniqId)
        {
            foreach (KeyValuePair<Category, List<InGameButton>> curKey in m_InGameButtons)
            {
                Remove(curKey.Key, uniqId);
            }
        }

        /// <summary>
        /// Ticks the custom notifications in the order the constructor added them.
        /// </summary>
        public void Update()
        {
            foreach (ANotificationBuildingCustom curKey in m_CustomNotification)
            {
                curKey.Update();
            }
        }

        /// <summary>
        /// Unlike Remove, this destroys the buttons of every category, collect and remaining-time
        /// ones included. It then empties each list in place, so cached list references stay valid.
        /// </summary>
        public void Clear()
        {
            foreach (KeyValuePair<Category, List<InGameButton>> curKey in m_InGameButtons)
            {
                var list = curKey.Value;
                foreach (var button in list)
                {
                    button._SaveMouseDown.CLICK.RemoveListenerAll();
                    button.gameObject.DestroySave();
                }
                list.Clear();
            }
        }

        public void ClearView()
        {
            Clear();
        }

        public void ViewMode(bool viewMode)
        {
        }

        static public BuildingNotificationManazer Instance
        {
            get
            {
                return m_Instance;
            }
        }

        public static void Init(BuildingOperations buildingsOperation)
        {
            m_Instance = new BuildingNotificationManazer(buildingsOperation);
        }

        /// <summary>
        /// Returns the live list, not a copy; changes made through it change the manager's state.
        /// </summary>
        public List<InGameButton> GetButtonsInCategory(Category category)
        {
            return m_InGameButtons[category];
        }
    }
}
