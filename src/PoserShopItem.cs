/*
 * Drives one shop entry. Start fills its localized name, description, badges and price for its
 * purchase code. CompleteDLC is called by the shop on open and refresh to switch the entry between
 * its bought and unbought looks, or to remove bundle entries that are already owned. PurchaseDLC
 * and OpenDetail are the buy and detail button actions. Ownership is always read live from the
 * main manager, so calling CompleteDLC again after a purchase or restore updates the entry.
 */
using UnityEngine;

public class PoserShopItem : MonoBehaviour
{    
    public UISprite 	background;
    public UILabel 		nameLabel;
    public UILabel 		descLabel;
    
    public UILabel priceLabel;
    
    // Button
    public UIButton 	detailButton;
    public UIButton 	purchaseButton;
    public GameObject 	purchaseComplete;
    
    // Purchase
    public string purchaseCode = string.Empty;    
    public PoserShopItemInfo itemInfo;
    /// <summary>
    /// The base pro code counts as owned only for a premium user. The pro-horse and pro-dragon
    /// bundles count as owned when the user is premium or already owns the matching single DLC. Any
    /// other code is checked as a DLC under its own code.
    /// </summary>
    public bool isComplete
    {
        get {
            if (purchaseCode == PRODUCTS_ID.ez_pro) {
                return poserMainManager.instance.IsPurchaseUser();
            } else if (purchaseCode == PRODUCTS_ID.ez_pro_horse) {
                return poserMainManager.instance.IsPurchaseUser() || poserMainManager.instance.IsPurchaseDLC(PRODUCTS_ID.ez_horse);                
            } else if (purchaseCode == PRODUCTS_ID.ez_pro_dragon) {
                return poserMainManager.instance.IsPurchaseUser() || poserMainManager.instance.IsPurchaseDLC(PRODUCTS_ID.ez_dragon);
            } else {
                return poserMainManager.instance.IsPurchaseDLC(purchaseCode);
            }
        }   
    }
    
    // Sale
    public UILabel discountLabel;
    public GameObject discountObj, newObj;
    
    // ToggleDisable
    public GameObject priceObj;

	void Start()
	{	        
		// The sale, new and discount-rate values come from the serialized itemInfo set on this
		// entry.
		Init( itemInfo.isNew, itemInfo.isDiscount, itemInfo.discountRate );
	}
    
