/*
 * Base class for the floating info box of a selected city building. SetInfo(uniqId) loads the
 * building's saved state and definitions into protected fields. It then calls FirstSetOnChange
 * once per new selection or re-enable, and after that RefreshView, which subclasses extend and
 * which here only toggles the sell button. Awake wires the sell and more-info buttons to open
 * popups that read the cached selection, so SetInfo has to run before a refresh or a button press.
 */
using Assets.External_Assets.Utils.time.timeManager;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.server.intervals;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.cityBuilder.def;
using Assets.Main.src.app.screens.cityBuilder.storage;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder.view
{
    public abstract class AInfoBoxBuilding : MonoBehaviour
    {
        public Text _TittleText;
        public Text _SellBtnText;
        public Button _SellButton;
        public Button _MoreInfoButton;

        /// <summary>
        /// Raised on enable and on a selection change, then cleared by SetInfo, so FirstSetOnChange
        /// runs once each time.
        /// </summary>
        private bool m_FirstSet = false;
        /// <summary>
        /// True once income state was loaded while the building was intact; it starts false for a
        /// destroyed building, so a later repair reloads m_IncomeVo.
        /// </summary>
        private bool m_RefreshFromRepair = false;

        /// <summary>
        /// Together with m_SelectedBuildingId this is the last selection; both are compared, so a
        /// different definition under the same uniq id also counts as a change.
        /// </summary>
        protected string m_SelectedUniqId = string.Empty;
        protected string m_SelectedBuildingId = string.Empty;

        protected BuildingVO m_BuildingVo;
        protected BuildingDefinition m_BuildingDefinition;
        protected InComeBuildingDefinition m_InComeBuildingDefinition;
        protected IncomeBuildingVO m_IncomeVo;

        protected FireworksBuildingVO m_FireworksBuildingVO;
        
        protected virtual void Awake()
        {
            _SellButton.onClick.AddListener(SellBuilding);
            _MoreInfoButton.onClick.AddListener(MoreInfoBuilding);
        }

        private void MoreInfoBuilding()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            ScreenHolder.Instance.ShowScreen<MoreInfoBuildingPopUpView>(delegate(MoreInfoBuildingPopUpView popup)
            {
                popup.SetParams(m_BuildingDefinition);
            });
        }

        private void OnEnable()
        {
            m_FirstSet = true;
        }

        public void SetInfo(string uniqId)
        {
            // The definition id is looked up before the comparison, so a definition change under
            // an unchanged uniq id is still detected.
            string tmpBuildingId = BuildingFactory.GetDefinitionByUniqId<BuildingDefinition>(uniqId)._BuildingDefinitionId;

            if(m_SelectedUniqId != uniqId || m_SelectedBuildingId != tmpBuildingId)
            {
                m_FirstSet = true;
                // uniqId has to name a saved building, because the lines that follow read the
                // found VO's fields straight away.
                m_BuildingVo = UserModel.Instance.UserProfileVo.CityBuilderState._BuildingVOs.Find(x => x.UniqId == uniqId);
                m_BuildingDefinition = BuildingFactory.GetDefinition<BuildingDefinition>(m_BuildingVo.BuildingDefinitionId);
                m_InComeBuildingDefinition = BuildingFactory.GetDefinition<InComeBuildingDefinition>(m_BuildingVo.BuildingDefinitionId);
                // Both income and fireworks state are fetched; each subclass uses the one that
                // fits its building.
                m_IncomeVo = BuildingFactory.GetVO<IncomeBuildingVO>(uniqId);
                m_FireworksBuildingVO = BuildingFactory.GetVO<FireworksBuildingVO>(uniqId);

                m_RefreshFromRepair = !m_BuildingVo.IsDestoroyed;
            }

            //refresh from repair building
            {
                // Runs on every call. The income definition is re-read, and if the building was
                // destroyed when selected but is intact now, the income VO is fetched once, so a
                // repaired building gets its income state without being selected again.
                m_InComeBuildingDefinition = BuildingFactory.GetDefinition<InComeBuildingDefinition>(m_BuildingVo.BuildingDefinitionId);
                if (!m_RefreshFromRepair && !m_BuildingVo.IsDestoroyed)
                {
                    m_RefreshFromRepair = true;
                    m_IncomeVo = BuildingFactory.GetVO<IncomeBuildingVO>(uniqId);
                }
            }

            // The selection is stored only after the comparison above has used the previous
            // values.
            m_SelectedUniqId = uniqId;
            m_SelectedBuildingId = tmpBuildingId;

            _TittleText.text = m_BuildingDefinition._Tittle;

            //first set
            if (m_FirstSet)
            {
                m_FirstSet = false;
                FirstSetOnChange();
            }

            RefreshView();
        }

        private void SellBuilding()
        {
            SoundManager.PlaySFX(SoundModel.Instance.CommonSounds.ButtonClick);
            ScreenHolder.Instance.ShowScreen<SellBuildingPopUpView>(delegate(SellBuildingPopUpView popup)
            {
                popup.SetParams(m_SelectedUniqId);
            });
        }

        protected virtual void FirstSetOnChange()
        {

        }

        protected virtual void RefreshView()
        {
            // A destroyed building never shows the sell button; an intact one follows the
            // definition's _CanSell.
            if (m_BuildingVo.IsDestoroyed)
            {
                _SellButton.gameObject.SetActive(false);
            }
            else
            {
                _SellButton.gameObject.SetActive(m_BuildingDefinition._CanSell);
            }
        }

        /// <summary>
        /// A fixed width of 200; it is virtual so a subclass can report another size.
        /// </summary>
        public virtual float GetWidth()
        {
            return 200f;
        }
    }
}
