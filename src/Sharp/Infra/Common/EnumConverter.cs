using System;
using System.ComponentModel.DataAnnotations;

namespace Sharp.Infra.Common
{
    public static class EnumConverter
    {
        /// <summary>
        /// The Name of the [Display] on the enum member, or null when it has none.
        /// </summary>
        public static string GetDisplay(this Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var display = field == null ? null : (DisplayAttribute)Attribute.GetCustomAttribute(field, typeof(DisplayAttribute));
            return display?.Name;
        }
    }
}
