/*
 * Supplies the single edit entry for one editable property.
 */
using Sharp.Infra.Common;

namespace Sharp.Infra.ViewModelHelpers
{
    public interface IPropertyEditable
    {
        ValUiEdit GetPropertyEditSettings();
    }
}
