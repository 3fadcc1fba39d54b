/*
 * Base class for per-building feature controllers. Each instance carries a definition type and a
 * storage VO type, and BuildingDefinitionManazer uses these to pick which lifecycle hook (Load,
 * Create, Remove or Upgrade) to call for a building. The hooks do nothing by default. The manager
 * fills the public reference fields when the controller is registered or when references are set.
 * SystemUpdate limits the protected Update to one run per updateTime seconds of game time.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.storage;
using Assets.Main.src.app.screens.cityBuilder.view;
using Assets.Main.src.app.screens.startScreen;
using Assets.Main.src.app.screens.cityBuilder.custom;
using System;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder
{
    public class AControler
    {
        public BuildingOperations BuildingOperations;
        public CityBuilderScene CityBuilderScene;
        public CityBuilderGameLogic CityBuilderGameLogic;
        public BuildingDefinitionManazer BuildingDefinitionManazer;

        private Type m_DefinitionTypes;
        private Type m_StorageVoType;
        private float m_UpdateTime;
        private float m_LastInComeRefresh;

        /// <summary>
        /// The two types are compared against BuildingFactory contents. updateTime is the minimum
        /// gap in seconds between Update runs.
        /// </summary>
        public AControler(Type definitionTypes, Type storageVoType, float updateTime)
        {
            this.m_DefinitionTypes = definitionTypes;
            this.m_StorageVoType = storageVoType;
            this.m_UpdateTime = updateTime;
        }

        public Type GetDefinitionTypes()
        {
            return m_DefinitionTypes;
        }

        public Type GetStorageVOType()
        {
            return m_StorageVoType;
        }

        public virtual void Load(string uniqId)
        {
        }

        public virtual void Create(string uniqId)
        {
        }

        public virtual void Remove(string uniqId)
        {
        }

        public virtual void Upgrade(string uniqId)
        {
        }

        public void SystemUpdate()
        {
            // m_LastInComeRefresh starts at 0, so the first call runs Update at once. With
            // updateTime 2 and a run at Time.time 10, the next run waits until Time.time passes
            // 12.
            if (m_LastInComeRefresh < Time.time)
            {
                Update();
                m_LastInComeRefresh = Time.time + m_UpdateTime;
            }
        }

        protected virtual void Update()
        {
        }

        public virtual void ViewMode(bool viewMode)
        {

        }

        public virtual void ClearView()
        {

        }
    }
}
