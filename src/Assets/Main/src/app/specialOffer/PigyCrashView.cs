/*
 * Plays one of several piggy-bank break animations, chosen by index. When an animation finishes,
 * any live level engine has auto-spin stopped and receives the piggy-closed notice. Then every
 * popup closes and a purchase reward popup opens showing the stored credit amount. SetParams must
 * run before an animation completes so that the reward uses the right credits.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.External_Assets.Utils.extensions;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.shop.purchaseRewardPopup;
using Assets.Main.src.game;
using UnityEngine.Events;

namespace Assets.Main.src.app.specialOffer
{
    [ScreenViewPath("PiggyCrashPopup")]
    public class PigyCrashView : ScreenView
    {
        private long m_Credits;
        public List<AnimationBasic> _PiggyListSprites;
        private int m_index;

        protected override void Awake()
        {
            base.Awake();

            // All listed animations share one completion handler.
            foreach (var pr in _PiggyListSprites)
                pr.SIGNAL_ANIMATION_COMPLETED.AddListener(AnimationCompleted);
        }

        private void AnimationCompleted()
        {
            if (!LevelEngine.Instance.IsNullOrDestroyed())
            {
                LevelEngine.Instance.StopAutoSpin(false);
                LevelEngine.Instance.PiggyClosedComplete();
            }

            ScreenHolder.Instance.CloseAllPopups();
            // The reward popup is configured through a callback with the stored credits and an
            // empty string.
            ScreenHolder.Instance.ShowScreen<PurchaseRewardPopupView>((popup) => { popup.SetParams(m_Credits, string.Empty); });
        }

        public override bool CanClose()
        {
            return false;
        }

        public void SetParams(long credits, int index)
        {
            m_Credits = credits;
            // Every animation is hidden first, so exactly one stays active after the selection
            // below.
            for (var i = 0; i < _PiggyListSprites.Count; i++)
            {
                if (_PiggyListSprites[i].gameObject.activeSelf)
                    _PiggyListSprites[i].gameObject.SetActive(false);
            }

            m_index = index;

            // Only the upper end of the index is clamped. For example, with 3 animations, index 5
            // becomes 2.
            if (m_index >= _PiggyListSprites.Count)
                m_index = _PiggyListSprites.Count - 1;

            _PiggyListSprites[m_index].gameObject.SetActive(true);
        }
    }
}