    public void Init( bool _isNew, bool _isDiscount, float _discountRate )
    {
        // Name and description come from the localized string table by index, and some
        // descriptions get two numbers filled into their template. A code with no matching branch
        // keeps whatever label text the scene already has.
        if (purchaseCode == PRODUCTS_ID.ez_pro) {
            nameLabel.text = poserMainManager.instance.GetXmlString(56);            
            descLabel.text = poserMainManager.instance.GetXmlString(316);
        }
        else if( purchaseCode == PRODUCTS_ID.ez_fantasy )
        {
            nameLabel.text = poserMainManager.instance.GetXmlString(218);            
            descLabel.text = string.Format( poserMainManager.instance.GetXmlString(219), 73, 84 );
        }
        else if( purchaseCode == PRODUCTS_ID.ez_weapons )
        {            
            nameLabel.text = poserMainManager.instance.GetXmlString(311);            
            descLabel.text = string.Format( poserMainManager.instance.GetXmlString(312), 25, 54 );
        }
        else if ( purchaseCode == PRODUCTS_ID.ez_horse )
        {            
            nameLabel.text = poserMainManager.instance.GetXmlString(317);
            descLabel.text = string.Format( poserMainManager.instance.GetXmlString(318), 16, 10 );
        }
        else if ( purchaseCode == PRODUCTS_ID.ez_dragon )
        {            
            nameLabel.text = poserMainManager.instance.GetXmlString(337);
            descLabel.text = string.Format( poserMainManager.instance.GetXmlString(338), 29, 12 );
        }
        else if( purchaseCode == PRODUCTS_ID.ez_pro_horse)
        {            
            nameLabel.text = poserMainManager.instance.GetXmlString(319);            
            descLabel.text = poserMainManager.instance.GetXmlString(320);            
        }
        else if( purchaseCode == PRODUCTS_ID.ez_pro_dragon )
        {            
            nameLabel.text = poserMainManager.instance.GetXmlString(339);            
            descLabel.text = poserMainManager.instance.GetXmlString(340);            
        }
        else if (purchaseCode == PRODUCTS_ID.ez_bicycle)
        {            
            nameLabel.text = poserMainManager.instance.GetXmlString(361);
            descLabel.text = poserMainManager.instance.GetXmlString(362);
        }                
        
        // 세일, 뉴.
        discountObj.SetActive( itemInfo.isDiscount );
        newObj.SetActive( itemInfo.isNew );

        // 가격.
        priceLabel.text = PoserBillingManager.instance.GetPriceDLC( purchaseCode );        
        if (itemInfo.isDiscount) {
            discountLabel.text = poserMainManager.instance.GetXmlString(310);
        }
    }
    
    
    /// <summary>
    /// Returns false only when the entry destroyed itself. An empty code means nothing can be
    /// bought, so the entry stays as it is and reports true.
    /// </summary>
    public bool CompleteDLC() {
        if( purchaseCode == string.Empty) {
            return true;
        }
        
        if( isComplete ) {
            // 프로덕 호스/드래곤은 이미 샀으면 상점에서 사라짐.
            if (purchaseCode == PRODUCTS_ID.ez_pro_horse || purchaseCode == PRODUCTS_ID.ez_pro_dragon) {
                // Destroy takes effect only at the end of the frame, so the entry is unparented
                // first to drop it from its parent's children right away.
                transform.parent = null;
                Destroy(gameObject);
                return false;
            }
            else
            {
                purchaseComplete.SetActive( true );
                purchaseButton.isEnabled = false;
                priceObj.SetActive( false );                
            }
        }
        else
        {
            // Both branches set all three widgets, so a later call can flip an entry back to
            // buyable if ownership no longer holds.
            purchaseComplete.SetActive( false );
            purchaseButton.isEnabled = true;              
            priceObj.SetActive( true );
        }
        
        return true;
    }
    
    /// <summary>
    /// An empty code does nothing. The pro code goes through the dedicated premium purchase. Any
    /// other code starts a purchase only when IsPurchaseDLC reports its own code as not owned.
    /// </summary>
    public void PurchaseDLC()
	{
        if( purchaseCode == string.Empty ) {
            return;
        }
		if( purchaseCode == PRODUCTS_ID.ez_pro) {
			PoserBillingManager.instance.PurchasePro();
		}
		else if( poserMainManager.instance.IsPurchaseDLC(purchaseCode) == false )	// IAP 구매
		{
            PoserBillingManager.instance.PurchaseDLC( purchaseCode );
		}
	}
    
    /// <summary>
    /// Horse and pro-horse share one page, and dragon and pro-dragon share another. A code with no
    /// branch passes an empty string to OpenURL.
    /// </summary>
    public void OpenDetail()
    {
        string url = string.Empty;
	 	if( purchaseCode == PRODUCTS_ID.ez_fantasy )
	 	{
	 		url = "https://youtu.be/exampleVideo1";
	 	}
	 	else if( purchaseCode == PRODUCTS_ID.ez_weapons )
	 	{
	 		url = "https://youtu.be/exampleVideo2";
	 	}
	 	else if( purchaseCode == PRODUCTS_ID.ez_horse || purchaseCode == PRODUCTS_ID.ez_pro_horse )
	 	{
	 		url = "https://youtu.be/exampleVideo3";
	 	}
	 	else if( purchaseCode == PRODUCTS_ID.ez_dragon || purchaseCode == PRODUCTS_ID.ez_pro_dragon )
	 	{
	 		url = "https://youtu.be/exampleVideo4";
	 	}
	 	else if( purchaseCode == PRODUCTS_ID.ez_bicycle )
	 	{
            url = "http://help.example/20";
	 	}            
        
        Application.OpenURL( url );
    }

}
