/*
 * Replaces the localization manager's sources with the LanguageSource on the loaded "Localization"
 * asset. When the asset or its component is missing, the current sources are left untouched.
 */
using System.Collections.Generic;
using I2.Loc;
using LANTAVAN.AssetLibrary;
using UnityEngine;
using BraleTix.Net;

static public class LocalizationUpdate
{
    static public void Check()
    {
        GameObject localizationObject = AssetLibraryAssistant.Load<GameObject>("Localization");
        LanguageSource localization = localizationObject != null ? localizationObject.GetComponent<LanguageSource>() : null;

        if (localization == null)
        {
            return;
        }

        //Remove old version of localization source
        LocalizationManager.Sources = new List<LanguageSource>();
        LocalizationManager.AddSource(localization);
    }
}
