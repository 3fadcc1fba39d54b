// Stand-in for Unity IAP receipt validation (UnityEngine.Purchasing.Security): only what the game calls. The validator accepts only receipts that StandInStore made; the tangle classes hold no key.
using System;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public string purchaseToken { get; }

        internal GooglePlayReceipt(string purchaseToken)
        {
            this.purchaseToken = purchaseToken;
        }
    }

    public class AppleInAppPurchaseReceipt : IPurchaseReceipt
    {
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    public static class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public static class AppleTangle
    {
        public static byte[] Data()
        {
            return new byte[0];
        }
    }

    public class CrossPlatformValidator
    {
        /// <summary>
        /// The key and bundle id are ignored in this stub; Unity's validator checks receipts
        /// against them.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            string transaction = StandInStore.TransactionOf(unityIAPReceipt);
            if (transaction == null)
            {
                throw new IAPSecurityException("Receipt was not issued by the store.");
            }
            // Always a Google Play receipt, whatever the store.
            return new IPurchaseReceipt[] { new GooglePlayReceipt(transaction) };
        }
    }
}
