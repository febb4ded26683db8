/*
 * When PreloadedUi is set, this popup reuses that existing control instead of spawning one from
 * resources. It links the control back to this popup and begins it the same way a spawned control
 * would be.
 */
using UserInterface.System;

public abstract class PreloadablePopup<T> : Popup
    where T : PopupControl
{
    protected T PreloadedUi { get; set; }

    protected override void SpawnUi(string resourceName)
    {
        if (PreloadedUi == null)
        {
            base.SpawnUi(resourceName);
            return;
        }

        SpawnedUi = PreloadedUi.gameObject;
        SpawnedControl = PreloadedUi;

        if (SpawnedControl == null)
        {
            return;
        }

        SpawnedControl.Base = this;
        SpawnedControl.BeginPopup();
    }
}
