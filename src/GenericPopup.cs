/*
 * Holds the settings for a generic popup, which GenericControl reads in BeginPopup. A caller
 * constructs it with title and body tags and an optional close trigger. It then chains the Add
 * methods and HideCloseButton, each of which returns the same instance. Each optional section has
 * a Has method that checks whether its value was set and a Get method that returns it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UserInterface.System;

public class GenericPopup : Popup
{
	/// <summary>
	/// HandleSelf leaves closing to the user or the buttons; ShortDelay makes GenericControl close
	/// the popup on a timer.
	/// </summary>
	public enum CloseTrigger
	{
		HandleSelf,
		ShortDelay
	}

	public struct GenericPopupButtonData
	{
		/// <summary>
		/// Passed to ActionButton.SetText as the button label.
		/// </summary>
		public string tag;

		/// <summary>
		/// May be null; GenericControl still closes the popup after a tap.
		/// </summary>
		public Action callback;

		public ButtonStyle color;
	}

	private Sprite _useImage;

	private Vector2 _useImageSize;

	private GameObject _usePrefab;

	private GenericExtPrefab _useExtPrefab;

	private Vector2 _usePrefabContainerSize;

	private string _titleTag;

	private string _bodyTag;

	private CloseTrigger _trigger;

	private string _headerTag;

	private Action _closeAction;

	private bool _hideClose;

	/// <summary>
	/// Starts empty with room for two entries, so HasButtons is false until AddButton is called.
	/// </summary>
	private List<GenericPopupButtonData> _useButtons = new List<GenericPopupButtonData>(2);

	public GenericPopup(string titleTag, string bodyTag, CloseTrigger trigger = CloseTrigger.HandleSelf)
	{
		_titleTag = titleTag;
		_bodyTag = bodyTag;
		_trigger = trigger;
	}

	/// <summary>
	/// Maps the global CloseTrigger onto this class's enum: ShortDelay carries over, every other
	/// value becomes HandleSelf.
	/// </summary>
	public GenericPopup(string titleTag, string bodyTag, global::CloseTrigger trigger) : this(titleTag, bodyTag, trigger == global::CloseTrigger.ShortDelay ? CloseTrigger.ShortDelay : CloseTrigger.HandleSelf)
	{
	}

	protected override string UiToLoad
	{
		get
		{
			return "Ui_Generic";
		}
	}

	public CloseTrigger Trigger
	{
		get
		{
			return _trigger;
		}
	}

	public GenericPopup AddImage(Sprite image)
	{
		_useImage = image;
		// The displayed size defaults to the full texture dimensions rather than the sprite's
		// rect, e.g. a sprite on a 256 by 128 texture is shown at 256 by 128.
		_useImageSize = new Vector2(image.texture.width, image.texture.height);
		return this;
	}

	public GenericPopup AddImage(Sprite image, Vector2 size)
	{
		_useImage = image;
		_useImageSize = size;
		return this;
	}

	public GenericPopup AddHeader(string headerTag)
	{
		_headerTag = headerTag;
		return this;
	}

	public GenericPopup AddPrefab(GameObject prefab, Vector2 containerSize)
	{
		_usePrefab = prefab;
		_usePrefabContainerSize = containerSize;
		return this;
	}

	public GenericPopup AddExtPrefab(GenericExtPrefab prefab)
	{
		// A null prefab keeps any previously set one instead of clearing it.
		if (prefab == null)
		{
			return this;
		}
		_useExtPrefab = prefab;
		return this;
	}

	public GenericPopup AddButton(string useTag, ButtonStyle useColor, Action useCallback = null)
	{
		// Buttons accumulate: calling AddButton twice yields two buttons in call order.
		GenericPopupButtonData item = default(GenericPopupButtonData);
		item.tag = useTag;
		item.color = useColor;
		item.callback = useCallback;
		_useButtons.Add(item);
		return this;
	}

	public GenericPopup AddCloseAction(Action closeAction)
	{
		_closeAction = closeAction;
		return this;
	}

	public GenericPopup HideCloseButton()
	{
		// Nothing in this class sets the flag back, so once hidden the close button stays hidden
		// for this popup.
		_hideClose = true;
		return this;
	}

	public bool HasImage()
	{
		return _useImage != null;
	}

	public Sprite GetImage()
	{
		return _useImage;
	}

	public Vector2 GetImageSize()
	{
		return _useImageSize;
	}

	public bool HasPrefab()
	{
		return _usePrefab != null;
	}

	public GameObject GetPrefab()
	{
		return _usePrefab;
	}

	public Vector2 GetPrefabSize()
	{
		return _usePrefabContainerSize;
	}

	public bool HasExtPrefab()
	{
		return _useExtPrefab != null;
	}

	public GenericExtPrefab GetExtPrefab()
	{
		return _useExtPrefab;
	}

	public string GetTitle()
	{
		return _titleTag;
	}

	public string GetBody()
	{
		return _bodyTag;
	}

	public string GetHeader()
	{
		return _headerTag;
	}

	public bool HasButtons()
	{
		return _useButtons != null && _useButtons.Count > 0;
	}

	public List<GenericPopupButtonData> GetButtons()
	{
		return _useButtons;
	}

	public bool HasClose()
	{
		return !_hideClose;
	}

	public bool HasCloseAction()
	{
		return _closeAction != null;
	}

	public Action GetCloseAction()
	{
		return _closeAction;
	}
}
