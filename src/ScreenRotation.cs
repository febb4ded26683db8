/*
 * Keeps static orientation switches that drive Unity's screen autorotation flags. A flipped
 * variant takes effect only together with its base orientation. For that reason, setting either a
 * base flag or a flipped flag recomputes both autorotate flags for that axis. Start reapplies the
 * stored values to the screen.
 */
using UnityEngine;

public class ScreenRotation : MonoBehaviour
{
  private static bool _allowLandscape;
  private static bool _allowFlippedLandscape = true;
  public static bool AllowLandscape
  {
    get { return _allowLandscape; }
    set { SetLandscapeStatus(value); }
  }

  public static bool AllowFlippedLandscape
  {
    get { return _allowFlippedLandscape; }
    set
    {
      _allowFlippedLandscape = value;
      SetLandscapeStatus(_allowLandscape);
    }
  }

  private static bool _allowPortrait = true;
  private static bool _allowFlippedPortrait;
  public static bool AllowPortrait
  {
    get { return _allowPortrait; }
    set { SetPortraitStatus(value); }
  }

  public static bool AllowFlippedPortrait
  {
    get { return _allowFlippedPortrait; }
    set
    {
      _allowFlippedPortrait = value;
      SetPortraitStatus(_allowPortrait);
    }
  }

  private static void SetLandscapeStatus(bool isAllowed)
  {
    _allowLandscape = isAllowed;
    Screen.autorotateToLandscapeLeft = isAllowed;
    // Right landscape is allowed only when both landscape and flipped landscape are on; flipped
    // true with landscape false gives false.
    Screen.autorotateToLandscapeRight = _allowFlippedLandscape && isAllowed;
  }

  private static void SetPortraitStatus(bool isAllowed)
  {
    _allowPortrait = isAllowed;
    Screen.autorotateToPortrait = isAllowed;
    Screen.autorotateToPortraitUpsideDown = _allowFlippedPortrait && isAllowed;
  }

  private void Start()
  {
    SetLandscapeStatus(_allowLandscape);
    SetPortraitStatus(_allowPortrait);
  }
}
