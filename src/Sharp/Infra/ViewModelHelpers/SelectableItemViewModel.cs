/*
 * Display item with an IsSelected flag that raises a change notification when set, for selection
 * lists.
 */
using System.ComponentModel;

namespace Sharp.Infra.ViewModelHelpers
{
    public class SelectableItemViewModel : DisplayItemViewModel, ISelectableItem


    {
        #region Variables
        private bool _isSelected;
        #endregion

        #region ISelectableItem Members

        /// <summary>
        /// DefaultValue is only metadata; the field starts false because that is the default for
        /// bool.
        /// </summary>
        [DefaultValue(false)]
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                SetProperty(ref _isSelected, value);
            }
        }
        #endregion
        #region Constructor

        public SelectableItemViewModel(object model, string displayMember, bool isSelected = false) : base(model, displayMember)
        {
            IsSelected = isSelected;
            _displayMember = displayMember;
        }
        #endregion


    }
}
