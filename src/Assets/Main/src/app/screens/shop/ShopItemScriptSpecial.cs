/*
 * Holds one special-offer shop entry: its owner sets the button and old-price texts and marks it
 * owned, and gets the entry's ItemId through SignalButtonClick when the button is pressed.
 */
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.shop
{
    public class ShopItemScriptSpecial : MonoBehaviour
    {
        public string ItemId;

        public Text ButtonText;
        public Text OldPrice;
        public Button Button;
        public GameObject Overlay;
        public Image MainImage;

        public Signal<string> SignalButtonClick = new Signal<string>();

        void Awake()
        {
            Button.onClick.AddListener (this.OnButtonClick);
        }                              
        
        private void OnButtonClick()
        {
            this.SignalButtonClick.Dispatch(this.ItemId);
        }
            
        public void SetButtonText(string text)
        {
            ButtonText.text = text;
        }
            
        public void SetOldPriceText(string text)
        {
            OldPrice.text = text;
        }
            
        public void SetIsOwned(bool isOWned)
        {
            // When owned, the overlay shows and the main image is hidden; when not owned, the
            // reverse.
            Overlay.SetActive(isOWned);
            MainImage.enabled = !isOWned;
        }
    }
}
