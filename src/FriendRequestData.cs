/*
 * Carries the localization keys and sprites for a friend request panel: the text keys for title
 * and button, and the flair sprites shown beside them.
 */
using UnityEngine;

public struct FriendRequestData
{
  /// <summary>
  /// Key used for title text.
  /// </summary>
  public string titleKey;

  /// <summary>
  /// Key used for action button text.
  /// </summary>
  public string buttonKey;

  /// <summary>
  /// Sprite used for flair asset after title.
  /// </summary>
  public Sprite flair;

  /// <summary>
  /// Sprite used in button flair.
  /// </summary>
  public Sprite btnFlair;
}
