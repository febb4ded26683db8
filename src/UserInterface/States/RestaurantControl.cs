/*
 * Controls the restaurant editing screen. Start sorts every category's products, spawns one
 * category tab per category and a pool of item buttons sized for the largest category, builds the
 * restaurant from the current RestaurantState and selects the first category. The item buttons
 * form a fixed pool: PopulateItemList fills the slots for a category's products and hides the
 * rest. Start subscribes to restaurant, currency and resolution events, and OnDestroy unsubscribes
 * from them. PulseBackButton and PopLevelUp are public entry points for a back-button hint and a
 * level-up effect.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mediators;
using Purchasing;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;
using UserInterface.Popups;
using UserInterface.Overlays;
using UserInterface.System;
using Mediators.Tutorial;
using System.Linq;

namespace UserInterface.States
{
	public class RestaurantControl : UiSubstateControl
	{
		/// <summary>
		/// Set in InitialiseRestaurant and replaced on every restaurant update; as a static, it
		/// keeps its last value after this control is destroyed.
		/// </summary>
		public static RestaurantBuilding.RestaurantData Restaurant { get; private set; }

		public RectTransform itemParent;
		public RestaurantItemButton itemButtonPrefab;
		public RestaurantCategoryButton categoryButtonSpawnObj;
		public RestaurantStatBar statBar;
		public GameObject rotateBackIcon;
		public Animator backButtonAnimator;

		private List<RestaurantCategory> _categories;
		private RestaurantCategory _currentCategory;
		private GridLayoutGroup _itemLayout;
		private ScrollRect _itemScroller;
		private List<RestaurantItemButton> _itemButtons = new List<RestaurantItemButton>();
		private List<RestaurantCategoryButton> _categoryButtons = new List<RestaurantCategoryButton>();
		public Transform categoryParent;
		private bool _pulseBack;

		public GameObject cover;
		public GameObject capacityObj;

		public GameObject loadingPanel;
		public GameObject statsIndicator;

		//level up
		public GameObject levelUpPop;
		public GameObject levelUpDarken;

		//hand pointer
		public Transform tapHandParent;
		public GameObject tapHandPrefab;

		public RestaurantVisitControl visitStatControl;

		private void Start()
		{
			//Refresh the celeb seen products as this where they are triggered
			CelebrityHandler.UpdateCelebSeenProducts();
			
			FeedHandler.Instance.SetFreezeOnCurrent(false);
			//Fetch and setup visuals...
			_itemLayout = itemParent.GetComponent<GridLayoutGroup>();
			_itemScroller = itemParent.parent.GetComponent<ScrollRect>();
			_categories = ProductList.RestaurantCatergories;
			// At least one category is required here, since index 0 of an empty list throws.
			_currentCategory = _categories[0];

			//Sort all the products as they might be in an incorrect order (eg. obtained from another platform)
			SortAllProducts();
			
			//Spawn button stuff
			for (int i = 0; i < _categories.Count; i++)
			{
				RestaurantCategoryButton b = Instantiate(categoryButtonSpawnObj);
				b.transform.SetParent(categoryParent, false);
				b.InitialiseButton(_categories[i], this);
				_categoryButtons.Add(b);
			}

			// With categories of 4, 9 and 6 products, 9 buttons are spawned, so any category fits
			// in the pool.
			int largest = FindLargestProductSet();
			SpawnObjects(largest);
			InitialiseRestaurant();
			// Selecting through the tab passes pressed=false, so no sound plays; the tab also
			// populates the item list.
			SelectCategory(0);
			CenterOnSelected();

			TutorialMediator.CheckForStep(GamePosition.Restaurant);

			//Subscribe to restaurant, currency and resolution events
			RestaurantEditor.OnRestaurantUpdated += OnRestaurantUpdated;
			Bank.Subscribe(Currency.Standard, OnCurrencyUpdated);
			Bank.Subscribe(Currency.Premium, OnCurrencyUpdated);
			ResolutionDetector.ResolutionChanged += OnResolutionChange;
			var isFriend = GetState<RestaurantState>();
			// Viewing a friend's restaurant hides the capacity display and shows the cover.
			if (isFriend != null && isFriend.IsViewingFriend)
			{
				capacityObj.SetActive(false);
				cover.SetActive(true);
			}
			if (!CelebrityHandler.seenCelebrityStat)
			{
				statsIndicator.SetActive(true);
			}
		}

		private void OnResolutionChange(IntVector2 newRes, bool isPortrait)
		{
			// Portrait uses pane 0 and landscape uses pane 1.
			SetPane(isPortrait ? 0 : 1);
		}

		private void SelectCategory(int i)
		{
			// Out-of-range indices are ignored.
			if (_categoryButtons.Count <= i)
			{
				return;
			}
			_categoryButtons[i].SelectCategory(false);
		}

		private void OnCurrencyUpdated(int obj)
		{
			UpdateButtons();
		}

		private void OnDestroy()
		{
			RestaurantEditor.OnRestaurantUpdated -= OnRestaurantUpdated;
			Bank.Unsubscribe(Currency.Standard, OnCurrencyUpdated);
			Bank.Unsubscribe(Currency.Premium, OnCurrencyUpdated);
			ResolutionDetector.ResolutionChanged -= OnResolutionChange;
		}

		public void LeaveFriendsRestaurant()
		{
			StateMachine.LoadNewState(new RestaurantState());
			PopupMachine.Spawn(new LeaderboardsPopUp());
		}

		private void CenterOnSelected()
		{
			int button = 0;
			// Finds the first product that is OnDisplay; if none is, button stays 0 and the list
			// starts at its beginning.
			for (int i = 0; i < _currentCategory.products.Count; i++)
			{
				if (_currentCategory.products[i].OnDisplay())
				{
					button = i;
					break;
				}
			}
			CenterOnButton(button);
		}

		private void CenterOnButton(int button)
		{
			// Dividing by two treats the grid as two rows: button 5 is in column 2, and with a
			// cell width of 100 and spacing of 10 the list shifts left by 220.
			int origin = button / 2;
			float target = origin * (_itemLayout.cellSize.x + _itemLayout.spacing.x);
			itemParent.anchoredPosition = new Vector2(-target, itemParent.anchoredPosition.y);
			// Clearing velocity stops leftover scroll inertia from moving the list off target.
			_itemScroller.velocity = Vector2.zero;
		}

		private void OnRestaurantUpdated(RestaurantBuilding.RestaurantData data, bool fromPurchase, RestaurantProduct product)
		{
			Restaurant = data;
			// A purchase can move a product from the unpurchased group to the purchased one, so
			// the current category is re-sorted and rebuilt; other updates only refresh button
			// states.
			if (fromPurchase)
			{
				_currentCategory.products = SortProductList(_currentCategory.products);
				PopulateItemList(_currentCategory);
			}
			else
			{
				UpdateButtons();
			}
		}

		private void SortAllProducts()
		{
			for (int i = 0; i < _categories.Count; i++)
			{
				_categories[i].products = SortProductList(_categories[i].products);
			}
		}

		/// <summary>
		/// Returns a new list with purchased products by ascending Value, then unpurchased ones by
		/// ascending Value; purchased 30 and 10 with unpurchased 20 give 10, 30, 20. List.Sort is
		/// unstable, so equal Values may come out in any order.
		/// </summary>
		private List<RestaurantProduct> SortProductList(List<RestaurantProduct> products)
		{
			List<RestaurantProduct> purchased = new List<RestaurantProduct>();
			List<RestaurantProduct> unpurchased = new List<RestaurantProduct>();
			for (int i = 0; i < products.Count; i++)
			{
				if (products[i].IsPurchased())
				{
					purchased.Add(products[i]);
				}
				else
				{
					unpurchased.Add(products[i]);
				}
			}
			products = new List<RestaurantProduct>();
			purchased.Sort((p1, p2) => p1.Value.CompareTo(p2.Value));
			unpurchased.Sort((p1, p2) => p1.Value.CompareTo(p2.Value));
			products.AddRange(purchased);
			products.AddRange(unpurchased);
			return products;
		}
		private void UpdateButtons()
		{
			for (int i = 0; i < _itemButtons.Count; i++)
			{
				// Hidden pool buttons may still hold a product from an earlier category, so only
				// active ones are refreshed.
				if (_itemButtons[i].gameObject.activeSelf)
					_itemButtons[i].SetState();
			}
		}

		private int FindLargestProductSet()
		{
			int largest = 0;
			for (int i = 0; i < _categories.Count; i++)
			{
				if (_categories[i].products.Count > largest)
				{
					largest = _categories[i].products.Count;
				}
			}
			return largest;
		}

		private void InitialiseRestaurant()
		{
			RestaurantState state = StateMachine.State as RestaurantState;
			// Without a RestaurantState, nothing is built and Restaurant keeps its previous value.
			if (state == null)
			{
				Debug.LogError("Current state is not the expected Restuarant state");
				return;
			}
			Restaurant = state.Restaurant;
			RestaurantBuilder.Instance.BuildRestaurant(Restaurant, state.IsViewingFriend, false, state.IsViewingFriend);
			RestaurantBuilder.Instance.PlayCurrentFeatureSound(Restaurant);

			RestaurantBuilder.Instance.CenterOnTable();
		}

		public void ButtonBack()
		{
			// Until the "restaurant" tutorial checkpoint is cleared, Back shows a notice popup
			// instead of going to the landing state.
			if (!TutorialMediator.CheckPointsCleared.Contains("restaurant"))
			{
				GenericPopup lockPopup = new GenericPopup("tutRestLockTitle", "tutRestLockBody", CloseTrigger.HandleSelf);
				lockPopup.AddButton("tutRestLockButton", ButtonStyle.Confirm, null);
				PopupMachine.Spawn(lockPopup, true);
			}
			else
			{
				StateMachine.LoadNewState(new LandingState());
			}
		}

		public void ButtonSettings()
		{
			PopupMachine.Spawn(new OptionsPopup(true), true);
			AnalyticsMediator.FireEvent("Restaurant:Buttons:Pressed Settings");
		}

		public void ButtonStats()
		{
			PopupMachine.Spawn(new StatsPopup(), true);
			AnalyticsMediator.FireEvent("Restaurant:Buttons:Pressed Stats");
			statsIndicator.SetActive(false);
		}

		public void ButtonCelebs()
		{
			PopupMachine.Spawn(new CelebWallPopup(), true);
			AnalyticsMediator.FireEvent("Restaurant:Buttons:Pressed Celebs");
		}

		public void ButtonRanks()
		{
			PopupMachine.Spawn(new LeaderboardsPopUp(), true);
			AnalyticsMediator.FireEvent("Restaurant:Buttons:Pressed Ranks");
		}

		public void PopulateItemList(RestaurantCategory category)
		{
			SortProductList(category.products);
			_currentCategory = category;
			RestaurantBuilder.Instance.editor.CancelChanges();
			for (int i = 0; i < _itemButtons.Count; i++)
			{
				// Slot i maps directly to product i, so an Invisible product leaves a hidden gap
				// rather than shifting later products up.
				bool isActive = (i < category.products.Count && category.products[i].GetState() != RestaurantAssetState.Invisible);
				if (isActive)
				{
					_itemButtons[i].Populate(category.products[i]);
				}
				_itemButtons[i].gameObject.SetActive(isActive);
			}
			CenterOnSelected();
		}

		private void SetTitleVisible(int order)
		{

		}

		private void SpawnObjects(int amount)
		{
			for (int i = 0; i < amount; i++)
			{
				RestaurantItemButton b = Instantiate(itemButtonPrefab);
				b.transform.SetParent(itemParent, false);
				_itemButtons.Add(b);
			}
		}

		public RestaurantStatBar GetStatBar()
		{
			return statBar;
		}

		public override void SetPane(int index)
		{
			base.SetPane(index);
			CurrencyBar.Instance.Show(index == 0);
			// A back-button pulse requested earlier starts its jiggle once pane 0 is shown.
			if (index == 0 && _pulseBack)
			{
				backButtonAnimator.SetBool("Jiggle", true);
			}
		}

		/// <summary>
		/// Finds this control through the current RestaurantState and does nothing if the state or
		/// control is missing.
		/// </summary>
		public static void PulseBackButton()
		{
			RestaurantState state = StateMachine.State as RestaurantState;
			if (state == null)
			{
				return;
			}
			RestaurantControl rc = state.GetControl<RestaurantControl>();
			if (rc == null)
				return;

			// Remembered so that SetPane can start the jiggle later if the back button is inactive
			// now.
			rc._pulseBack = true;

			if (rc.backButtonAnimator.gameObject.activeInHierarchy)
				rc.backButtonAnimator.SetBool("Jiggle", true);

			GameObject go = Instantiate(rc.tapHandPrefab);
			if (go == null)
				return;
			rc.tapHandParent.gameObject.SetActive(true);

			go.transform.SetParent(rc.tapHandParent, false);
		}

		public void ToggleLoading(bool on)
		{
			loadingPanel.SetActive(on);
		}

		IEnumerator _levelUpPlay;

		public void PopLevelUp()
		{
			// Only one level-up animation runs at a time; calls made while it is running are
			// ignored.
			if (_levelUpPlay != null)
				return;

			_levelUpPlay = LevelUpAnim();
			StartCoroutine(_levelUpPlay);
		}

		IEnumerator LevelUpAnim()
		{
			levelUpPop.SetActive(true);
			levelUpDarken.SetActive(true);

			yield return new WaitForSeconds(3f);
			levelUpPop.SetActive(false);
			levelUpDarken.SetActive(false);

			// The field is cleared one frame after hiding, so a new level-up can start only from
			// then.
			yield return null;

			_levelUpPlay = null;
		}
	}
}
