/*
 * Shows every option in one list and the options whose IsSelected is true in a second list. It
 * keeps a caller-supplied list filled with the Values of the selected options. Each handler
 * changes IsSelected on the shared options, then calls UpdateSelecteds to refresh the second list
 * and rewrite the result.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sharp.Infra.Common;

namespace Sharp.Infra.View
{
    /// <summary>
    ///     Interaction logic for MultiSelectDualList.xaml
    /// </summary>
    public partial class MultiSelectDualList
    {
        readonly IEnumerable<IValueDisplaybleSelectable> _options;
        /// <summary>
        /// Owned by the caller and filled in place, so the caller reads the current selection from
        /// it.
        /// </summary>
        readonly IList _result;

        public MultiSelectDualList(
            IEnumerable<IValueDisplaybleSelectable> options,
            IList result)
        {
            _result = result;
            _options = options;
            InitializeComponent();
            lsbAvaliable.ItemsSource = _options;
            // Syncs the second list and the result with any options already selected.
            UpdateSelecteds();
        }

        protected void UpdateSelecteds()
        {
            lsbSelected.ItemsSource = _options.Where(x => x.IsSelected);

            var selectedValues = from option in _options
                                 where option.IsSelected
                                 select option.Value;
            // Clearing first makes the result hold exactly the current selected values, in option
            // order.
            _result.Clear();
            foreach (var value in selectedValues)
            {
                _result.Add(value);
            }
        }

        void CheckBox_Changed(object sender, RoutedEventArgs e)
        {
            UpdateSelecteds();
        }

        void AddAllButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (var option in _options)
            {
                option.IsSelected = true;
            }
            UpdateSelecteds();
        }

        void RemoveAllButton_Click(object sender, RoutedEventArgs e)
        {
            foreach (var option in _options)
            {
                option.IsSelected = false;
            }
            UpdateSelecteds();
        }

        void RemoveItemButton_Click(object sender, RoutedEventArgs e)
        {
            ((ISelectable)((Button)sender).Tag).IsSelected = false;
            // The clicked button's Tag must hold the option to deselect.
            UpdateSelecteds();
        }
    }
}
