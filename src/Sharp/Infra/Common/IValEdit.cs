/*
 * Value editor contract: the owner hands it a data-exchange delegate and a change notifier, both
 * write-only, and IValueOptEdit adds selectable options.
 */
using System;
using System.Collections;

namespace Sharp.Infra.Common
{
    public interface IValEdit
    {
        object Value { get; set; }

        ExchangeData ExchangeSourceData { set; }

        Action<string> NotifierValueChanged { set; }
    }

    public delegate object ExchangeData(object value = null);

    public interface IValueOptEdit : IValEdit
    {
        IEnumerable Options { get; }
        
        int MaxSelected { get; }
    }
}
