/*
 * Animates the header row above the shop items in step with them. PrepateForAnimations collapses
 * the row and leaves the bonus and total bars below their final place, flattened and inactive.
 * StartAnimation then widens the row at 0.5 s and brings both bars in at 1.1 s, the same moments
 * ShopItemScript uses, so the header and the item rows move together. Prepare must run first,
 * because the reveal only tweens toward the final values and does not set the starting ones.
 */
using Assets.Main.src.app.model;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.shop
{
    public class ShopPopupTableTitleScrip : MonoBehaviour
    {
        public Text CoinsText;
        public Text BonusText;
        public Text TotalText;
        public Text CostText;
        public GameObject CoinsBar;
        public GameObject BonusBar;
        public GameObject TotalBar;
        public GameObject CostBar;

        void Awake()
        {
        }

        void Start()
        {
        }

        public void PrepateForAnimations()
        {
            (transform as RectTransform).sizeDelta = new Vector2(416, 26);
            // The bars start at y −28 with zero height, and ZobrazBonusTexty moves them to y 0 and
            // scales them to 1.
            BonusBar.gameObject.transform.localPosition = new Vector3(BonusBar.gameObject.transform.localPosition.x, -28, 0);
            TotalBar.gameObject.transform.localPosition = new Vector3(TotalBar.gameObject.transform.localPosition.x, -28, 0);

            TotalBar.gameObject.transform.localScale = new Vector3(1, 0, 1);
            BonusBar.gameObject.transform.localScale = new Vector3(1, 0, 1);

            BonusBar.gameObject.SetActive(false);
            TotalBar.gameObject.SetActive(false);
        }

        public void StartAnimation()
        {
            var seq = DOTween.Sequence();

            seq.InsertCallback(0.5f, AnimateBackground);
            seq.InsertCallback(1.1f, ZobrazBonusTexty);
        }

        void AnimateBackground()
        {
            var rectTransform = (transform as RectTransform);

            // The width grows from 416 to 800 over 0.5 s, and the height stays 26.
            DG.Tweening.DOTween.To(
                () => rectTransform.sizeDelta,
                x => rectTransform.sizeDelta = x,
                new Vector2(800, 26), 0.5f
            )
                .SetEase(Ease.OutBack, 1.5f);
        }
        
        void ZobrazBonusTexty()
        {
            BonusBar.gameObject.SetActive(true);
            TotalBar.gameObject.SetActive(true);

            BonusBar.gameObject.transform.DOLocalMoveY(0, 0.2f).SetEase(Ease.OutBack, 1.5f);
            BonusBar.gameObject.transform.DOScaleY(1, 0.2f).SetEase(Ease.OutBack, 1.2f);

            // The total bar's move waits 0.2 s, so it rises after the bonus bar, while its scale
            // starts at once.
            TotalBar.gameObject.transform.DOLocalMoveY(0, 0.2f).SetEase(Ease.OutBack, 1.5f).SetDelay(0.2f);            
            TotalBar.gameObject.transform.DOScaleY(1, 0.2f).SetEase(Ease.OutBack, 1.2f);
        }
        
        void Update()
        {
        }
    }
}
