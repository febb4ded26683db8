/*
 * Turns a key into localized text and raises an event when the language changes.
 */
using System;

namespace LANTAVAN.Localization
{
  public interface ILocalize
  {
    event Action OnLanguageChanged;
    string Localize(string key);
  }
}
