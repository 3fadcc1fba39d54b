/*
 * Connects the game's product catalog to Unity IAP, starts purchases, validates receipts and works
 * out a euro base price for each product. Start builds a purchasing configuration from
 * ProductFactory.ProductList and calls UnityPurchasing.Initialize. OnInitialized stores the
 * controller, links each catalog item to its store Product and reads the currency from the first
 * store product. Initialization failures reschedule InitializePurchasing through CallBackManager
 * with a growing delay. BuyProductById records the requested game product and callback in
 * LastGameProduct and LastCallback, and ProcessPurchase and OnPurchaseFailed later read those
 * fields to report the result, so results go to the most recent request.
 */
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using Assets.Main.src.app.model;
using Assets.Main.src.app.components;
using Assets.External_Assets.Utils.extensions;
using Assets.External_Assets.Utils.time;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;

namespace Assets.Main.src.app.payments
{
    public class PurchaseScript : MonoBehaviour, IStoreListener, IInspectable
    {
        /// <summary>
        /// Set in Awake; the last component to awake overwrites it.
        /// </summary>
        public static PurchaseScript Instance;
        /// <summary>
        /// Static, so the controller and extension provider outlive this component and are shared
        /// by every instance; Start skips initialization when a controller already exists.
        /// </summary>
        private static IStoreController _storeController;
        private static IExtensionProvider _storeExtensionProvider;

        public PurchaseProductFactory ProductFactory;

        /// <summary>
        /// Written by BuyProductById and read by the purchase result callbacks, which use these
        /// fields rather than mapping the store product back to a game product.
        /// </summary>
        private GameProductVo LastGameProduct;
        private Action<string, bool> LastCallback;

        /// <summary>
        /// Currency of the store prices; starts as EUR and is replaced in OnInitialized by the
        /// first store product's ISO code. RefreshProductBasePrice uses it to decide whether a
        /// conversion request is needed.
        /// </summary>
        private string _myCurrencyIsoCode = "EUR";

        /// <summary>
        /// Counts initialization attempts, with the realtime when the latest one started; both feed
        /// the analytics events, and the count also sets the retry delay.
        /// </summary>
        private int m_NumberOferInitialization;
        private float m_TimeToInicialize;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            // Falls back to a default factory when none was assigned in the scene, so
            // InitializePurchasing has a product list to read.
            if(ProductFactory == null)
            {
                ProductFactory = new PurchaseProductFactory();
            }

            if (_storeController == null)
            {
                // Begin to configure our connection to Purchasing
                this.InitializePurchasing();
            } 
        }

        public void InitializePurchasing()
        {
            // If we have already connected to Purchasing ...
            if (IsInitialized())
            {
                // ... we are done here.
                return;
            }

            // Create a builder, first passing in a suite of Unity provided stores.
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // Registers each catalog entry with its product id, type and per-store ids, so store
            // products can later be looked up by ProductId.
            foreach (var itemVo in ProductFactory.ProductList)
            {
                builder.AddProduct(itemVo.ProductId, itemVo.ProductType, itemVo.StoreIds);
            }

            // Counted before Initialize so the result handlers see the number of this attempt,
            // e.g. 1 on the first call.
            m_NumberOferInitialization ++;
            m_TimeToInicialize = Time.realtimeSinceStartup;
            UnityPurchasing.Initialize(this, builder);
        }

        private bool IsInitialized()
        {
            // Both must be set; OnInitialized assigns them together.
            return (_storeController != null && _storeExtensionProvider != null);
        }

        /// <summary>
        /// Called when Unity IAP is ready to make purchases.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            _storeController = controller;
            _storeExtensionProvider = extensions;
            AnalyticsWrapper.TrackPurchaseInicialized("success",m_NumberOferInitialization ,Time.realtimeSinceStartup - m_TimeToInicialize,string.Empty);

