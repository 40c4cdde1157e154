/*
 * Supplies the edit entries for an object's editable properties.
 */
using Sharp.Infra.Common;

namespace Sharp.Infra.ViewModelHelpers
{
    public interface IPropertiesEditables
    {
        ItemUiEdit[] GetPropertiesEditSettings();
    }
}
