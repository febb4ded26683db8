/*
 * UI depth layers; without explicit values they number Panel 0 through Foreground 4.
 */
namespace UserInterface.System
{
  public enum UiDepth { Panel, Overlay, Tooter, Popup, Foreground };
}
