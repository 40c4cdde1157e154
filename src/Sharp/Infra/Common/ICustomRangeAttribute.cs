/*
 * Public range contract that adds the operand type and an error message built from a member name.
 */
using System;

namespace Sharp.Infra.Common
{
    public interface ICustomRangeAttribute
    {
        object Maximum { get; }

        object Minimum { get; }

        Type OperandType { get; }

        object Fix(object value);

        string FormatErrorMessage(string name);

        bool IsValid(object value);
    }
}
