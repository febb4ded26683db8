/*
 * Clones a template into one shop entry, fills its picture, description and price, and on tap
 * reports its stored index through a callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class GlobalStoreItem : UserInterface.System.UiControl
{
    #region 成员
    [SerializeField]
    Image _icon;
    [SerializeField]
    Text _numText;
    [SerializeField]
    Text _text;
    [SerializeField]
    Text _price;
    public int Index;

    public Action<int> BuyCallBack;
    #endregion

    #region 方法
    public void TapPurchase()
    {
        // Without a callback a tap does nothing; an item spawned with index 3 reports 3.
        if(BuyCallBack != null)
        {
            BuyCallBack(Index);
        }
    }

    public void SetIcon(Sprite newIcon)
    {
        _icon.sprite = newIcon;
    }

    public void SetText(string newText)
    {
        _text.text = newText;
    }

    public void SetPrice(string newPrice)
    {
        // The currency word is appended here, so callers pass only the number, e.g. "50".
        _numText.text = newPrice +"钻石";
    }

    public static GlobalStoreItem Spawn(int index, Sprite icon, string text,string price, GlobalStoreItem prefab,Transform useParent,Action<int> callBack = null)
    {
        var item = GameObject.Instantiate(prefab);
        if(item == null)
        {
            return null;
        }
        // False keeps the template's local layout under the new parent instead of its world
        // placement.
        item.transform.SetParent(useParent,false);
        item.Index = index;
        item.BuyCallBack = callBack;
        item.SetIcon(icon);
        item.SetText(text);
        item.SetPrice(price);

        return item;
    }
    #endregion
}
