// Stand-in for Unity IAP (UnityEngine.Purchasing). No store is reached: a purchase answers unpaid,
// unless a test's own call has set FakeStore.paid.
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Purchasing
{
    public static class FakeStore
    {
        public static bool paid;
    }

    public class ProductDefinition
    {
        public string id;
    }

    public class Product
    {
        public ProductDefinition definition;
    }

    /// <summary>A click asks the store for productId and reports the answer.</summary>
    public class IAPButton : MonoBehaviour, IPointerClickHandler
    {
        public string productId;
        public UnityEvent<Product> onPurchaseComplete = new UnityEvent<Product>();
        public UnityEvent<Product> onPurchaseFailed = new UnityEvent<Product>();

        public void OnPointerClick(PointerEventData eventData)
        {
            var product = new Product { definition = new ProductDefinition { id = productId } };
            if (FakeStore.paid)
            {
                onPurchaseComplete.Invoke(product);
                return;
            }
            Debug.Log("Purchase failed: " + productId + " (unpaid)");
            onPurchaseFailed.Invoke(product);
        }
    }
}
