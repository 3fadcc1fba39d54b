/*
 * Base class for per-category building notifications that BuildingNotificationManazer creates and
 * ticks through Update. It stores its category and lazily caches the manager's button list for
 * that category. The manager creates each list once and only clears it in place, so the cached
 * reference keeps seeing later additions and removals.
 */
using Assets.Main.src.app.screens.cityBuilder.view;
using Assets.Main.src.app.screens.cityBuilder.view.buildingNotification;
using System.Collections.Generic;

namespace Assets.Main.src.app.screens.startScreen
{
    public class ANotificationBuildingCustom
    {
        List<InGameButton> m_InGameButtonsInCategory = null;
        private BuildingNotificationManazer.Category m_Category;

        public ANotificationBuildingCustom(BuildingNotificationManazer.Category category)
        {
            m_Category = category;
        }

        public virtual void Update()
        {

        }

        /// <summary>
        /// Needs BuildingNotificationManazer.Instance to be set on the first call; the list
        /// returned is the manager's live list.
        /// </summary>
        protected virtual List<InGameButton> GetButtonsInCategory()
        {
            if (m_InGameButtonsInCategory == null)
            {
                m_InGameButtonsInCategory = BuildingNotificationManazer.Instance.GetButtonsInCategory(m_Category);
            }
            return m_InGameButtonsInCategory;
        }
    }
}
