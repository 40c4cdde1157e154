using System;
using System.ComponentModel;

namespace Constants.Enumeration
{
    public static class DescriptionEnum
    {
        /// <summary>
        /// Texto do [Description] do valor, ou o seu nome quando não tem um.
        /// </summary>
        public static string GetDescription(Enum value)
        {
            var campo = value.GetType().GetField(value.ToString());
            var atributo = campo == null ? null : (DescriptionAttribute)Attribute.GetCustomAttribute(campo, typeof(DescriptionAttribute));
            return atributo == null ? value.ToString() : atributo.Description;
        }
    }
}
