/*
 * Previews a chosen restaurant product on screen, then keeps or undoes it. EditItem asks the
 * builder to verify the asset; on success it copies the saved state into _editState, puts the
 * product in its slot and rebuilds only the affected part. ConfirmChanges then saves _editState
 * and raises OnRestaurantUpdated. CancelChanges instead rebuilds the part named by
 * _lastProductType from the saved state. _editButton, _editState and _lastProductType are shared
 * across these calls, and a null _editButton is what tells CancelChanges there is nothing to undo.
 */
using RestaurantBuilding;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class RestaurantEditor : MonoBehaviour
{
    /// <summary>
    /// Raised by ConfirmChanges with the saved state, whether it came from a purchase, and the last
    /// previewed product.
    /// </summary>
    public delegate void OnResturantUpdated(RestaurantData data, bool fromPurchase, RestaurantProduct product);
    public static event OnResturantUpdated OnRestaurantUpdated;
    /// <summary>
    /// Raised with the previewed product after a preview, and with null when a preview is cancelled
    /// or replaced.
    /// </summary>
    public static event Action<RestaurantProduct> OnRestaurantPreviewed;

    /// <summary>
    /// Set by InitialiseEditor; the rebuild and lighting calls go through this field, so
    /// InitialiseEditor must run before any preview.
    /// </summary>
    private RestaurantBuilder builder;
    /// <summary>
    /// Working copy of the saved layout that previews are applied to; null once changes are
    /// confirmed or restored.
    /// </summary>
    private RestaurantData _editState;
    private RestaurantItemButton _editButton;
    /// <summary>
    /// The last product previewed; RestoreOldItems uses its type to pick which part to rebuild from
    /// saved data.
    /// </summary>
    private RestaurantProduct _lastProductType;
    /// <summary>
    /// Cleared for three frames by SelectionTimeDelay.
    /// </summary>
    private bool _canEdit = true;
    public void InitialiseEditor(RestaurantBuilder restBuilder)
    {
        builder = restBuilder;
    }

    /// <summary>
    /// Stores the button before verification answers, so a failed check can still close it through
    /// CancelChanges. The callback receives the verification result in every case, after the
    /// preview or cancel has run.
    /// </summary>
    public void EditItem(RestaurantProduct product, RestaurantItemButton button, Action<bool> callback)
    {
        _editButton = button;

        RestaurantBuilder.Instance.VerifyValidAsset(product, new Action<bool>(b =>
        {
            if (b)
            {
                RestaurantData currentState = LANTAVAN.Server.RestaurantStateAssistant.Load();
                // Store current restaurant state
                if (button != null)
                {
                    // Copies the first nine slots into a new list so that setting a slot on
                    // _editState leaves the loaded state's list untouched; the saved state must
                    // hold at least nine products or the indexer throws.
                    List<RestaurantProduct> activeProducts = new List<RestaurantProduct>() {
                        currentState.activeProducts[0],
                        currentState.activeProducts[1],
                        currentState.activeProducts[2],
                        currentState.activeProducts[3],
                        currentState.activeProducts[4],
                        currentState.activeProducts[5],
                        currentState.activeProducts[6],
                        currentState.activeProducts[7],
                        currentState.activeProducts[8],
                    };

                    _editState = new RestaurantData(activeProducts, currentState.size, currentState.worth);
                }

                // Preview initial restaurant currentState
                if (product != null)
                {
                    _lastProductType = product;
                    // Types are matched exactly, so a subclass of these product types matches no
                    // branch and only the lighting is refreshed.
                    if (product.GetType() == typeof(RestaurantThemeProduct))
                    {
                        _editState.Theme = product;
                        ChangeTheme(product as RestaurantThemeProduct, _editState);
                    }
                    else if (product.GetType() == typeof(RestaurantFloorProduct))
                    {
                        _editState.Floor = product;
                        ChangeFloor(product as RestaurantFloorProduct, _editState);
                    }
                    else if (product.GetType() == typeof(RestaurantWindowProduct))
                    {
                        _editState.Windows = product;
                        ChangeWindows(product as RestaurantWindowProduct, _editState);
                    }
                    else if (product.GetType() == typeof(RestaurantLightProduct))
                    {
                        _editState.Lights = product;
                        ChangeLights(product as RestaurantLightProduct, _editState);
                    }
                    else if (product.GetType() == typeof(RestaurantTableProduct))
                    {
                        _editState.Tables = product;
                        ChangeTables(product as RestaurantTableProduct, _editState);
                    }
                    else if (product.GetType() == typeof(RestaurantForegroundProduct))
                    {
                        _editState.Foreground = product;
                        ChangeForeground(product as RestaurantForegroundProduct, _editState);
                    }
                    else if (product.GetType() == typeof(RestaurantBackgroundProduct))
                    {
                        _editState.Background = product;
                        ChangeBackground(product as RestaurantBackgroundProduct, _editState);
                    }
                    else if (product.GetType() == typeof(RestaurantFeatureProduct))
                    {
                        _editState.Feature = product;
                        ChangeFeature(product as RestaurantFeatureProduct, _editState);
                        // Feature previews also play the feature's sound, taken from the edited
                        // state.
                        RestaurantBuilder.Instance.PlayCurrentFeatureSound(_editState);
                    }
                    else if (product.GetType() == typeof(RestaurantMaitreDProduct))
                    {
                        _editState.MaitreD = product;
                        builder.cameraControl.SmoothMoveView(1, 0.5f);
                        ChangeMaitreD(product as RestaurantMaitreDProduct, _editState);
                    }
                }
                // fix lighting
                builder.SetLightingScheme(_editState);

                // send event that the shop was previewed
                if (OnRestaurantPreviewed != null)
                {
                    // Fired only when verification succeeded; on failure the cancel path sends
                    // null instead, provided a button was set.
                    OnRestaurantPreviewed(product);
                }
            }
            else
            {
                CancelChanges();
            }

            if (callback != null)
            {
                callback(b);
            }
        }));
    }

    /// <summary>
    /// Undoes a preview by rebuilding only the part that matches the last previewed product. It
    /// uses freshly loaded saved data rather than _editState, then resets lighting to that saved
    /// data. Does nothing if no product was ever previewed.
    /// </summary>
    void RestoreOldItems()
    {
        if (_lastProductType == null)
        {
            return;
        }
        RestaurantData currentState = LANTAVAN.Server.RestaurantStateAssistant.Load();
        if (_lastProductType.GetType() == typeof(RestaurantThemeProduct))
        {
            ChangeTheme(_lastProductType as RestaurantThemeProduct, currentState);
        }
        else if (_lastProductType.GetType() == typeof(RestaurantFloorProduct))
        {
            ChangeFloor(_lastProductType as RestaurantFloorProduct, currentState);
        }
        else if (_lastProductType.GetType() == typeof(RestaurantWindowProduct))
        {
            ChangeWindows(_lastProductType as RestaurantWindowProduct, currentState);
        }
        else if (_lastProductType.GetType() == typeof(RestaurantLightProduct))
        {
            ChangeLights(_lastProductType as RestaurantLightProduct, currentState);
        }
        else if (_lastProductType.GetType() == typeof(RestaurantTableProduct))
        {
            ChangeTables(_lastProductType as RestaurantTableProduct, currentState);
        }
        else if (_lastProductType.GetType() == typeof(RestaurantForegroundProduct))
        {
            ChangeForeground(_lastProductType as RestaurantForegroundProduct, currentState);
        }
        else if (_lastProductType.GetType() == typeof(RestaurantBackgroundProduct))
        {
            ChangeBackground(_lastProductType as RestaurantBackgroundProduct, currentState);
        }
        else if (_lastProductType.GetType() == typeof(RestaurantFeatureProduct))
        {
            ChangeFeature(_lastProductType as RestaurantFeatureProduct, currentState);
        }
        else if (_lastProductType.GetType() == typeof(RestaurantMaitreDProduct))
        {
            ChangeMaitreD(_lastProductType as RestaurantMaitreDProduct, currentState);
        }

        builder.SetLightingScheme(currentState);
    }

    /// <summary>
    /// A theme change rebuilds the whole restaurant instead of one part.
    /// </summary>
    void ChangeTheme(RestaurantThemeProduct theme, RestaurantData state)
    {
        builder.BuildRestaurant(state,true,false,true);
    }

    void ChangeFloor(RestaurantFloorProduct floor, RestaurantData state)
    {
        builder.BuildFloor(state);
    }

    void ChangeWindows(RestaurantWindowProduct window, RestaurantData state)
    {
        builder.BuildWindows(state);
    }

    void ChangeLights(RestaurantLightProduct lights, RestaurantData state)
    {
        builder.BuildLights(state);
    }

    /// <summary>
    /// Rebuilding tables also rebuilds the feature, both from the same state.
    /// </summary>
    void ChangeTables(RestaurantTableProduct table, RestaurantData state)
    {
        builder.BuildTables(state);
        builder.BuildFeature(state);
     }

    void ChangeForeground(RestaurantForegroundProduct foreground, RestaurantData state)
    {
        builder.BuildForeground(state);
    }

    void ChangeBackground(RestaurantBackgroundProduct background, RestaurantData state)
    {
        builder.BuildBackground(state);
    }

    /// <summary>
    /// A feature change also rebuilds the whole restaurant, with different flags from a theme
    /// change.
    /// </summary>
    void ChangeFeature(RestaurantFeatureProduct feature, RestaurantData state)
    {
        builder.BuildRestaurant(state,true,true,false);
    }

    void ChangeMaitreD(RestaurantMaitreDProduct mD, RestaurantData state)
    {
        builder.BuildMaitreD(state);
    }

    /// <summary>
    /// Expects _editState from a prior EditItem with a button. The event is raised before
    /// _editState is cleared, so handlers receive the saved data; the save's completion callback is
    /// empty, so nothing waits for it.
    /// </summary>
    public void ConfirmChanges(bool fromPurchase = false)
    {
        if(_editButton != null)
        {
            _editButton.ClosePurchase();
        }
        _editButton = null;

        LANTAVAN.Server.RestaurantStateAssistant.Save(_editState, () =>  { });

        if(fromPurchase)
        {
            AudioController.Instance.PlayRandomFromGroup("PurchaseGroup");
            FeedHandler.Instance.UpdateTootPriorityInformation(true);
            FeedHandler.Instance.AddPurchaseToot();
        }

        if(OnRestaurantUpdated != null)
        {
            OnRestaurantUpdated(_editState, fromPurchase, _lastProductType);
        }

        _editState = null;
    }

    /// <summary>
    /// RestoreItems runs only up to its first yield here, so _editButton is still set when
    /// CancelRestaurantChanges closes its panel; the coroutine clears it on the next frame.
    /// </summary>
    public void CancelChanges()
    {
        //  If there is no button for the editor anymore, then simply return since we don't need to do anything
        if (_editButton == null) return;
        StartCoroutine(RestoreItems());

        if (OnRestaurantPreviewed != null)
        {
            OnRestaurantPreviewed(null);
        }

        CancelRestaurantChanges();
    }

    void CancelRestaurantChanges()
    {
        _editButton.ClosePurchase();
    }

    /// <summary>
    /// Clearing _editButton last marks the editor as idle, so a later CancelChanges returns at
    /// once.
    /// </summary>
    IEnumerator RestoreItems()
    {
        builder.ToggleLoading(true);

        // Wait a frame so loading screen appears
        yield return null;

        RestoreOldItems();
        builder.ToggleLoading(false);

        _editState = null;
        _editButton = null;
    }

    /// <summary>
    /// With no button open, the new button is only recorded and nothing is rebuilt.
    /// </summary>
    public void SetButtonWithoutPreview(RestaurantItemButton button)
    {
        if(_editButton == null)
        {
            _editButton = button;
            return;
        }

        _editButton.ClosePurchase();
        // The restore clears _editButton a frame later, so the new button is set once the restore
        // has finished and is not wiped.
        StartCoroutine(RestoreThenSet(button));
    }

    /// <summary>
    /// Fires the preview event with null after the restore, as CancelChanges does.
    /// </summary>
    IEnumerator RestoreThenSet(RestaurantItemButton button)
    {
        yield return StartCoroutine(RestoreItems());

        _editButton = button;

        if (OnRestaurantPreviewed != null)
        {
            OnRestaurantPreviewed(null);
        }
    }

    public bool CanEdit()
    {
        return _canEdit;
    }

    /// <summary>
    /// Starts a short lockout; callers checking CanEdit get false until three frames have passed.
    /// </summary>
    public void StartEditDelay()
    {
        StartCoroutine(SelectionTimeDelay());
    }

    IEnumerator SelectionTimeDelay()
    {
        _canEdit = false;
        yield return null;
        yield return null;
        yield return null;
        _canEdit = true;
    }
}
