/*
 * Holds a build's version strings and derives from them an extended version string and a
 * one-letter mode.
 */
using System;
using UnityEngine;

namespace LANTAVAN.Utilities
{
	/// <summary>
	/// Version information about the build
	/// </summary>
	public class VersionInfo
	{
        /// <summary>
        /// release version number
        /// </summary>
        public string compact;

        /// <summary>
        /// resource version number
        /// </summary>
        public string resource;

        /// <summary>
        /// current build time
        /// </summary>
        public string time;

        /// <summary>
        /// The mode of build
        /// valid values are:
        /// Dev
        /// Alpha
        /// Beta
        /// Release
        /// </summary>
        public string mode;

        public string extended
        {
            get
            {
                // Appends time, reformatted as year, month, day, hour and minute with two digits
                // each, after a dot. time must parse with Convert.ToDateTime under the current
                // culture or this throws; a null time formats DateTime.MinValue.
                return string.Format("{0}.{1:yyMMddHHmm}", compact, Convert.ToDateTime(time));
            }
        }

        /// <summary>
        /// Get the version mode
        /// </summary>
        public string GetMode()
        {
            // Lower-cases mode and keeps its first character, so "Beta" gives "b"; an empty or
            // null mode throws.
            return mode.ToLower()[0].ToString();
        }
    }
}
