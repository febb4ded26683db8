/*
 * Decides whether a message of a given category and verbosity should be logged, by comparing its
 * verbosity against a per-category threshold.
 */
using System.Collections.Generic;

namespace LANTAVAN.Utilities
{
    public class Log
    {
        #region Enums

        public enum Type
        {
            Server,
            Game,
            Ui,
            Social,
            Wallet
        }

        public enum Verbosity
        {
            Severe,
            Error,
            Warning,
            Info,
            Entry
        }

        #endregion Enums

        #region Fields

        private static readonly Dictionary<Type, Verbosity> _logRequirements = new Dictionary<Type, Verbosity>()
        {
            {Type.Server,   Verbosity.Entry},
            {Type.Game,     Verbosity.Entry},
            {Type.Ui,       Verbosity.Entry},
            {Type.Social,   Verbosity.Entry},
            {Type.Wallet,   Verbosity.Entry}
        };

        #endregion Fields

        #region Functions

        /// <summary>
        /// Returns true when the category has a threshold at or above the requested verbosity,
        /// using enum order from Severe at 0 up to Entry at 4. For example, Server with Info gives
        /// 4 &gt;= 3, which is true. With every category set to Entry, any defined verbosity
        /// passes.
        /// </summary>
        public static bool Validate(Type type, Verbosity verbosity)
        {
            if (_logRequirements.ContainsKey(type))
            {
                var treshold = _logRequirements[type];
                if (treshold >= verbosity)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion Functions
    }
}
