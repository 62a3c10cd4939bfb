/*
 * Attribute for enum fields that attaches a fixed description text, set once through the
 * constructor.
 */
using System;

namespace PELSANIA.RALSAVEL.DMS.Common.Helpers
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class EnumDescriptionAttribute : Attribute
    {
        public EnumDescriptionAttribute(string description)
        {
            Description = description;
        }

        public string Description { get; private set; }
    }
}
