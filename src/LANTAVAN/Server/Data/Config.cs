/*
 * Holds configuration values in a dictionary keyed by string and hands them out as typed values
 * through TryGetValue.
 */
using System.Collections.Generic;

namespace LANTAVAN.Server.Data
{
    public class Config
    {
        public Config()
        {
            CurrentConfig = new Dictionary<string, object>();            
        }
        private Dictionary<string, object> CurrentConfig
        {
            get { return _currentConfig ?? (_currentConfig = new Dictionary<string, object>()); }
            set { _currentConfig = value; }
        }

        private Dictionary<string,object> _currentConfig;

        public bool TryGetValue<T>(string key, out T value)
        {
            bool result = false;
            object objectValue;
            // A null key or a missing entry returns false with default(T). A present value is cast
            // directly, so a boxed long read as int throws InvalidCastException.
            if (key != null && CurrentConfig.TryGetValue(key, out objectValue))
            {
                value = (T)objectValue;
                result = true;
            }
            else
                value = default(T);
            return result;
        }

        public void Populate(object configData)
        {
            // Any value that is not a Dictionary<string, object> becomes null here. The getter
            // then substitutes an empty dictionary, so every lookup returns false.
            CurrentConfig = configData as Dictionary<string, object>;
        }
    }
}
