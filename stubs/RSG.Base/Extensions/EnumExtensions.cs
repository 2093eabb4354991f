// Stand-in for the maker's RSG.Base library (no registry serves it): enum extensions.
using System;
using System.Linq;

namespace RSG.Base.Extensions
{
    /// <summary>
    /// Extension methods for enum values.
    /// </summary>
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns the attribute of type T on the enum value's field, or null.
        /// </summary>
        public static T GetAttributeOfType<T>(this Enum value) where T : Attribute
        {
            return value.GetType().GetField(value.ToString())
                .GetCustomAttributes(typeof(T), false).OfType<T>().FirstOrDefault();
        }
    }
}
