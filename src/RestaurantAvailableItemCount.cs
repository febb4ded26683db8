using UnityEngine;
using UnityEngine.UI;
using Purchasing;
using LANTAVAN.Localization;

public class RestaurantAvailableItemCount : MonoBehaviour
{
	public Text countText;

	/// <summary>
	/// Counts on every enable; an item counts only when unpurchased, in Purchasable state and
	/// affordable with standard currency.
	/// </summary>
	void OnEnable ()
	{
		int count = 0;
		for(int i = 0; i < ProductList.RestaurantCatergories.Count; i++)
		{
			for(int j = 0; j < ProductList.RestaurantCatergories[i].products.Count; j++)
			{
				if(!ProductList.RestaurantCatergories[i].products[j].IsPurchased() && Bank.Amount(Currency.Standard) >= ProductList.RestaurantCatergories[i].products[j].Price(Currency.Standard)
					&& ProductList.RestaurantCatergories[i].products[j].GetState() ==RestaurantAssetState.Purchasable )
				{
					count ++;	
				}
			}
		}
		// With no affordable items the badge hides itself, and only enabling it again recounts.
		if(count <= 0)
		{
			gameObject.SetActive(false);
		}
		else
		{
			countText.text = count.ToString();
		}
	}



}
