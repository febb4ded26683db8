/*
 * Turns a 3x3 neighbour mask into the visible pieces of one tile's border: sides, outer corners,
 * inverse corners and drop shadows. Setup takes nine booleans in row-major order from top-left to
 * bottom-right. It hides every piece, then shows a side or corner only where the matching
 * neighbour entries are false. Each enum value indexes the serialized array of the same kind, so
 * the inspector order of each array must follow its enum. Setup must run before IsSlot is used,
 * because _slots is assigned only there.
 */
using UnityEngine;

// crossmatch the _sides/_corners arrays together in left-to-right order
// use this whenever you need to address a specific side/corner
public class BorderFrame : MonoBehaviour
{
	[SerializeField]
	private GameObject[] _sides;

	[SerializeField]
	private GameObject[] _corners;

	[SerializeField]
	private GameObject[] _inverseCorners;

	[SerializeField]
	private GameObject[] _shadows;

	/// <summary>
	/// Nine-entry mask indexed by Slots; it stays null until a valid Setup call.
	/// </summary>
	private bool[] _slots;

	private enum Sides
	{
		Top = 0,
		Right,
		Bottom,
		Left,
	}

	private enum Corners
	{
		TopRight = 0,
		BottomRight,
		BottomLeft,
		TopLeft,
	}

	private enum Shadows
	{
		Bottom = 0,
		BottomCap,
		Right,
		RightCap,
		Corner,
		InverseCorner,
	}

	/// <summary>
	/// Row-major positions of the 3x3 mask: 0-2 are the top row, 3-5 the middle and 6-8 the bottom.
	/// Midpoint (4) is never read.
	/// </summary>
	private enum Slots
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Midpoint,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	private GameObject GetSide(Sides side)
	{
		return _sides[ (int)side ];
	}

	private void SetSide(Sides side, bool active)
	{
		_sides[ (int)side ].SetActive(active);
	}

	private void SetAllSides(bool active)
	{
		for (int a = 0; a < _sides.Length; ++a)
		{
			_sides[a].SetActive(active);
		}
	}

	private GameObject GetCorner(Corners side)
	{
		return _corners[ (int)side ];
	}
	
	private void SetCorner(Corners side, bool active)
	{
		_corners[ (int)side ].SetActive(active);
	}

	private void SetAllCorners(bool active)
	{
		for (int a = 0; a < _corners.Length; ++a)
		{
			_corners[a].SetActive(active);
		}
	}

	private GameObject GetInverseCorner(Corners side)
	{
		return _inverseCorners[ (int)side ];
	}
	
	private void SetInverseCorner(Corners side, bool active)
	{
		_inverseCorners[ (int)side ].SetActive(active);
	}

	private void SetAllInverseCorners(bool active)
	{
		for (int a = 0; a < _inverseCorners.Length; ++a)
		{
			_inverseCorners[a].SetActive(active);
		}
	}

	private GameObject GetShadow(Shadows side)
	{
		return _shadows[ (int)side ];
	}

	private void SetShadow(Shadows side, bool active)
	{
		_shadows[ (int)side ].SetActive(active);
	}

	private void SetAllShadows(bool active)
	{
		for (int a = 0; a < _shadows.Length; ++a)
		{
			_shadows[a].SetActive(active);
		}
	}

	private bool IsSlot(Slots slot)
	{
		return _slots[ (int)slot ];
	}

	/// <summary>
	/// Example: only Right (index 5) true shows the Top, Left and Bottom sides, the BottomCap
	/// shadow and the TopLeft and BottomLeft corners. It shows no right-hand corners and no inverse
	/// corners.
	/// </summary>
	public void Setup(bool[] slots)
	{
		// A wrong-length mask logs an error and destroys the whole frame object, leaving _slots
		// unset.
		if (slots.Length != 9)
		{
			Debug.LogError("Incorrect amount of slots passed to border!");
			Destroy(gameObject);
			return;
		}

		_slots = slots;

		// Everything is hidden first so that only the pieces chosen below stay visible, even when
		// Setup is called again with a different mask.
		SetAllSides(false);
		SetAllCorners(false);
		SetAllInverseCorners(false);
		SetAllShadows(false);

		SetSide(Sides.Top, !IsSlot(Slots.Top));
		SetSide(Sides.Left, !IsSlot(Slots.Left));

		if (!IsSlot(Slots.Right))
		{
			SetSide(Sides.Right, true);

			// The right shadow is drawn only when top-right is empty. It is the plain Right piece
			// when Top is filled and the capped piece when Top is also empty.
			if (!IsSlot(Slots.TopRight))
			{
                if (IsSlot(Slots.Top))
                {
				    SetShadow(Shadows.Right, true);
                }
                else
                {
                    SetShadow(Shadows.RightCap, true);
                }
			}
		}

		if (!IsSlot(Slots.Bottom))
		{
			SetSide(Sides.Bottom, true);

            // A filled bottom-left gets the inverse-corner shadow. Otherwise the plain bottom
            // shadow is used when Left is filled, and the capped one when Left is empty.
            if (IsSlot(Slots.BottomLeft))
            {
                SetShadow(Shadows.InverseCorner, true);
            }
            else
            {
                if (IsSlot(Slots.Left))
                {
                    SetShadow(Shadows.Bottom, true);
                }
                else
                {
                    SetShadow(Shadows.BottomCap, true);
                }
            }
		}

		// An outer corner needs both adjacent sides and the diagonal all empty. Only the
		// bottom-right corner also adds a shadow.
		if (!IsSlot(Slots.Left) && !IsSlot(Slots.BottomLeft) && !IsSlot(Slots.Bottom))
		{
			SetCorner(Corners.BottomLeft, true);
		}

		if (!IsSlot(Slots.Right) && !IsSlot(Slots.BottomRight) && !IsSlot(Slots.Bottom))
		{
			SetCorner(Corners.BottomRight, true);
            SetShadow(Shadows.Corner, true);
		}

		if (!IsSlot(Slots.Left) && !IsSlot(Slots.TopLeft) && !IsSlot(Slots.Top))
		{
			SetCorner(Corners.TopLeft, true);
		}

		if (!IsSlot(Slots.Right) && !IsSlot(Slots.TopRight) && !IsSlot(Slots.Top))
		{
			SetCorner(Corners.TopRight, true);
		}

        // An inverse corner is drawn where the diagonal is filled but the Top or Bottom entry next
        // to it is empty.
        if (IsSlot(Slots.BottomRight) && !IsSlot(Slots.Bottom))
        {
            SetInverseCorner(Corners.BottomRight, true);
        }

        if (IsSlot(Slots.BottomLeft) && !IsSlot(Slots.Bottom))
        {
            SetInverseCorner(Corners.BottomLeft, true);
        }

        if (IsSlot(Slots.TopRight) && !IsSlot(Slots.Top))
        {
            SetInverseCorner(Corners.TopRight, true);
        }

        if (IsSlot(Slots.TopLeft) && !IsSlot(Slots.Top))
        {
            SetInverseCorner(Corners.TopLeft, true);
        }
	}
}
