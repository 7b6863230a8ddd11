// Stand-in for Unity IAP: the store button and a store that answers unpaid. A purchase fails
// (PurchasingUnavailable) on the next frame; only a test's own call makes the store answer paid.
using System;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    public class Product
    {
        public string id { get; }
        public Product(string id) { this.id = id; }
    }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    /// <summary>On the Button beside it: a click asks the store for productId.</summary>
    public class IAPButton : MonoBehaviour
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product, PurchaseFailureReason> onPurchaseFailed = new UnityEvent<Product, PurchaseFailureReason>();

        void Start() => GetComponent<Button>()?.onClick.AddListener(PurchaseProduct);

        public void PurchaseProduct() => Store.Purchase(this);
    }

    public static class Store
    {
        static bool paid;

        /// <summary>For a test's own use only: from now on the store answers paid.</summary>
        public static void AnswerPaidInTest() => paid = true;

        internal static void Purchase(IAPButton button)
        {
            var product = new Product(button.productId);
            Console.WriteLine("[store] purchase of " + product.id + " requested");
            bool answer = paid;
            EngineHost.Later(0f, () =>
            {
                if (answer)
                {
                    Console.WriteLine("[store] " + product.id + " paid");
                    button.onPurchaseComplete.Invoke(product);
                }
                else
                {
                    Console.WriteLine("[store] " + product.id + " failed: " + PurchaseFailureReason.PurchasingUnavailable);
                    button.onPurchaseFailed.Invoke(product, PurchaseFailureReason.PurchasingUnavailable);
                }
            });
        }

        internal static void Reset() => paid = false;
    }
}
