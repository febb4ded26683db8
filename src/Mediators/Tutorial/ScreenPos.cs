/*
 * Three bottom screen anchors plus None, numbered 0 to 3 in order.
 */
namespace Mediators.Tutorial
{
  public enum ScreenPos
  {
    BottomLeft,
    BottomRight,
    BottomCenter,
    None
  }
}
