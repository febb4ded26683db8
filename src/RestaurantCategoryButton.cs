/*
 * One restaurant category tab. InitialiseButton must run first to set the category, the owning
 * control, the icon and the label. Selecting a tab removes the highlight from the previously
 * selected tab, highlights this one and asks the control to fill the item list. Two statics are
 * shared by all tabs: the currently selected tab and the tab for the "Table" category.
 */
using UnityEngine;
using UnityEngine.UI;
using LANTAVAN.Localization;

public class RestaurantCategoryButton : MonoBehaviour
{
	private RestaurantCategory _category;
	public Image highlight;
	private UserInterface.States.RestaurantControl _control;

	static private RestaurantCategoryButton _currentlySelected;

	public Image categoryImage;
	public Text categoryText;
	Animator _animator;

	static RestaurantCategoryButton _tutorialTracker;

	public void InitialiseButton(RestaurantCategory cat, UserInterface.States.RestaurantControl cntrl)
	{
		_animator = gameObject.GetComponent<Animator>();
		_category = cat;
		_control = cntrl;
		// The icon comes from Resources by category name, so a category named Table loads
		// CatIcon_Table.
		categoryImage.sprite = Resources.Load<Sprite>("CatIcon_" + cat.name);
		categoryText.text = cat.GetLocalizedName();

		UpdateTracker();
	}

	public void SelectCategory(bool pressed = true)
	{
		if(_currentlySelected != null)
		{
			_currentlySelected.Highlight(false);
		}

		Highlight(true);
		_animator.SetTrigger ("Pressed");
		_currentlySelected = this;
		_control.PopulateItemList(_category);

		// Only real presses play the sound; RestaurantControl's first selection passes false.
		if (pressed)
			AudioController.Instance.PlaySound("UI_Pop", 1f, false, 0.1f, 0, 1, false);
	}

	public void Pressed()
	{
		SelectCategory(true);
	}

	public void Highlight(bool on)
	{
		highlight.enabled = on;
	}

	void UpdateTracker()
	{
		if (_category.name == "Table")
			_tutorialTracker = this;
	}

	static public RestaurantCategoryButton GetTutorialTracked()
	{
		return _tutorialTracker;
	}

	static public RestaurantCategoryButton GetCurrentlySelected()
	{
		return _currentlySelected;
	}
}
