/*
 * Editable item view model over a displayable model, with settable refresh callbacks for the item
 * and its editor.
 */
using System;
using Sharp.Infra.Common;

namespace Sharp.Infra.ViewModelHelpers
{
    public interface IEditableItemViewModel : IEditableViewModel, IPropertiesEditables 
    {
        IDisplayableMember Model { get; set; }

        Action RefreshItem { get; set; }

        Action RefreshEditor { get; set; }
    }
}
