/*
 * Controller that attaches a fireworks particle system to each building whose definition is a
 * FireworksBuildingDefinition, and replays the effects on a shared tick schedule. Create stores a
 * FireworksBuildingVO, with synchronization and interval copied from the definition, in
 * BuildingFactory.m_Fireworks and then spawns the effect. Load only spawns the effect from the
 * stored VO, and Remove deletes both the VO and the effect. Each throttled Update advances
 * SynchTick and restarts the effects whose phase matches. Spawned effects live in m_Fireworks,
 * apart from the stored VOs, so ClearView destroys effects but keeps the VOs.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Main.src.app.screens.cityBuilder.def;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder.custom
{
    public class FireworksControler : AControler
    {
        private List<FireworksPair> m_Fireworks = new List<FireworksPair>();
        /// <summary>
        /// Counts throttled Update runs and is shared by all pairs, so buildings with the same
        /// interval and synchronization fire on the same tick.
        /// </summary>
        private int SynchTick;

        public FireworksControler(Type definitionType, Type storageVoType, float updateTime) : base(definitionType, storageVoType, updateTime)
        {

        }

        public override void Load(string uniqId)
        {
            CreateFireWorks(uniqId);
        }

        public override void Create(string uniqId)
        {
            FireworksBuildingDefinition definition = BuildingFactory.GetDefinitionByUniqId<FireworksBuildingDefinition>(uniqId);
            FireworksBuildingVO vo = new FireworksBuildingVO();

            vo.UniqId = uniqId;
            vo.BuildingDefinitionId = definition._BuildingDefinitionId;
            vo.Synchronization = definition._Synchronization;
            vo.TimeInterval = definition._TimeInterval;

            BuildingFactory.m_Fireworks.Add(vo);
            CreateFireWorks(uniqId);
        }

        public override void Remove(string uniqId)
        {
            BuildingFactory.RemoveVO<FireworksBuildingVO>(uniqId);

            RemoveFireWorks(uniqId);
        }

        public override void Upgrade(string uniqId)
        {
            
        }

        protected override void Update()
        {
            SynchTick++;

            for (int i = 0; i < m_Fireworks.Count; i++)
            {
                FireworksPair pair = m_Fireworks[i];
                // Fires when SynchTick mod TimeInterval plus one equals Synchronization. Example:
                // interval 5, synchronization 3 fires at ticks 2, 7, 12. Because (tick mod n) + 1
                // ranges over 1 to n, a synchronization outside 1..TimeInterval never fires.
                if ((SynchTick % pair._FireworksBuildingVO.TimeInterval) + 1 == pair._FireworksBuildingVO.Synchronization && pair._LastSychTickShow != SynchTick)
                {
                    pair._LastSychTickShow = SynchTick;
                    // Stop before Play restarts the effect from the beginning even if it is still
                    // playing.
                    pair._ParticleSystem.Stop();
                    pair._ParticleSystem.Play();
                }
            }
        }

        private void RemoveFireWorks(string uniqId)
        {
            // A uniq id with no spawned effect is ignored.
            FireworksPair pair = m_Fireworks.Find(x => x._UniqId == uniqId);
            if (pair != null)
            {
                m_Fireworks.Remove(pair);
                GameObject.Destroy(pair._ParticleSystem.gameObject);
            }
        }

        private void CreateFireWorks(string uniqId)
        {
            FireworksPair pair = new FireworksPair();
            pair._UniqId = uniqId;

            pair._ParticleSystem = LoadResourcesCache.Instance.LoadAndInit<ParticleSystem>(BuildingFactory.PrefabBuildingFireworks);

            pair._FireworksBuildingVO = BuildingFactory.GetVO<FireworksBuildingVO>(uniqId);

            // Parenting to the building makes the effect follow it and be destroyed along with it;
            // the effect is placed at the building's origin.
            Building building = BuildingOperations.GetBuilding(uniqId);

            pair._ParticleSystem.gameObject.transform.SetParent(building.transform);
            pair._ParticleSystem.gameObject.transform.position = building.transform.position;

            m_Fireworks.Add(pair);
        }

        public override void ViewMode(bool viewMode)
        {
            
        }

        public override void ClearView()
        {
            // Iterates backwards because RemoveFireWorks removes entries from m_Fireworks during
            // the loop.
            for (int i = m_Fireworks.Count - 1; i >= 0; i--)
            {
                RemoveFireWorks(m_Fireworks[i]._UniqId);
            }

            m_Fireworks.Clear();
        }
    }

    /// <summary>
    /// Links one building's uniq id to its stored VO and its spawned particle system;
    /// _LastSychTickShow holds the tick of the last replay.
    /// </summary>
    public class FireworksPair
    {
        public string _UniqId;
        public int _LastSychTickShow = 0;
        public FireworksBuildingVO _FireworksBuildingVO;
        public ParticleSystem _ParticleSystem;
    }
}
