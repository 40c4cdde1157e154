/*
 * A BindingList subclass that adds no members, only a distinct type.
 */
using System.ComponentModel;

namespace Infra.Type
{
    public class OptionsCollection<T> : BindingList<T>
    {
    }
}
