/*
 * Localization enums: translation flag bytes, ways a spreadsheet update treats existing terms, and
 * the asset kinds a term can hold.
 */
namespace I2.Loc
{
  public enum TranslationFlag : byte
  {
    AutoTranslated_Normal = 1,
    AutoTranslated_Touch = 2,
    /// <summary>
    /// 255 has every bit set, so it covers both Normal (1) and Touch (2).
    /// </summary>
    AutoTranslated_All = 255
  }

  public enum eSpreadsheetUpdateMode
  {
    None = 0,
    Replace = 1,
    Merge = 2,
    AddNewTerms = 3
  }

  public enum eTermType
  {
    Text = 0,
    Font = 1,
    Texture = 2,
    AudioClip = 3,
    GameObject = 4,
    Sprite = 5,
    Material = 6,
    Object = 7
  }
}
