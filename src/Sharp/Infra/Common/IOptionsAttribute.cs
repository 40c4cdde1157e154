/*
 * An option list for a value, capped by how many may be selected.
 */
using System.Collections.Generic;

namespace Sharp.Infra.Common
{
    public interface IOptionsAttribute
    {
        int MaxSelected { get; }

        IEnumerable<IValueDisplayable> Options { get; }

        string GetValue(object value);
    }
}
