using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace Sharp.Infra.View
{
    /// <summary>
    /// For a check box bound to a list: checked while the list holds the parameter; checking adds
    /// it and unchecking removes it. Each check box needs its own converter, which keeps the list.
    /// </summary>
    public class BoolToListConverter : IValueConverter
    {
        private IList _list;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            _list = value as IList;
            return _list != null && _list.Contains(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (true.Equals(value) && !_list.Contains(parameter))
                _list.Add(parameter);
            else if (!true.Equals(value))
                _list.Remove(parameter);
            return _list;
        }
    }
}
