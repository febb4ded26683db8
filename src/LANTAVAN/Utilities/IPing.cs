/*
 * Checks a settable address for reachability, blocking or through a callback, each with a timeout.
 */
using System;

namespace LANTAVAN.Utilities
{
  public interface IPing
  {
    string PingAddress { get; set; }
    bool PingSync(float timeOut);
    void PingAsync(float timeOut, Action<bool> callback);
  }
}
