/*
 * Turns a key into localized text and raises an event when the language changes.
 */
using System;

namespace LANTAVAN.Localization
{
  public partial interface ILocalize
  {
    event Action OnLanguageChanged;
    string Localize(string key);
  }
}
