/*
 * PurchasePro and PurchaseDLC record the product in currentName, then buy at once when offline
 * certification has succeeded, or otherwise open the account popup. On a paid callback, Purchase
 * grants the product through poserMainManager, refreshes the shop and sends the server every owned
 * product id. Because currentName is shared, it must be set before Purchase runs.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Buys products through the store; an uncertified user logs in first and SettingProduct then
/// calls Purchase.
/// </summary>
public class PoserBillingManager : MonoBehaviour
{
    public static PoserBillingManager instance;

    public PRODUCTS_NAME currentName;

    void Awake()
    {
        instance = this;
    }

    public string GetPriceDLC(string _code)
    {
        return BillingStore.GetPrice(_code);
    }

    public void PurchasePro()
    {
        currentName = PRODUCTS_NAME.ez_pro;
        PurchaseOrLogin();
    }

    public void PurchaseDLC(string _code)
    {
        // Enum.Parse throws on a code that is not a PRODUCTS_NAME member name, for example an
        // older id such as Product_PRO.
        currentName = (PRODUCTS_NAME)System.Enum.Parse(typeof(PRODUCTS_NAME), _code);
        PurchaseOrLogin();
    }

    void PurchaseOrLogin()
    {
        poserMainManager main = poserMainManager.instance;

        if (main.myOfflineCertification.isSuccessCertification)
            Purchase();
        else // Opened ten depth steps above the shop so it draws on top.
            main.selectAccountPopup.OpenAccountPopup(main.shop.GetComponent<UIPanel>().depth + 10, 2);
    }

    public void Purchase()
    {
        // Copied to a local so the callback grants the product that was bought, even if
        // currentName changes before the store answers.
        PRODUCTS_NAME product = currentName;

        BillingStore.Purchase(product.ToString(), _bPaid =>
        {
            if (!_bPaid)
                return;

            poserMainManager main = poserMainManager.instance;

            switch (product)
            {
                case PRODUCTS_NAME.ez_pro: main.SuccessPurchase(true); break;
                case PRODUCTS_NAME.ez_fantasy: main.SuccessPurchaseDLC(1, true); break;
                case PRODUCTS_NAME.ez_weapons: main.SuccessPurchaseDLC(2, true); break;
                case PRODUCTS_NAME.ez_horse: main.SuccessPurchaseDLC(3, true); break;
                case PRODUCTS_NAME.ez_dragon: main.SuccessPurchaseDLC(4, true); break;
                case PRODUCTS_NAME.ez_bicycle: main.SuccessPurchaseDLC(5, true); break;
                case PRODUCTS_NAME.ez_pro_horse: main.SuccessPurchaseSet(101, true); break;
                case PRODUCTS_NAME.ez_pro_dragon: main.SuccessPurchaseSet(102, true); break;
            }

            main.shop.Refresh();

            // The server keeps the full list of owned products.
            List<string> ids = new List<string>();
            foreach (PRODUCTS_NAME name in System.Enum.GetValues(typeof(PRODUCTS_NAME)))
            {
                // ez_pro is checked through IsPurchaseUser, and every other product through
                // IsPurchaseDLC with its enum name as the id.
                bool owned = name == PRODUCTS_NAME.ez_pro ? main.IsPurchaseUser() : main.IsPurchaseDLC(name.ToString());
                if (owned)
                    ids.Add(name.ToString());
            }
            main.accountManager.ForcedUpdate(ids);
        });
    }
}
