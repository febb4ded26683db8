/*
 * Renders a GenericPopup's settings into a popup view. BeginPopup reads the popup data, fills the
 * localized texts, then handles each optional section (buttons, image, prefab, extension prefab)
 * in turn. A section that is set gets its content spawned into its container; one that is not has
 * its root object hidden. The close button and its replacement are toggled opposite each other,
 * and Escape acts only while the close button is active. Every close path ends in TapClose: the
 * close button, escape, any spawned button, or the short-delay timer. TapClose closes the control,
 * notifies the spawned extension prefab and runs the popup's close action.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GenericControl : AnimatedPopupControl
{
	[Header("Buttons")]
	[SerializeField]
	private ActionButton _buttonBasePrefab;

	[SerializeField]
	private RectTransform _buttonContainer;

	[SerializeField]
	private GameObject _buttonObject;

	[Header("Close")]
	[SerializeField]
	private GameObject _closeButton;

	[SerializeField]
	private GameObject _closeReplacement;

	[Header("Image")]
	[SerializeField]
	private Image _image;

	[SerializeField]
	private LayoutElement _imageLayout;

	[SerializeField]
	private GameObject _imageObject;

	[Header("Texts")]
	[SerializeField]
	private Text _title;

	[SerializeField]
	private Text _body;

	[SerializeField]
	private Text _header;

	[Header("Prefab")]
	[SerializeField]
	private LayoutElement _prefabElement;

	[SerializeField]
	private RectTransform _prefabContainer;

	[SerializeField]
	private GameObject _prefabObject;

	[Header("Ext Prefab")]
	[SerializeField]
	private RectTransform _extPrefabContainer;

	[SerializeField]
	private GameObject _extPrefabObject;

	/// <summary>
	/// Filled lazily by CreateButton; stays null when the popup has no buttons.
	/// </summary>
	private List<ActionButton> _buttons;

	/// <summary>
	/// Set only when SpawnPrefab instantiates successfully, and read back through GetSpawnedPrefab.
	/// </summary>
	private GameObject _spawnedPrefab;

	/// <summary>
	/// Null unless SpawnExtPrefab succeeded; BeginPopup and TapClose check it before sending the
	/// open and close triggers.
	/// </summary>
	private GenericExtPrefab _spawnedExtPrefab;

	public override void BeginPopup()
	{
		base.BeginPopup();
		GenericPopup popup = base.GetPopup<GenericPopup>();
		// A popup of another type, or none, leaves every section in its prefab default state and
		// schedules no automatic close.
		if (popup == null)
		{
			return;
		}
		SetTexts(popup.GetTitle(), popup.GetBody(), popup.GetHeader());
		if (popup.Trigger == GenericPopup.CloseTrigger.ShortDelay)
		{
			// ShortDelay popups dismiss themselves 2.5 seconds later through the same TapClose
			// path as a manual close, so the close action still runs.
			StartCoroutine(CloseAfterDelay());
		}
		if (popup.HasButtons())
		{
			SpawnButtons(popup);
		}
		else
		{
			_buttonObject.SetActive(value: false);
		}
		if (popup.HasImage())
		{
			SpawnImage(popup);
		}
		else
		{
			_imageObject.SetActive(value: false);
		}
		if (popup.HasPrefab())
		{
			SpawnPrefab(popup);
		}
		else
		{
			_prefabObject.SetActive(value: false);
		}
		if (popup.HasExtPrefab())
		{
			SpawnExtPrefab(popup);
		}
		else
		{
			_extPrefabObject.SetActive(value: false);
		}
		bool hasClose = popup.HasClose();
		_closeButton.SetActive(hasClose);
		_closeReplacement.SetActive(!hasClose);
		// The extension prefab is told to open only after its section is active and every other
		// section has been set.
		if (_spawnedExtPrefab != null)
		{
			_spawnedExtPrefab.TriggerOpen();
		}
	}

	private IEnumerator CloseAfterDelay()
	{
		yield return new WaitForSeconds(2.5f);
		TapClose();
	}

	public void TapClose()
	{
		// When reached from a spawned button, that button's own callback has already run before
		// this Close.
		Close();
		if (_spawnedExtPrefab != null)
		{
			_spawnedExtPrefab.TriggerClose();
		}
		GenericPopup popup = base.GetPopup<GenericPopup>();
		if (popup != null && popup.HasCloseAction())
		{
			// The close action runs once for each TapClose, after the control's Close and the
			// extension prefab's close trigger.
			popup.GetCloseAction()();
		}
	}

	public override void Escape()
	{
		// When HideCloseButton was used the close button is inactive, so escape is ignored.
		if (!_closeButton.activeSelf)
		{
			return;
		}
		TapClose();
	}

	public GameObject GetSpawnedPrefab()
	{
		return _spawnedPrefab;
	}

	public GenericExtPrefab GetSpawnedExtPrefab()
	{
		return _spawnedExtPrefab;
	}

	private void SetTexts(string titleTag, string bodyTag, string headerTag)
	{
		// Each tag is looked up in localization; a null or empty result falls back to showing the
		// tag itself, so literal messages passed as tags display as given.
		string title = I2.Loc.ScriptLocalization.Get(titleTag);
		_title.text = (string.IsNullOrEmpty(title) ? titleTag : title);
		string body = I2.Loc.ScriptLocalization.Get(bodyTag);
		_body.text = (string.IsNullOrEmpty(body) ? bodyTag : body);
		// The header object is only switched on here; with no header tag it keeps whatever active
		// state the prefab gives it.
		if (!string.IsNullOrEmpty(headerTag))
		{
			_header.gameObject.SetActive(value: true);
			string header = I2.Loc.ScriptLocalization.Get(headerTag);
			_header.text = (string.IsNullOrEmpty(header) ? headerTag : header);
		}
	}

	private void SpawnButtons(GenericPopup popup)
	{
		if (!(popup == null))
		{
			_buttonObject.SetActive(value: true);
			List<GenericPopup.GenericPopupButtonData> buttons = popup.GetButtons();
			for (int i = 0; i < buttons.Count; i++)
			{
				// Buttons are created in the order they were added to the popup, each parented
				// under the shared container.
				CreateButton(buttons[i].tag, buttons[i].color, buttons[i].callback);
			}
		}
	}

	private void SpawnImage(GenericPopup popup)
	{
		if (popup == null || _image == null || _imageLayout == null)
		{
			return;
		}
		Vector2 imageSize = popup.GetImageSize();
		// A zero size leaves the layout element as configured; any other size pins min and
		// preferred width and height with no flexible growth, e.g. (128, 64) fixes the image at
		// 128 by 64.
		if (imageSize != Vector2.zero)
		{
			_imageLayout.enabled = true;
			_imageLayout.minWidth = imageSize.x;
			_imageLayout.preferredWidth = imageSize.x;
			_imageLayout.flexibleWidth = 0f;
			_imageLayout.minHeight = imageSize.y;
			_imageLayout.preferredHeight = imageSize.y;
			_imageLayout.flexibleHeight = 0f;
		}
		_image.sprite = popup.GetImage();
		_imageObject.SetActive(value: true);
	}

	private void SpawnPrefab(GenericPopup popup)
	{
		if (popup == null || _prefabElement == null)
		{
			return;
		}
		_prefabObject.SetActive(value: true);
		// Unlike the image, the prefab size is applied unconditionally, so a zero size from
		// AddPrefab gives the element 0 by 0.
		Vector2 prefabSize = popup.GetPrefabSize();
		_prefabElement.minWidth = prefabSize.x;
		_prefabElement.preferredWidth = prefabSize.x;
		_prefabElement.flexibleWidth = 0f;
		_prefabElement.minHeight = prefabSize.y;
		_prefabElement.preferredHeight = prefabSize.y;
		_prefabElement.flexibleHeight = 0f;
		GameObject spawned = UnityEngine.Object.Instantiate(popup.GetPrefab());
		if (!(spawned == null))
		{
			// worldPositionStays false keeps the instance's local layout relative to the container
			// instead of preserving its world position.
			spawned.transform.SetParent(_prefabContainer, worldPositionStays: false);
			_spawnedPrefab = spawned;
		}
	}

	private void SpawnExtPrefab(GenericPopup popup)
	{
		if (!(popup == null) && !(_extPrefabContainer == null))
		{
			_extPrefabObject.SetActive(value: true);
			GenericExtPrefab extPrefab = popup.GetExtPrefab();
			GenericExtPrefab genericExtPrefab = UnityEngine.Object.Instantiate(extPrefab);
			if (!(genericExtPrefab == null))
			{
				genericExtPrefab.transform.SetParent(_extPrefabContainer, worldPositionStays: false);
				_spawnedExtPrefab = genericExtPrefab;
			}
		}
	}

	private void CreateButton(string tag, ButtonStyle color, Action action)
	{
		if (!(_buttonBasePrefab == null))
		{
			ActionButton actionButton = UnityEngine.Object.Instantiate(_buttonBasePrefab);
			if (!(actionButton == null))
			{
				actionButton.transform.SetParent(_buttonContainer, worldPositionStays: false);
				ActionButton component = actionButton.GetComponent<ActionButton>();
				if (component == null)
				{
					UnityEngine.Object.Destroy(actionButton);
					return;
				}
				component.SetText(tag);
				component.SetStyle(color);
				// Each button wraps its callback so that, after the optional action runs, the
				// popup always closes through TapClose.
				component.SetAction(delegate
				{
					if (action != null)
					{
						action();
					}
					TapClose();
				});
				if (_buttons == null)
				{
					_buttons = new List<ActionButton>();
				}
				_buttons.Add(component);
			}
		}
	}
}
