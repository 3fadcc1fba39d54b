/*
 * Shows the piggy bank icon in the top bar. It chooses normal and full sprites by the piggy
 * definition index and chooses again when the piggy breaks. ListaTopScript calls its methods to
 * switch between the normal and full containers and play their animations.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.components
{
    public class PiggyTopListaComponent : MonoBehaviour
    {
        public Image _PigyNormal;
        public Image _PigyFull;
        public AnimationBasic _AnimationPigyFull;
        public AnimationBasic _AnimationPigyAddCoin;
        public GameObject _PigyNormalContainer;
        public GameObject _PigyFullContainer;
        public List<Sprite> _PiggyFullList;
        public List<Sprite> _PiggyNormalList;

        /// <summary>
        /// -1 matches no index, so the first RefreshSkin always applies sprites.
        /// </summary>
        private int m_lastIndex = -1; 

        private void Start()
        {
            PiggyBankHelper.SIGNAL_PIGGY_BREAK.AddListener(RefreshSkin);
            RefreshSkin();
        }

        private void OnDestroy()
        {
            PiggyBankHelper.SIGNAL_PIGGY_BREAK.RemoveListener(RefreshSkin);
        }

        /// <summary>
        /// Only acts when the index changes. Indexes past the normal list use its last entry: with
        /// 5 sprites, index 7 uses 4. The full list is indexed with the same value, so it needs at
        /// least as many sprites.
        /// </summary>
        private void RefreshSkin()
        {
            int currentIndex = PiggyBankHelper.GetPiggyIndexDefinition();
            if (m_lastIndex != currentIndex)
            {
                m_lastIndex = currentIndex;

                if (currentIndex >= _PiggyNormalList.Count)
                {
                    currentIndex = _PiggyNormalList.Count - 1;
                }

                _PigyNormal.sprite = _PiggyNormalList[currentIndex];
                _PigyFull.sprite = _PiggyFullList[currentIndex];

                _PigyNormal.SetNativeSize();
                _PigyFull.SetNativeSize();
            }
        }

        public void AnimationNormalStatePigy()
        {
            _PigyNormalContainer.gameObject.SetActive(true);
            _PigyFullContainer.gameObject.SetActive(false);
        }

        /// <summary>
        /// Shows the normal piggy and plays its coin-drop animation from frame index 0.
        /// </summary>
        public void AnimationAddCoinsToPigy()
        {
            _PigyNormalContainer.gameObject.SetActive(true);
            _PigyFullContainer.gameObject.SetActive(false);
            _AnimationPigyAddCoin.PlayOnIndex(0);
        }

        public void AnimationPigyFull()
        {
            _AnimationPigyFull.PlayOnIndex(0);
            _PigyFullContainer.gameObject.SetActive(true);
            _PigyNormalContainer.gameObject.SetActive(false);
        }
    }
}
