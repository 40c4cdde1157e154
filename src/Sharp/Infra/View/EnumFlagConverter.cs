using System;
using System.Globalization;
using System.Windows.Data;

namespace Sharp.Infra.View
{
    /// <summary>
    /// For a check box bound to a flags value: checked while the value has the parameter's bits;
    /// checking sets them and unchecking clears them. Each check box needs its own converter, which
    /// keeps the value.
    /// </summary>
    public class EnumFlagConverter : IValueConverter
    {
        private object _value;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            _value = value;
            var bits = System.Convert.ToInt64(parameter);
            return (System.Convert.ToInt64(value) & bits) == bits;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var bits = System.Convert.ToInt64(parameter);
            var flags = System.Convert.ToInt64(_value);
            flags = true.Equals(value) ? flags | bits : flags & ~bits;
            var type = _value.GetType();
            return type.IsEnum ? Enum.ToObject(type, flags) : System.Convert.ChangeType(flags, type);
        }
    }
}
