/*
 * Turns a completed store purchase into a life or hold bundle, announces it through
 * OnProductPurchased and then closes the panel. Hiding deactivates the panel and raises OnHide,
 * both after a purchase and from the close button.
 */
using System;
using UnityEngine.Purchasing;

public class ShopPanelScript : UIScreen {

    public event Action<InAppProduct> OnProductPurchased;
    public void OnProductPurchaseComplete(Product product) {
        // Each known product id maps to a fixed count, such as 3, 6 or 9 lives. An unknown id
        // raises nothing and leaves the panel open.
        switch (product.definition.id) {
            case "com.tordavik.threelife":
            ProductPurchased(new LifeProduct() { lifes = 3 });
            break;

            case "com.tordavik.sixlife":
            ProductPurchased(new LifeProduct() { lifes = 6 });
            break;

            case "com.tordavik.ninelife":
            ProductPurchased(new LifeProduct() { lifes = 9 });
            break;

            case "com.tordavik.threehold":
            ProductPurchased(new HoldProduct() { holds = 3 });
            break;

            case "com.tordavik.sevenhold":
            ProductPurchased(new HoldProduct() { holds = 7 });
            break;

            case "com.tordavik.twelvehold":
            ProductPurchased(new HoldProduct() { holds = 12 });
            break;
        }
    }
    private void ProductPurchased(InAppProduct product) {
        // Listeners receive the product before the panel hides and OnHide fires.
        if (OnProductPurchased != null) OnProductPurchased(product);
        Hide();
    }
    public event Action OnHide;
    private void Hide() {
        gameObject.SetActive(false);
        if (OnHide != null) OnHide();
    }

    public event Action OnShow;
    private void Show() {
        if (OnShow != null) OnShow();
    }

    public void OnCloseWindow() {
        Hide();
    }
}

