/*
 * Holds the Parse configuration the client reads settings from and refreshes it from the server.
 * Reading ParseConfig fetches the config on first use if none is stored yet. Retrieve asks for it
 * asynchronously, stores it only on success, and passes a ServerResult to the optional callback
 * whether or not the request succeeded.
 */
using System;
using Parse;
using LANTAVAN.Utilities;

namespace LANTAVAN.Server.Core
{
  public class Config
  {
    ParseConfig _parseConfig;

    public Config()
    {
    }

    public ParseConfig ParseConfig
    {
      // The first read with no stored value calls FetchConfig and caches what it returns. The
      // getter is private, so outside code reads values only through TryGetValue.
      private get { return _parseConfig ?? (_parseConfig = ApiAssistant.FetchConfig()); }
      set { _parseConfig = value; }
    }

    public bool TryGetValue<T>(string key, out T value)
    {
      return ParseConfig.TryGetValue(key, out value);
    }

    public void Retrieve(Action<ServerResult> callback = null)
    {
      var serverResult = new ServerResult();
      ApiAssistant.RetrieveConfig(result =>
      {
        if (result.isSuccessful)
        {
          if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
          { UnityEngine.Debug.Log("RetrieveConfig() - Config retrieved."); }

          // Replaced only on success, so a failed retrieve leaves the previous config in place for
          // TryGetValue.
          ParseConfig = result.payload;
        }
        else
        {
          if (Log.Validate(Log.Type.Server, Log.Verbosity.Info))
          { UnityEngine.Debug.Log("RetrieveConfig() - Failed to retrieve config."); }
        }

        // Filled from the raw result on both branches, so the callback can check success itself.
        serverResult.Populate(result);

        if (callback != null)
        { callback(serverResult); }
      });
    }
  }
}
