/*
 * Drives one product tile in the restaurant editor list. Populate copies a product's lock state,
 * icon, flag, tier and default currency into the tile, then calls SetState to refresh the price
 * widgets and the on-display highlight. PreviewItem routes a tap by ownership. Owned items are
 * placed and committed at once. Non-purchasable items open the unlock panel. Purchasable items are
 * placed and then show the confirm panel. ConfirmChanges buys through Store and, on success, adds
 * the product's value to PatronQueue before committing the edit. The static LockButtons flag
 * blocks purchases from every tile.
 */
using UnityEngine;
using UnityEngine.UI;
using Purchasing;

public class RestaurantItemButton : MonoBehaviour
{
    private RestaurantProduct _product;

    public Image item;
    public Image flag;
    public Image background;
    public Image tier3Cap;
    public Image highlight;
    public Sprite[] tierBackgrounds;

    /*Price widgets*/
    public Text mainPriceText;
    public Image mainPriceImage;
    public Text confirmPriceText;
    public Image confirmPriceImage;
    public Sprite stdCurrencySmall;
    public Sprite stdCurrencyBig;
    public Sprite premCurrencySmall;
    public Sprite premCurrencyBig;

    public GameObject confirmPanel;
    public GameObject displayPanel;
    public GameObject unlockPanel;
    public Text unlockText;
    public GameObject lockedIcon;

    public GameObject priceTextObj;

    public Color mainPriceTxtColour;
    public Color mainPriceOutlineColour;
    public Color cantAffordPriceTxtColour;
    public Color cantAffordPriceOutlineColour;
    private Outline outline;

    public Button mainButton;
    public Sprite approveBtnSprite;
    public Sprite greyBtnSprite;
    public Image confirmButton;
	public Image tick;

    public Image tootIcon;
    public GameObject tootSparkles;

    private Currency _currency = Currency.None;
    private RestaurantAssetState _state;
    public static bool LockButtons = false;
    private bool _obscuredOrLocked;

    void Awake()
    {
        // The inspector's main price colour is replaced by the label's own colour. That authored
        // colour becomes the one used when the item is affordable.
        mainPriceTxtColour = mainPriceText.color;
        outline = mainPriceText.GetComponent<Outline>();
    }

    public void Populate(RestaurantProduct product)
    {
        if (product == null)
        {
            return;
        }
        
        _state = product.GetState();

        item.enabled = !product.IsEmpty();
        if (!product.IsEmpty())
        {
			        item.sprite = product.GetIcon();
        }

        flag.sprite = product.GetFlag();

        // The flag sprite is assigned even without a country code; only the flag object's
        // visibility depends on the code.
        if (string.IsNullOrEmpty (product.CountryCode))
        {
        flag.gameObject.SetActive(false);
        }
        else
        {
         flag.gameObject.SetActive(true);
        }

        // Tiers map to backgrounds 0 to 2. Tier 1 uses index 0 and tier 3 uses index 2. Any tier
        // below 1 or above 3 is clamped to the nearest end.
        background.sprite = tierBackgrounds[Mathf.Clamp(product.Tier - 1, 0, 2)];
        tier3Cap.enabled = product.Tier == 3;

        _product = product;
        _currency = _product.GetDefaultCurrency();

        unlockText.text = _product.UnlockInformation();
        // Locked and obscured items are handled alike: both show the lock icon, hide the price and
        // take the product's silhouette colour.
        _obscuredOrLocked = _state == RestaurantAssetState.Locked || _state == RestaurantAssetState.Obscured;
        
        if (_obscuredOrLocked)
        {
            lockedIcon.SetActive(true);
        } else {
            lockedIcon.SetActive(false);
        }

        SetState();

        SetTootIcon(!product.IsPurchased() && product.IsCelebProduct());
        tootIcon.sprite = product.GetCelebSprite();

        item.color = _obscuredOrLocked ? product.GetSilhouette() : Color.clear;
    }

    void SetTootIcon(bool setOn)
    {
        tootIcon.enabled = setOn;
        tootSparkles.SetActive(setOn);
    }

    /// <summary>
    /// Relies on the product cached by Populate and reads it without a null check, so Populate must
    /// have received a product first.
    /// </summary>
    public void SetState()
    {
        SetPrice();
        Highlight(_product.OnDisplay());
    }

    public void Highlight(bool on)
    {
        highlight.enabled = on;
    }

