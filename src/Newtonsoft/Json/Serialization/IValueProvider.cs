/*
 * Reads and writes one value on a target object through a setter and a getter.
 */
namespace Newtonsoft.Json.Serialization
{
  public interface IValueProvider
  {
    void SetValue(object target, object value);
    object GetValue(object target);
  }
}
