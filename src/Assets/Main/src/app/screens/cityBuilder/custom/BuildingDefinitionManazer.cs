/*
 * Singleton registry that passes building lifecycle events to every registered AControler.
 * Register and SetReferencies both push the current scene, operations and game-logic references
 * into all controllers, so either call order works; until SetReferencies is called, controllers
 * hold nulls. The lifecycle methods ask BuildingFactory whether the building's definition id has a
 * definition of each controller's definition type, and whether a VO of its storage type exists for
 * the uniq id, and choose a hook from that. Update, ViewMode and ClearView are broadcast in
 * registration order.
 */
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.startScreen;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder.custom
{
    public class BuildingDefinitionManazer
    {
        /// <summary>
        /// Created on first access through Instance; the constructor is public as well.
        /// </summary>
        private static BuildingDefinitionManazer m_Instance;

        protected BuildingOperations BuildingOperations;
        protected CityBuilderScene CityBuilderScene;
        protected CityBuilderGameLogic CityBuilderGameLogic;

        /// <summary>
        /// Registration order is call order. Duplicates are not filtered, so a controller added
        /// twice gets every hook twice.
        /// </summary>
        private List<AControler> m_CustomControlers = new List<AControler>();

        /// <summary>
        /// IncomeControler dispatches this after a collection with a nonzero total reward.
        /// </summary>
        public Signal SIGNAL_TIME_INFLUENCE = new Signal();

        public static BuildingDefinitionManazer Instance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = new BuildingDefinitionManazer();
                return m_Instance;
            }
        }

        public BuildingDefinitionManazer()
        {
        }

        /// <summary>
        /// Re-pushes references into every controller, including the earlier ones, so the new
        /// controller gets them right away.
        /// </summary>
        public void Register(AControler controler)
        {
            m_CustomControlers.Add(controler);
            SetReferencies();
        }

        public void SetReferencies(CityBuilderScene cityBuilderScene, BuildingOperations buildingOperations, CityBuilderGameLogic cityBuilderGameLogic)
        {
            BuildingOperations = buildingOperations;
            CityBuilderScene = cityBuilderScene;
            CityBuilderGameLogic = cityBuilderGameLogic;

            SetReferencies();
        }

        private void SetReferencies()
        {
            for (int i = 0; i < m_CustomControlers.Count; i++)
            {
                AControler controler = m_CustomControlers[i];
                controler.BuildingOperations = BuildingOperations;
                controler.CityBuilderScene = CityBuilderScene;
                controler.CityBuilderGameLogic = CityBuilderGameLogic;
                controler.BuildingDefinitionManazer = this;
            }
        }

        public void Load(string uniqId)
        {
            LoadOrUpgrade(uniqId, true);
        }

        public void Upgrade(string uniqId)
        {
            LoadOrUpgrade(uniqId, false);
        }

        /// <summary>
        /// For each controller: definition present but no VO calls Create; VO present but no
        /// definition calls Remove; both present calls Load or Upgrade, depending on isLoad;
        /// neither present does nothing. This lets a controller be added or dropped when the
        /// building's current definition id gains or loses its definition type.
        /// </summary>
        private void LoadOrUpgrade(string uniqId, bool isLoad)
        {
            // The building's definition id is read once and reused for every controller.
            string buildingDefinitionId = BuildingFactory.GetDefinitionByUniqId<BuildingDefinition>(uniqId)._BuildingDefinitionId;
            for (int i = 0; i < m_CustomControlers.Count; i++)
            {
                AControler controler = m_CustomControlers[i];

                bool hasVo = BuildingFactory.HasVO(uniqId, controler.GetStorageVOType());
                Type definitionType = controler.GetDefinitionTypes();
                bool hasDefinition = BuildingFactory.HasDefinition(buildingDefinitionId, definitionType);

                if (hasDefinition && hasVo == false)
                {
                    controler.Create(uniqId);
                }
                else if (hasVo && hasDefinition == false)
                {
                    controler.Remove(uniqId);
                }
                else if (hasVo && hasDefinition)
                {
                    if (isLoad)
                    {
                        controler.Load(uniqId);
                    }
                    else
                    {
                        controler.Upgrade(uniqId);
                    }
                }
            }
        }

        /// <summary>
        /// Only the definition is checked here; unlike LoadOrUpgrade, an existing VO does not stop
        /// Create.
        /// </summary>
        public void Create(string uniqId)
        {
            string buildingDefinitionId = BuildingFactory.GetDefinitionByUniqId<BuildingDefinition>(uniqId)._BuildingDefinitionId;
            for (int i = 0; i < m_CustomControlers.Count; i++)
            {
                AControler controler = m_CustomControlers[i];

                Type definitionType = controler.GetDefinitionTypes();
                bool hasDefinition = BuildingFactory.HasDefinition(buildingDefinitionId, definitionType);

                if (hasDefinition)
                {
                    controler.Create(uniqId);
                }
            }
        }

        /// <summary>
        /// Only VO existence matters here, so cleanup runs even if the definition no longer
        /// matches.
        /// </summary>
        public void Remove(string uniqId)
        {
            for (int i = 0; i < m_CustomControlers.Count; i++)
            {
                AControler controler = m_CustomControlers[i];
                if (BuildingFactory.HasVO(uniqId, controler.GetStorageVOType()))
                {
                    controler.Remove(uniqId);
                }
            }
        }

        /// <summary>
        /// Each controller limits its own rate in SystemUpdate, so calling this often only runs
        /// Update when a controller's interval has passed.
        /// </summary>
        public void Update()
        {
            m_CustomControlers.ForEach(delegate (AControler x)
            {
                x.SystemUpdate();
            });
        }

        public void ViewMode(bool viewMode)
        {
            m_CustomControlers.ForEach(delegate (AControler x)
            {
                x.ViewMode(viewMode);
            });
        }

        public void ClearView()
        {
            m_CustomControlers.ForEach(delegate (AControler x)
            {
                x.ClearView();
            });
        }

        /// <summary>
        /// Matches the exact runtime type, so subclasses of T are not found. Returns the first
        /// match, or default(T) (null for a class) when none is registered. Convert.ChangeType
        /// returns the object as it is, because its type already equals T.
        /// </summary>
        public T GetControler<T>()
        {
            Type t = typeof(T);
            for (int i = 0; i < m_CustomControlers.Count; i++)
            {
                AControler controler = m_CustomControlers[i];
                if (controler.GetType() == t)
                {
                    return (T)Convert.ChangeType(controler, t);
                }
            }

            return default(T);
        }
    }
}