            // Attaches the matching store Product to each catalog item; UpdateProductBasePrice
            // skips items whose lookup found nothing.
            foreach (var item in ProductFactory.ProductList)
            {
                item.StoreProduct = _storeController.products.WithID(item.ProductId);
            }

            // The currency is read from the first store product only, and all prices are then
            // treated as being in it; with no products the EUR default stays and no prices are
            // refreshed.
            if (_storeController.products.all.Any())
            {
                _myCurrencyIsoCode = _storeController.products.all[0].metadata.isoCurrencyCode;
                RefreshProductBasePrice();
            }
        }


        /// <summary>
        /// Called when Unity IAP encounters an unrecoverable initialization error.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            AnalyticsWrapper.TrackPurchaseInicialized("failed", m_NumberOferInitialization, Time.realtimeSinceStartup - m_TimeToInicialize, error.ToString());

            // Retries while the attempt count is at most 30, passing 1 + count to CallBackManager:
            // the first failure (count 1) schedules with 2, the 30th with 31, and the 31st failure
            // schedules nothing.
            if (m_NumberOferInitialization  <= 30)
            {
                CallBackManager.Instance.AddCallBack(1 + m_NumberOferInitialization, InitializePurchasing);
            }
        }


        public void BuyProductById(string gameProductId, Action<string, bool> callback = null)
        {
            // Stored before any check so that later result callbacks use this product and
            // callback.
            LastGameProduct = model.PurchaseHelper.GetGameProductById(gameProductId);
            LastCallback = callback;
            // An unknown game product id is only logged; the callback is not invoked.
            if (LastGameProduct.IsNullOrDestroyed())
            {
                AnalyticsWrapper.TrackException(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name + "/ error: Produkt kotry chces kupit nie je spravne definovany v AllDefinitions.GetAllGameProducts(). gameProductId: " + gameProductId);
                return;
            }

            if (IsInitialized())
            {
                // The store is queried by the game product's PurchaseProductId, which can differ
                // from the game product id passed in.
                Product product = _storeController.products.WithID(LastGameProduct.PurchaseProductId);
                if (product != null && product.availableToPurchase)
                {
                    // Only starts the store flow; the outcome arrives later in ProcessPurchase or
                    // OnPurchaseFailed.
                    _storeController.InitiatePurchase(product);
                }
                else
                {
                    AnalyticsWrapper.TrackException(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name + "/ error: Produkt nie je difinovany v PurchaseProductFactory alebo v developer console alebo nie je available for purchase. gameProductId: " + gameProductId);
                }
            }
            else
            {
                AnalyticsWrapper.TrackException(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name + "/ error: Not initialized. gameProductId: " + gameProductId);
            }
        }

        public void RestorePurchases()
        {
            if (!IsInitialized())
            {
                AnalyticsWrapper.TrackException(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name + "/ error: RestorePurchases FAIL. Not initialized. ");
                return;
            }

            // Restoring is only requested on iOS and macOS players; other platforms log an
            // exception.
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                IAppleExtensions apple = _storeExtensionProvider.GetExtension<IAppleExtensions>();
                apple.RestoreTransactions((result) =>
                {
                });
            }
            else
            {
                AnalyticsWrapper.TrackException(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name + "/ error: RestorePurchases FAIL." + "Not supported on this platform." + "Current = " + Application.platform);
            }
        }



        //  
        // --- IStoreListener
        //
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            bool validPurchase = true;
            string googleRecietpToken = String.Empty;

            // Receipts are checked locally against the bundled store key data and the application
            // identifier; Validate throws IAPSecurityException for a receipt that fails.
            var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
            try
            {
                IPurchaseReceipt[] result = validator.Validate(args.purchasedProduct.receipt);
                // If several Google Play receipts are returned, the token of the last one is kept
                // and passed on.
                foreach (IPurchaseReceipt productReceipt in result)
                {
                    
                    GooglePlayReceipt google = productReceipt as GooglePlayReceipt;
                    if (null != google)
                    {
                        googleRecietpToken = google.purchaseToken;
                    }
                    
                    AppleInAppPurchaseReceipt apple = productReceipt as AppleInAppPurchaseReceipt;
                    if (null != apple)
                    {
                        
                    }
                }
            }
            catch (IAPSecurityException e)
            {
                AnalyticsWrapper.TrackException(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name + "/ error:" + e, false);
                AnalyticsWrapper.TrackPurchaseFailed(LastGameProduct.PurchaseProductId, LastGameProduct.GameProductId, "Invalid receipt");
                validPurchase = false;
            }

            // PurchaseHelper grants the purchase and runs the callback only for a receipt that
            // validated; the purchase is attributed to LastGameProduct, not to
            // args.purchasedProduct.
            if (validPurchase == true)
            {
                model.PurchaseHelper.ProcessValidPurchase(LastGameProduct, LastCallback, googleRecietpToken);
            }

            // Returns Complete for valid and invalid receipts alike, so the store treats the
            // transaction as finished in both cases and does not deliver it again.
            return PurchaseProcessingResult.Complete;
        }




        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // Logs the store's failure reason against the last requested product, then lets
            // PurchaseHelper notify the stored callback.
            AnalyticsWrapper.TrackPurchaseFailed(LastGameProduct.PurchaseProductId, LastGameProduct.GameProductId, failureReason.ToString());

            PurchaseHelper.ProcessFailedPurchase(LastGameProduct, LastCallback);
        }


        public void RefreshProductBasePrice()
        {
            // Prices already in euros are copied unchanged; any other currency first needs the
            // euro value of one unit, fetched from an external converter page.
            if (_myCurrencyIsoCode == "EUR")
            {
                UpdateProductBasePriceSameCurrency();
                return;
            }
            string url = string.Format("https://finance.google.com/finance/converter?a={0}&from={1}&to={2}", 1, _myCurrencyIsoCode, "EUR");
            WWW www = new WWW(url);

            StartCoroutine(RefreshProductBaseRequest(www));
        }

        IEnumerator RefreshProductBaseRequest(WWW www)
        {
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                try
                {
                    // Takes the first bold span ending in ' EUR' and parses its number as the
                    // rate; no match throws an index exception and a bad number a parse exception,
                    // both caught and logged with the page text.
                    string value = Regex.Matches(www.text, "<span class=\"?bld\"?>([^<]+) EUR</span>")[0].Groups[1].Value;
                    float kurz = float.Parse(value);
                    UpdateProductBasePrice(kurz);
                }
                catch (Exception)
                {
                    AnalyticsWrapper.TrackException(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name + "/ error: " + www.text);
                }
            }
            else
            {
                AnalyticsWrapper.TrackException(GetType().Name + "/" + MethodInfo.GetCurrentMethod().Name + "/ error: " + www.error);
            }
        }

        /// <summary>
        /// Multiplies each linked store price by the rate: a localized price of 10 and a rate of
        /// 0.9 give BasePriceDynamic 9. Items without a store product keep their previous value.
        /// </summary>
        void UpdateProductBasePrice(float kurz)
        {
            foreach (var itemVo in ProductFactory.ProductList)
            {
                if(itemVo.StoreProduct != null)
                {
                    double priceSource = Decimal.ToDouble(itemVo.StoreProduct.metadata.localizedPrice);
                    itemVo.BasePriceDynamic = priceSource * kurz;
                }
            }
        }

        /// <summary>
        /// Same as UpdateProductBasePrice with a rate of 1.
        /// </summary>
        void UpdateProductBasePriceSameCurrency()
        {
            foreach (var itemVo in ProductFactory.ProductList)
            {
                if (itemVo.StoreProduct != null)
                {
                    double priceSource = Decimal.ToDouble(itemVo.StoreProduct.metadata.localizedPrice);
                    itemVo.BasePriceDynamic = priceSource;
                }
            }
        }
    }
}
