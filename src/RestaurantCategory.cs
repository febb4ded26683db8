/*
 * Groups restaurant products under a category name; the label is localized with the key "cat" +
 * name, e.g. "thm" gives "catthm".
 */
using UnityEngine;
using System.Collections.Generic;
using LANTAVAN.Localization;

public class RestaurantCategory
{
    public string name;
    public List<RestaurantProduct> products;

    public RestaurantCategory(string categoryName, List<RestaurantProduct> categoryProducts)
    {
        name = categoryName;
        products = categoryProducts;
    }

    public string GetLocalizedName()
    {
        string code = "cat" + name;
        return LocalizationMediator.Localize(code);
    }
}