    void SetPrice()
    {
        if (_product == null)
        {
            return;
        }

        // Owned items, including empty slots, and locked or obscured items hide the price and
        // currency icon. The tick follows ownership alone.
        bool hide = _obscuredOrLocked || IsOwned();

        mainPriceText.enabled = !hide;
        mainPriceImage.enabled = !hide;
		tick.enabled = IsOwned();

        if (hide)
            return;
        
        bool standard = _currency == Currency.Standard;
        // Affordability compares the bank balance in the tile's currency with the numeric price;
        // GetPrice supplies only the display string. The result picks the text colour, the outline
        // colour and the confirm button sprite.
        bool ableToAfford = Bank.Amount(_currency) >= _product.Price(_currency);
        
        mainPriceText.text = _product.GetPrice(_currency);
        confirmPriceText.text = _product.GetPrice(_currency);
        mainPriceImage.sprite = standard ? stdCurrencySmall : premCurrencySmall;
        confirmPriceImage.sprite = standard ? stdCurrencyBig : premCurrencyBig;
        mainPriceText.color = ableToAfford ? mainPriceTxtColour : cantAffordPriceTxtColour;
        confirmButton.sprite = ableToAfford ? approveBtnSprite  : greyBtnSprite;
        outline.effectColor = ableToAfford ? mainPriceOutlineColour : cantAffordPriceOutlineColour;
    }

    bool IsOwned()
    {
        if (_product == null)
            return false;

        // An empty product counts as owned, so a blank slot shows no price and is placed directly
        // when tapped.
        return _product.IsEmpty() || _state == RestaurantAssetState.Owned || _product.IsPurchased();
    }

    public void SetPreviewUI(bool previewing)
    {
        confirmPanel.SetActive(previewing);
        displayPanel.SetActive(!previewing);

        mainButton.interactable = !previewing;
    }

    public void SetUnlockPreview(bool previewing)
    {
        unlockPanel.SetActive(previewing);
        displayPanel.SetActive(!previewing);

        mainButton.interactable = !previewing;
    }

    public void PreviewItem()
    {
        // Taps are ignored unless the editor allows editing. StartEditDelay runs before any
        // placement.
        if(RestaurantBuilder.Instance.editor.CanEdit())
        {
            RestaurantBuilder.Instance.editor.StartEditDelay();

            if (IsOwned())
            {
                // Owned items skip the purchase flow: they are placed and committed with
                // ConfirmChanges(false).
                SetProductInRestaurant((bool b) =>
                {
                    RestaurantBuilder.Instance.editor.ConfirmChanges(false);
                });
            }
            else if (_state != RestaurantAssetState.Purchasable)
            {
                // Items that are neither owned nor purchasable open the unlock panel instead of
                // being placed.
                SetUnlockPreview(true);
                RestaurantBuilder.Instance.editor.SetButtonWithoutPreview(this);
            }
            else
            {
                // Purchasable items are placed as a preview. The confirm panel appears only if the
                // callback reports success.
                SetProductInRestaurant((bool b) =>
                {
                    if (b)
                    {
                        SetPreviewUI(true);
                    }
                });
            }
        }
    }

    void SetProductInRestaurant(System.Action<bool> callback)
    {
        // Any pending edit is cancelled first. The builder then places this product and receives
        // the callback.
        RestaurantBuilder.Instance.editor.CancelChanges();
        RestaurantBuilder.Instance.EditRestaurantItem(_product, this, callback);
    }

    public void ClosePurchase()
    {
        // Closes whichever overlay is open: the confirm panel if it is active, otherwise the
        // unlock panel. Both paths restore the display panel and re-enable the main button.
        if (confirmPanel.activeSelf)
        {
            SetPreviewUI(false);
        }
        else
        {
            SetUnlockPreview(false);
        }
    }

    public void ConfirmChanges()
    {

        if (_product == null || LockButtons)
        {
            return;
        }

        // Only a successful purchase adds the product's value to PatronQueue and commits with
        // ConfirmChanges(true). Other results do nothing here.
        Store.Purchase(_product, (PurchaseResult result, Receipt receipt) =>
        {
            if (result != PurchaseResult.Succeeded)
                return;

            PatronQueue.AddProductValue(_product.Value);
            RestaurantBuilder.Instance.editor.ConfirmChanges(true);
        });
    }

    public void CancelChanges()
    {
        RestaurantBuilder.Instance.editor.CancelChanges();
    }

    public bool IsHidden()
    {
        // True only when the product's Id equals this one fixed Id; false when no product is set.
        return _product != null && _product.Id == "hb.r.tbl.na.empty";
    }
}
