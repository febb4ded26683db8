/*
 * Sizes and places a scroll bar thumb every LateUpdate from ElementTiler state. The thumb shrinks
 * from full track height toward 10% as the content grows up to ten viewport heights past the
 * visible area. Its position combines the first visible row with the fraction scrolled within the
 * current tile.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollBar : MonoBehaviour
{
	private const float minHeight = 0.1f;
	private const float contentHeightAtMax = 10;

	public ElementTiler tiler;
	public RectTransform bar;
	public RectTransform barTrack;

	void LateUpdate()
	{
		SetScrollBar();
	}

	private void SetScrollBar()
	{
		float barHeight = barTrack.sizeDelta.y * DetermineSize();
		bar.sizeDelta = new Vector2(bar.sizeDelta.x, barHeight);

		float normalisedPosition = DeterminePosition();
		// Position 0 keeps the thumb at the top; position 1 moves it down by the track height
		// minus the thumb height.
		Vector2 barPosition = new Vector2(0, Mathf.Lerp(0,-barTrack.sizeDelta.y + barHeight, normalisedPosition));
		bar.anchoredPosition = barPosition;
	}

	private float DeterminePosition()
	{
		if (tiler.VirtualRows == 0)
			return 0;

		int overflowRows = tiler.VirtualRows - tiler.PanelAmount;

		// When rows equal the pool size there is no tiling, so the scroller's own position is
		// used, with NaN treated as 0.
		if (overflowRows == 0)
			return float.IsNaN(tiler.scroller.NormalisedScroll) ? 0 : tiler.scroller.NormalisedScroll;

		// Example: 36 rows and 7 panels leave 29 overflow rows; at currentPos 10 with tile
		// position 0.5 this gives 10/30 + 0.5/29 ≈ 0.35.
		float pos = (float)tiler.CurrentPos / (float)(overflowRows + 1);
		float sPos = tiler.NormalisedTilePos;
		return pos + ((1f / (float)overflowRows) * sPos); 
	}

	private float DetermineSize()
	{
		//how much content we have
		float displayRatio = ((tiler.VirtualRows * tiler.PanelHeight) - tiler.scroller.BoundsHeight) / tiler.scroller.BoundsHeight;
		displayRatio = Mathf.Clamp(displayRatio, 0, contentHeightAtMax);
		displayRatio /= contentHeightAtMax;
		
		return Mathf.Lerp(1, minHeight, displayRatio); 
	}
}
