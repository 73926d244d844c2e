/*
 * Shows and hides the shop panel. On opening or refreshing, it asks each remaining item to update
 * its purchased state, and nulls out any item that removed itself so later passes skip it.
 */
using UnityEngine;

public class PoserShop : MonoBehaviour
{
	public PoserShopItem[] items;	
	public GameObject labelRestorePurchase;   
	void Start()
	{
		
	}
	void Update()
	{
		if( Input.GetKeyUp(KeyCode.Escape ) )
		{
			Close();
		}
	}
	public void Open()
	{
		this.gameObject.SetActive( true ); 

		labelRestorePurchase.gameObject.SetActive(false);

		for( int i=0; i<items.Length; i++ )
		{
			if( items[i] != null )
			{
				if( items[i].CompleteDLC() == false )
				{
					// CompleteDLC returns false only after the item has destroyed its own
					// GameObject, so the slot is cleared to keep it from being touched again.
					items[i] = null;
				}
			}
		}
	}
	
	public void Refresh()
	{
		for( int i=0; i<items.Length; i++ )
		{
			if( items[i] != null )
			{
				if( items[i].CompleteDLC() == false )
				{
					items[i] = null;
				}
			}
		}
	}
	
	
	public void Close()
	{
		this.gameObject.SetActive( false ); 
	}
   
}



[System.Serializable]
public class PoserShopItemInfo
{
	public bool 	isNew		= false;
	public bool 	isDiscount 	= false;
	public float 	discountRate = 0f;
}
