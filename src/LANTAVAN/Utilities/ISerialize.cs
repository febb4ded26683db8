/*
 * Turns objects into strings or bytes and back into a requested type.
 */
namespace LANTAVAN.Utilities
{
  public interface ISerialize
  {
    string SerializeToString(object obj);
    byte[] SerializeToBytes(object obj);
    T Deserialize<T>(string str);
    T Deserialize<T>(byte[] bytes);
  }
}
