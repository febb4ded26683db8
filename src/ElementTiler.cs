/*
 * Shows a long list with a small pool of recycled UI panels. SetUp sizes the pool from the visible
 * height plus buffer panels and creates them under the scrolling window. It then starts the
 * scroller's own setup once the current frame ends. Each LateUpdate, UpdateTiler compares the
 * window's anchored y with two trigger positions. Crossing one moves an end child to the other
 * end, shifts _currentPos by one, snaps the scroll back and asks the ContentUpdater to refill the
 * moved panel. The children's sibling order rotates with _currentPos, and JumpToPage and
 * RestoreInitialChildOrder both depend on that rotation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class ElementTiler : MonoBehaviour
{
	/// <summary>
	/// Receives an index into the panel array returned by SetUp and the data row that panel must
	/// now show.
	/// </summary>
	public delegate void ContentUpdater(int child, int data);

	public GameObject panelTemplate;
	public RectTransform scrollingWindow;
	public LayoutGroup layout;
	public Scroller scroller;
	public bool panelDimensionsFromLayout = true;
	/// <summary>
	/// Extra panels added to the pool on top of the visible count plus one.
	/// </summary>
	public int bufferPanels = 1;

	private int _panelAmount; 
	private int _virtualRows;
	/// <summary>
	/// x is the lower and y the upper anchored-y threshold; the two are one panel height apart.
	/// </summary>
	private Vector2 _panelTileTriggers;
	/// <summary>
	/// Data row shown by the first panel in list order; the children are rotated by this amount
	/// modulo the pool size.
	/// </summary>
	private int _currentPos;
	
	private float _panelHeight;
	private float _paddingHeight;

	/// <summary>
	/// True when the scrolling window's pivot y is 1; otherwise panels are stacked in reverse
	/// sibling order.
	/// </summary>
	private bool _topDownList;

	private ContentUpdater _contentUpdater;

	public int PanelAmount {
		get {
			return _panelAmount;
		}
	}

	public int CurrentPos {
		get {
			return _currentPos;
		}

		set {
			_currentPos = value;
		}
	}

	public int VirtualRows {
		get {
			return _virtualRows;
		}
	}

	public float PanelHeight {
		get {
			return _panelHeight;
		}
	}

	public Vector2 PanelTileTriggers {
		get {
			return _panelTileTriggers;
		}
	}

	/// <summary>
	/// Gives 0 at the lower trigger and 1 at the upper, clamped by InverseLerp; ScrollBar adds it
	/// as the fraction of a row scrolled past.
	/// </summary>
	public float NormalisedTilePos {
		get {
			return Mathf.InverseLerp (_panelTileTriggers.x, _panelTileTriggers.y, scrollingWindow.anchoredPosition.y);
		}
	}

	/// <summary>
	/// The order matters: the pool size needs the panel height, and the triggers need the pool
	/// size. Example: bounds 500, panel height 110, one buffer panel gives ceil(4.55)+1+1 = 7
	/// panels, capped at dataLength.
	/// </summary>
	public GameObject[] SetUp(int dataLength, ContentUpdater contentUpdater, System.Action callback = null)
	{
		_virtualRows = dataLength;
		_contentUpdater = contentUpdater;
		_panelHeight = FindPanelHeight();
		_topDownList = Mathf.Approximately(scrollingWindow.pivot.y, 1);
		_panelAmount = Mathf.Min(Mathf.CeilToInt(scroller.BoundsHeight / _panelHeight) + 1 + bufferPanels, _virtualRows);
		Debug.Log(string.Format ("{0} = {1} / {2} + 1", _panelAmount, scroller.BoundsHeight, _panelHeight));
		_panelTileTriggers = FindPanelTriggers();


		
		GameObject[] panels = new GameObject[_panelAmount];
		for (int i = 0; i < _panelAmount; i++)
		{
			GameObject panel = Instantiate(panelTemplate);
			panel.name = "Panel" + i;
			panel.transform.SetParent(scrollingWindow, false);
			panel.transform.localScale = new Vector3(1,1,1);
			panel.SetActive(true);

			// In reversed lists each new panel goes first, so panel 0 ends up as the last sibling.
			if (!_topDownList) {
				panel.transform.SetAsFirstSibling();
			}
	
			panels[i] = panel;
		}

		// The template's height has already been read by this point.
		if (panelTemplate.activeInHierarchy)
			DestroyImmediate (panelTemplate);

		// The panels are returned at once; the scroller setup and callback run only after the
		// frame ends.
		StartCoroutine(WaitFrameAndSetUp(callback));
		return panels;
	}

	public void SetCanScrollCheck(Scroller.CanScrollCheck check)
	{
		scroller.canScrollCheck = check;
	}

	private float FindPanelHeight()
	{
		// Grid gives cell height plus vertical spacing; a vertical group adds spacing, a
		// horizontal group does not. A LayoutElement's larger min or preferred height is used over
		// the rect height.
		if (panelDimensionsFromLayout)
		{
			if (layout.GetType() == typeof(GridLayoutGroup))
			{
				GridLayoutGroup grid = (GridLayoutGroup)layout;
				return grid.cellSize.y + grid.spacing.y;
			}
			HorizontalOrVerticalLayoutGroup group = layout as HorizontalOrVerticalLayoutGroup;
			if (group != null)
			{
				LayoutElement gle = panelTemplate.GetComponent<LayoutElement>();
				float h = (gle == null) ? panelTemplate.GetComponent<RectTransform>().rect.height : Mathf.Max(gle.minHeight, gle.preferredHeight);
				return (group is VerticalLayoutGroup) ? h + group.spacing : h;
			}
		}
        else
		{
            LayoutElement le = panelTemplate.GetComponent<LayoutElement>();
            return (le == null) ? panelTemplate.GetComponent<RectTransform>().rect.height : Mathf.Max( le.minHeight, le.preferredHeight);
		}

		// Returns 0 when the layout is not a grid or a horizontal or vertical group and dimensions come from the layout; the
		// division in SetUp then has a zero divisor.
		return 0;
	}

	private Vector2 FindPanelTriggers()
	{
		// Example: height 110, 7 panels, bounds 500 gives (770-500)%110 = 50, then 23.75; with top
		// padding 10 the triggers are (33.75, 143.75), or (-143.75, -33.75) for a bottom pivot.
		float offset = (_panelHeight * _panelAmount - scroller.BoundsHeight) % _panelHeight;
		offset = offset / 2 * 0.95f;
		float topPadding = layout.padding.top;

		float trigger = offset + topPadding;
		if (Mathf.Approximately(scrollingWindow.pivot.y, 1))
		{
			return new Vector2(0 + trigger, _panelHeight + trigger);
		}
		else
		{
			return new Vector2(-_panelHeight-trigger, 0 - trigger);
		}
	}

	/// <summary>
	/// The children are unrotated first so that child indices match panel indices. Panels past the
	/// new length are hidden; panels hidden by an earlier shorter length are shown again. Content
	/// is not refilled here.
	/// </summary>
	public void UpdatePanels(int dataLength, int currentPos)
	{
		RestoreInitialChildOrder();

		if (dataLength < _panelAmount && dataLength < _virtualRows)
		{
			for (int i = dataLength; i < scrollingWindow.childCount; i++)
			{
				scrollingWindow.GetChild(i).gameObject.SetActive(false);
			}
		}
		else if (_virtualRows < _panelAmount && dataLength > _virtualRows)
		{
			for (int i = _virtualRows; i < Mathf.Min(dataLength, _panelAmount); i++)
			{
				scrollingWindow.GetChild(i).gameObject.SetActive(true);
			}

		}


		scroller.NormalisedScroll = 0;
		_virtualRows = dataLength;
		_currentPos = currentPos;
		scroller.UpdateContentHeight();
	}

	/// <summary>
	/// Rebuilds the order for a page directly. Sibling i receives panel (i+page)%n with row i+page;
	/// for example, page 7 with 5 panels puts panel 2 first with row 7.
	/// </summary>
	public void JumpToPage(int page)
	{
		int children = scrollingWindow.childCount;
		
		//make a copy of the transforms
		System.Collections.Generic.List<Transform> transCopy = new System.Collections.Generic.List<Transform>();
		
		for (int i = 0; i < children; i++)
		{
			// Captures children in rotated order so each captured transform sits at its original
			// panel index.
			int index = (((i - _currentPos) % children) + children) % children;
			transCopy.Add(scrollingWindow.GetChild(index));
		}
		
		_currentPos = page;
		for (int i = 0; i < children; i++)
		{
			int index = ((i + page) % children);
			transCopy[index].SetSiblingIndex(i);
			_contentUpdater(index, i + page);
		}
		
		scroller.NormalisedScroll = 1;
	}

	private void RestoreInitialChildOrder()
	{
		// Example: currentPos 7 with 5 panels means 2 moves, so 2,3,4,0,1 becomes 1,2,3,4,0 and
		// then 0,1,2,3,4.
		int timesShifted = _panelAmount > 0 ? _currentPos % _panelAmount : 0;
		
		for (int i = 0; i < timesShifted; i++)
		{
			scrollingWindow.GetChild(_panelAmount - 1).SetAsFirstSibling();
		}
	}


	private IEnumerator WaitFrameAndSetUp(System.Action callback)
	{
		yield return new WaitForEndOfFrame();
		scroller.SetUp();
		scroller.infiniteScroll = true;
		
		if (callback != null)
			callback();
	}

	/// <summary>
	/// Direction is flipped for reversed lists. Tiling toward the end stops once the last panel
	/// shows the last row: with 36 rows and 7 panels, currentPos stays at 29 or below.
	/// </summary>
	private bool CanTile(bool tilingTop)
	{
		if (!_topDownList)
		{
			tilingTop = !tilingTop;
		}
		if (tilingTop)
			return _currentPos > 0;

		//default: tilingBottom
		return _currentPos < _virtualRows - _panelAmount;
	}

	void LateUpdate()
	{
		UpdateTiler();
	}

	/// <summary>
	/// At most one tile per direction happens each frame, since RefreshLayout snaps the position
	/// back by a panel height.
	/// </summary>
	public void UpdateTiler()
	{
		float pos = scrollingWindow.anchoredPosition.y;

		bool snapped = false;
		if (pos > _panelTileTriggers.y && CanTile(false))
		{
			if (_topDownList)
				TileElement(false);
			else
				TileElementReverse(true);

			snapped = true;
		}
		
		if (pos < _panelTileTriggers.x && CanTile(true))
		{
			if (_topDownList)
				TileElement(true);
			else
				TileElementReverse(false);

			snapped = true;

			
		}

		// A NormalisedScroll outside 0..1 means the content is overscrolled past an end.
		bool atTop = scroller.NormalisedScroll < 0;
		bool atBottom = scroller.NormalisedScroll > 1;

		//if content is at ends,
		if (!snapped && Mathf.Abs(scroller.Inertia) > 0)
		{
			// Coasting past an end without a tile stops the inertia and clamps the position into
			// range.
			if (atTop || atBottom)
			{
				scroller.StopMovement();
				scroller.SetScrollPosition(Mathf.Clamp01(scroller.NormalisedScroll), true);
			}
		}



	}

	/// <summary>
	/// Moving the first child to the end advances the row, and that child is refilled with the row
	/// now at the bottom. Example: 7 children at currentPos 3 become 4, and row 10 goes into panel
	/// 10%7 = 3.
	/// </summary>
	private void TileElement(bool updateTop)
	{
		if (updateTop)
		{
			scrollingWindow.GetChild(LastChildNum()).SetSiblingIndex(0);
			_currentPos--;

			RefreshLayout(false);
			UpdateChild(_currentPos);

		}
		else
		{
			scrollingWindow.GetChild(0).SetSiblingIndex(LastChildNum());

			_currentPos++;

			RefreshLayout(true);
			UpdateChild(_currentPos + LastChildNum());

		}
	}

	/// <summary>
	/// Used for tiling when the first panels are higher up the list.
	/// </summary>
	private void TileElementReverse(bool updateTop)
	{
		// Mirrors TileElement for reversed sibling order: the last sibling is on top, so moving it
		// to index 0 advances the rows.
		if (!updateTop)
		{
			scrollingWindow.GetChild(LastChildNum()).SetSiblingIndex(0);

			_currentPos++;

			RefreshLayout(false);
			UpdateChild(_currentPos + LastChildNum());
			
		}
		else
		{
			scrollingWindow.GetChild(0).SetSiblingIndex(LastChildNum());

			_currentPos--;

			RefreshLayout(true);
			UpdateChild(_currentPos);
		}

	}

	/// <summary>
	/// Position modulo pool size is the panel index that holds this row under the rotation.
	/// </summary>
	private void UpdateChild(int position)
	{
		if (_contentUpdater != null)
		{
			_contentUpdater( position % _panelAmount, position);
		}
	}

	private int LastChildNum()
	{
		return scrollingWindow.childCount - 1;
	}

	/// <summary>
	/// Toggling the layout forces it to re-place the reordered children. The scroll then jumps to
	/// the opposite trigger so the content stays visually still.
	/// </summary>
	private void RefreshLayout(bool cycledTop)
	{
		float trigger = cycledTop ? scroller.ScrollDistanceFromPanelHeight(_panelTileTriggers.x) : scroller.ScrollDistanceFromPanelHeight(_panelTileTriggers.y);
		
		if (layout != null)
		{
			layout.enabled = false;
			layout.enabled = true;
		}
		
		scroller.NormalisedScroll = trigger;
	}
}
