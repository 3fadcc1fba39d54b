/*
 * Drives one currency-pack row in the shop. InitProduct fills the row's texts from the product
 * data for a product id. PrepateForAnimations collapses the row and hides its bonus, total and
 * best-deal parts, and StartAnimation then plays a timed reveal that widens the row and counts the
 * total credits up. The row index given to InitProduct sets how long that count runs. Clicks are
 * not handled here: they are forwarded through SignalButtonClick with this row and its product id,
 * and selection is shown only by the sprite swap in SetIsSelected.
 */
using Assets.Main.src.app.model;
using DG.Tweening;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.shop
{
    public class ShopItemScript : MonoBehaviour
    {
        public string GameProductId;

        public Image MainImage;

        public Sprite NormalSprite;
        public Sprite SelectedSprite;

        public CoinShowAnimation coinsAnimation;
        public Text CoinsText;
        public Text BonusText;
        public External_Assets.Utils.TextHelper TotalText;
        public Text PriceText;
        public Button Button;

        public GameObject BestDeal;

        /// <summary>
        /// The base credits are shown at once in CoinsText, while the total, read with the second
        /// argument false, is reached only by the counting animation.
        /// </summary>
        private long m_CreditsBaseValue;
        private long m_CreditsTotalValue;

        public Signal<ShopItemScript, string> SignalButtonClick = new Signal<ShopItemScript, string>();

        /// <summary>
        /// Row position from InitProduct, used only to stretch the count duration in
        /// StartAnimation.
        /// </summary>
        private int m_productIndex;


        void Awake()
        {
            // The signal carries this row as well as the id, so one listener can tell the rows
            // apart.
            Button.onClick.AddListener (this.OnButtonClick);
        }

        public void SetIsSelected(bool isSelected)
        {
            if (isSelected)
            {
                MainImage.sprite = this.SelectedSprite;
            }
            else
            {
                this.MainImage.sprite = this.NormalSprite;
            }                         
        }
            
        public void InitProduct(string gameProductId, int productIntdex)
        {
            this.GameProductId = gameProductId ;
            this.m_productIndex = productIntdex;

            this.coinsAnimation.Hide();

            var pricet = PurchaseHelper.GetLocalizedPriceStringByGameProcutId(gameProductId).Price;
            
            m_CreditsBaseValue = PurchaseHelper.GetCreditsValueByGameProductId(gameProductId, true);
            m_CreditsTotalValue = PurchaseHelper.GetCreditsValueByGameProductId(gameProductId, false);

            
            this.CoinsText.text = External_Assets.Utils.StringHelper.FormatCurrency(this.m_CreditsBaseValue);
            this.PriceText.text = pricet;
            // PercBonus is a fraction, so a value of 0.25 shows as "25%".
            this.BonusText.text = PurchaseHelper.GetGameProductById(gameProductId).PercBonus * 100 + "%";

            // The total starts at zero and empty, so the later count runs up from zero.
            this.TotalText.SetNumber(0);
            this.TotalText.Text.text = string.Empty;
        }


        public void PrepateForAnimations()
        {
            var rectTransform = (transform as RectTransform);
            // Collapsed width 450, which AnimateBackground later widens to 835 while keeping the
            // height 53.
            rectTransform.sizeDelta = new Vector2(450, 53);

            this.coinsAnimation.Hide();
            BonusText.gameObject.SetActive(false);
            TotalText.gameObject.SetActive(false);
            BestDeal.gameObject.SetActive(false);
        }

        /// <summary>
        /// All times are positions on one sequence measured from this call: the background starts
        /// at 0.5 s, the bonus texts at 1.1 s, the coins and total count at 1.5 s, and the best
        /// deal at 3.5 s.
        /// </summary>
        public void StartAnimation()
        {
            float time = 0.5f;
            var seq = DOTween.Sequence();
            seq.InsertCallback(time, AnimateBackground);

            time+= 0.6f;
            seq.InsertCallback(time, ZobrazBonusTexty);

            time += 0.4f;
            seq.InsertCallback(time, () =>
            {
                coinsAnimation.Show();
            });

            // The count lasts longer for later rows: index 0 gives 0.3 s and index 4 gives 1.5 s,
            // while index 3 gets 0.6 s more, so 3 × 0.3 + 0.3 + 0.6 = 1.8 s.
            var coinAnimTime = this.m_productIndex * 0.3f + 0.3f;

            if (this.m_productIndex == 3)
            {
                coinAnimTime += 0.6f;
            }

            seq.InsertCallback(time, () =>
            {
                this.TotalText.SetNumberWithAnimation(this.m_CreditsTotalValue, coinAnimTime);
            });

            time += 2;
            seq.InsertCallback(time, ZobrazBestDeal);

        }

        void AnimateBackground()
        {
            var rectTransform = (transform as RectTransform);
        
            // Tweens sizeDelta through a getter and a setter; OutBack with overshoot 1.5 lets the
            // width pass 835 briefly before it settles.
            DG.Tweening.DOTween.To (
                    () => rectTransform.sizeDelta, 
                    x => rectTransform.sizeDelta = x , 
                    new Vector2 (835 , 53) , 0.5f
                )
                .SetEase(Ease.OutBack, 1.5f);
        }

        void ZobrazBonusTexty()
        {
            BonusText.gameObject.SetActive(true);
            // Starts flattened to zero height so that DOScaleY can open it over 0.2 s.
            BonusText.gameObject.transform.localScale = new Vector3 (1, 0, 1);
            BonusText.gameObject.transform.DOScaleY(1f, 0.2f);

            TotalText.gameObject.SetActive(true);
        }

        void ZobrazBestDeal()
        {
            // The scale is set before activation, so the object is never drawn at full height
            // before the tween starts.
            BestDeal.gameObject.transform.localScale = new Vector3 (1, 0, 1);

            BestDeal.gameObject.transform.DOScaleY(1f, 0.4f).SetEase(Ease.OutBack, 1.6f);

            BestDeal.gameObject.SetActive(true);
        }
        
        private void OnButtonClick()
        {
            this.SignalButtonClick.Dispatch ( this, this.GameProductId );
        }
    }
}
