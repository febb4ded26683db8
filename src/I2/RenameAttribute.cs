/*
 * Attribute that only stores a display name, an optional tooltip and a horizontal space for a
 * serialized field, for a property drawer to read.
 */
using UnityEngine;

namespace I2
{
    public class RenameAttribute : PropertyAttribute
    {
        public readonly string Name;
        public readonly string Tooltip;
        public readonly int HorizSpace;

        public RenameAttribute(int hspace, string name, string tooltip=null)
        {
            this.Name = name;
            this.Tooltip = tooltip;
            this.HorizSpace = hspace;
        }
        public RenameAttribute(string name, string tooltip = null)
        {
            this.Name = name;
            this.Tooltip = tooltip;
            // The form without a space argument always uses zero.
            this.HorizSpace = 0;
        }
    }
}
