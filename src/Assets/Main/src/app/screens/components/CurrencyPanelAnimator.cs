/*
 * Shows the player's soft currency balance as an animated number and pops the coin icon when it
 * rises. Awake reads the balance and subscribes to the balance-change signal, and OnDestroy
 * unsubscribes. A rise scales the coin to 1.35, and Update eases it back toward 1 every frame.
 * AddSoftVirutalCurrency lets a caller step the shown value up by parts without passing the stored
 * balance. GetCoinPosition exposes the coin's world position.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using UnityEngine;

namespace Assets.Main.src.app.screens.components
{
    public class CurrencyPanelAnimator : MonoBehaviour
    {
        public TextHelper _VirtualCurrencyText;
        public DynamicMaterialAnimator CurrencyCoin;
        /// <summary>
        /// m_VirtualCurrency is the value on screen, which may lag behind the stored balance.
        /// </summary>
        long m_VirtualCurrency;
        /// <summary>
        /// m_MinimalTimeUp is the earliest time another coin pop may start.
        /// </summary>
        float m_MinimalTimeUp;

        void Awake()
        {
            m_MinimalTimeUp = Time.time;
            m_VirtualCurrency = ProfileHelper.GetSoftCurrency();

            _VirtualCurrencyText.SetNumber(ProfileHelper.GetSoftCurrency());

            ProfileHelper.SIGNAL_SOFTCURRENCY_BALANCE_CHANGED.AddListener(HandlerSignalSoftCurrencyBallanceChanged);
        }

        private void SetVirtualCurrency(long currency,bool add, float animationTime)
        {
            // The coin pops at most once every 0.07 s, and only for increases. Decreases animate
            // the number with no pop.
            if (m_MinimalTimeUp < Time.time && add)
            {
                CurrencyCoin.ResetBrightnessAnimation();
                CurrencyCoin.ResetShinyAnimation();
                CurrencyCoin.gameObject.transform.localScale = new Vector3(1.35f, 1.35f, 1.35f);

                m_MinimalTimeUp = Time.time + 0.07f;
            }

            m_VirtualCurrency = currency;

            _VirtualCurrencyText.SetNumberWithAnimation(currency, animationTime);
        }

        //--------------------------------------------------------------------------
        private void HandlerSignalSoftCurrencyBallanceChanged(long valueChange, string currencyDispatcher, bool onlyRealCurrency, float animationTime)
        {
            if (!onlyRealCurrency)
            {                
                // The handler always shows the full stored balance, and valueChange only decides
                // whether to pop. Signals flagged onlyRealCurrency are ignored.
                SetVirtualCurrency(ProfileHelper.GetSoftCurrency(), valueChange > 0, animationTime);
            }
        }

        //--------------------------------------------------------------------------
        public void AddSoftVirutalCurrency(long currency, float animationTime = 0.4f)
        {
            // The shown value never passes the stored balance. For example, with 100 shown and a
            // balance of 150, adding 30 shows 130, while adding 80 jumps to 150.
            if((m_VirtualCurrency + currency) <= ProfileHelper.GetSoftCurrency())
            {
                m_VirtualCurrency += currency;
                SetVirtualCurrency(m_VirtualCurrency, true, animationTime);               
            }
            else
            {
                SetVirtualCurrency(ProfileHelper.GetSoftCurrency(), true, animationTime);
            }
        }

        public Vector3 GetCoinPosition()
        {
            return CurrencyCoin.gameObject.transform.position;
        }

        private void OnDestroy()
        {
            ProfileHelper.SIGNAL_SOFTCURRENCY_BALANCE_CHANGED.RemoveListener(HandlerSignalSoftCurrencyBallanceChanged);
        }

        private void Update()
        {
           // Each frame the scale closes 10·deltaTime of its gap to 1. At 60 fps, 1.35 drops to
           // about 1.29 after one frame.
           CurrencyCoin.gameObject.transform.localScale += (Vector3.one - CurrencyCoin.gameObject.transform.localScale) * (Time.deltaTime *10f);
        }
    }
}
