/*
 * Keeps the city builder scene's Building objects and their BuildingVO records in step: each
 * building created here copies its placement from a VO, may get a new placement from the scene,
 * and writes the final placement back to the VO. LoadView and ClearView rebuild or empty the whole
 * view. UpgradeBuilding replaces one building with a freshly created one at the stored level, and
 * CreateNewBuilding makes a default VO, places it and appends it to the user's saved city state.
 * Buildings are found with List.Find, which returns the first match or null.
 */
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.def;


using System.Collections.Generic;

namespace Assets.Main.src.app.screens.startScreen
{
    public class BuildingOperations
    {
        private CityBuilderScene m_CityBuilderScene;

        public BuildingOperations(CityBuilderScene mCityBuilderScene)
        {
            m_CityBuilderScene = mCityBuilderScene;
        }

        public void ClearView()
        {
            // Walks from the last index down so the loop stays valid if the scene's removal
            // shrinks _Building; Clear then empties whatever is left.
            for (int i = m_CityBuilderScene._Building.Count - 1; i >= 0; i--)
            {
                var currentBuilding = m_CityBuilderScene._Building[i];
                m_CityBuilderScene.RemoveBuilding(currentBuilding);
            }

            m_CityBuilderScene._Building.Clear();
        }

        public void LoadView(List<BuildingVO> buildingsVOs)
        {
            for (int i = 0; i < buildingsVOs.Count; i++)
            {
                // Level and destroyed flag come from the VO stored under the same UniqId, while
                // placement comes from the passed VO.
                BuildingVO currenBuildingVO = BuildingFactory.GetVO<BuildingVO>(buildingsVOs[i].UniqId);
                CreateBuildingFromVO(buildingsVOs[i], false, currenBuildingVO.CurrentBuildingLevel, currenBuildingVO.IsDestoroyed);
            }
        }

        public Building UpgradeBuilding(string uniqId, string buildingDefId, bool wasDestroyed)
        {            
            // The old building is removed and a new one created rather than changed in place; the
            // new level comes from the stored VO, so that VO must already hold the upgraded level.
            Building currentBuilding = m_CityBuilderScene._Building.Find(x => x._UniqId == uniqId);
            RemoveBuilding(currentBuilding);
            BuildingVO currentBuildingVO = BuildingFactory.GetVO<BuildingVO>(uniqId);
            currentBuilding = m_CityBuilderScene.AnimateUpgrade(CreateBuildingFromVO(currentBuildingVO, false, currentBuildingVO.CurrentBuildingLevel, currentBuildingVO.IsDestoroyed));
            // Buildings that were destroyed before the upgrade are not selected afterwards.
            if (!wasDestroyed)
            {
                m_CityBuilderScene.SelectBuilding(currentBuilding);
            }
            return currentBuilding;
        }


        public void CreateNewBuilding(string uniqId, string definitionId)
        {
            BuildingVO newBuildingVO = CreateNewBuildingVO(definitionId, uniqId);
            m_CityBuilderScene.UnSelectCurrentBuilding();
            // Created with newBuildingPosition true so the scene picks a free spot, then selected,
            // animated and shown, innermost call first.
            m_CityBuilderScene.ShowBuilding(m_CityBuilderScene.AnimateBuilding(m_CityBuilderScene.SelectBuilding(CreateBuildingFromVO(newBuildingVO, true, newBuildingVO.CurrentBuildingLevel, newBuildingVO.IsDestoroyed))), false);
            
            // The VO is saved to the user's city state only after the building exists, so it
            // already holds the placement chosen for it.
            UserModel.Instance.UserProfileVo.CityBuilderState._BuildingVOs.Add(newBuildingVO);
        }
        
        public void RemoveBuilding(Building building)
        {
            m_CityBuilderScene.UnSelectCurrentBuilding();
            m_CityBuilderScene.RemoveBuilding(building);
        }

        public void RemoveBuilding(string uniqId)
        {
            RemoveBuilding(GetBuilding(uniqId));            
        }

        public Building GetBuildingByDefinition(string definition)
        {
            return m_CityBuilderScene._Building.Find(x => x._BuildingDefinitionId == definition);
        }

        public Building GetBuilding(string uniqId)
        {
            return m_CityBuilderScene._Building.Find(x => x._UniqId == uniqId);
        }

        private BuildingVO CreateNewBuildingVO(string definitionId, string uniqId)
        {
            BuildingVO newBuildingVO = new BuildingVO();
            BuildingDefinition currentBuildingDefinition = BuildingFactory.GetDefinition<BuildingDefinition>(definitionId);
            newBuildingVO.UniqId = uniqId;
            newBuildingVO.LayerIndex = 0;
            newBuildingVO.OrderInLayer = 0;
            newBuildingVO.LocalPositionX = 0;
            newBuildingVO.BuildingDefinitionId = definitionId;
            newBuildingVO.UniqId = uniqId;
            newBuildingVO.CurrentCourse = 0;
            newBuildingVO.RecountCourse = true;
            newBuildingVO.CurrentBuildingLevel = 1;
            newBuildingVO.CurrentPointerOffset = BuildingFactory.GetBuildingDefinitionPointerOffset(definitionId);
            newBuildingVO.RecomendPointerOffset = BuildingFactory.GetBuildingDefinitionPointerOffset(definitionId);
            // Marked destroyed exactly when the definition has a destroyed variant, so such
            // buildings start in that state.
            newBuildingVO.IsDestoroyed = currentBuildingDefinition._BuildingDestroyed != null ? true : false;
            
            
            // The x position is the world origin expressed in layer 0's local space, replacing the
            // 0 set above; it remains the placement if the scene finds no free spot.
            var localPos = m_CityBuilderScene._Layers[0].transform.InverseTransformPoint(0, 0, 0);
            newBuildingVO.LocalPositionX = localPos.x;
            return newBuildingVO;
        }

        private Building CreateBuildingFromVO(BuildingVO buildingVo, bool newBuildingPosition, int upgrade, bool isDestroyed)
        {
            Building building = BuildingFactory.CreateBuilding(buildingVo.BuildingDefinitionId, upgrade,isDestroyed);
            building._LayerIndex = buildingVo.LayerIndex;
            building._OrderInLayer = buildingVo.OrderInLayer;
            building._LocalPositionX = buildingVo.LocalPositionX;
            
            if (newBuildingPosition)
            {
                var newPositionToDeploy = this.m_CityBuilderScene.GetNewPositionToDeplDeploy(building._LayerDimenstion,building.Width());
                if (newPositionToDeploy._CanDeploy)
                {
                    building._LayerIndex = newPositionToDeploy._LayerIndex;
                    building._OrderInLayer = newPositionToDeploy._OrderInLayer;
                    building._LocalPositionX = newPositionToDeploy._LocalPositionX;
                }
            }
            // Writes the final placement back into the VO so the saved state matches where the
            // building was put.
            buildingVo.LayerIndex = building._LayerIndex;
            buildingVo.OrderInLayer = building._OrderInLayer;
            buildingVo.LocalPositionX = building._LocalPositionX;
            building._UniqId = buildingVo.UniqId;
            building._BuildingDefinitionId = buildingVo.BuildingDefinitionId;
            building._BuildingVo = buildingVo;
            // Ids and VO are linked before the scene receives the building.
            this.m_CityBuilderScene.AddBuilding(building);
            return building;
        }
    }

}
