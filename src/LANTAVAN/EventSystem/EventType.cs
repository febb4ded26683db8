/*
 * Event kinds; collection, 0, is the only one.
 */
namespace LANTAVAN.EventSystem
{
  public enum EventType
  {
    collection = 0
  }
}
