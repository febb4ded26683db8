/*
 * A toggle slide that shows a booster icon and a count; on tap it reports its selection index
 * through the callback given to SetInfo.
 */
using LANTAVAN;
using UserInterface.Popups;
using UserInterface.States;
using UserInterface.System;
using UnityEngine;
using UnityEngine.UI;
using System;

public class ItemSlide : UiToggleSlide 
{
    [SerializeField]
    private Image _icon;
    private string _item;
    [SerializeField]
    private Text _num;
	private int _selectIndex;
	private Action<int> _callback{ get; set;} // callback

    public void SetInfo(string item, int selectIndex, Action<int> callback = null)
    {
        _item = item;
		_selectIndex = selectIndex;
		_callback = callback;
		
        // A null or empty item hides the icon and leaves the previous sprite in place.
        _icon.enabled = !string.IsNullOrEmpty(_item);
		
        if (!string.IsNullOrEmpty(_item)) 
		{    
			// Loads from Resources by "Booster" plus the item, so item "A" needs a sprite at
			// "BoosterA".
			_icon.sprite = Resources.Load<Sprite>(IconResource);
        }
    }

    public int Num
    {
        set
        {
            // Caps the shown count: 42 shows "x42", and 1500 shows "x999+".
            _num.text = "x" + (value > 999 ? "999+" : value.ToString());
			// Setting any count also makes the count's parent object visible.
			_num.transform.parent.gameObject.SetActive(true);            
        }
    }
	
	public void TapClick()
	{
		if(_callback != null)
			_callback(_selectIndex);
	}

    private string IconResource { get { return "Booster" + _item; } }
    /// <summary>
    /// Localization keys built from the item; item "A" gives "boosterA" and "boosterADesc".
    /// </summary>
    public string BoosterNameTag { get { return "booster" + _item; } }
    public string BoosterDescriptionTag { get { return "booster" + _item + "Desc"; } }	
    public Vector3 LocalPos { get { return transform.localPosition; } }
}
