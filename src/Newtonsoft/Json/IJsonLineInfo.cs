/*
 * Lets a JSON source report whether it tracks a line number and position.
 */
namespace Newtonsoft.Json
{
  public interface IJsonLineInfo
  {
    bool HasLineInfo();
    int LineNumber { get; }
    int LinePosition { get; }
  }
}
