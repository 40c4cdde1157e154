/*
 * Adds a notifying IsSelected flag to a read-only item, so an item with a fixed value can still be
 * selected in a list.
 */
using Sharp.Infra.ViewModelHelpers;

namespace Sharp.Infra.ViewModelHelpers
{
    public class SelectionReadOnlyViewModel : ReadOnlyItemViewModel, ISelectableItem
    {
        private bool isSelected;

       


        public SelectionReadOnlyViewModel(object model, string value, string displayMember, string category = null) : base(model, value, displayMember, category) { }
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                SetProperty(ref isSelected, value);
            }
        }
    }

    
}
