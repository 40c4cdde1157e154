/*
 * Validates and clamps values against an inclusive minimum and maximum. The attribute holds a
 * CustomRange<T> built for the operand type and forwards IsValid and Fix to it through the untyped
 * ICustomRange interface. That interface casts each incoming object to T. The operand type is int
 * or double from the typed constructors, or bool, byte, ushort or int when given as a Type.
 * Minimum, Maximum and OperandType expose the bounds to callers.
 */
using System;
using static Sharp.Infra.Services.Services;


namespace Sharp.Infra.Common
{
    public class CustomRangeAttribute: System.ComponentModel.DataAnnotations.ValidationAttribute, ICustomRangeAttribute
    {
        private ICustomRange _customRange;

        public object Minimum => _customRange.Minimum;

        public object Maximum => _customRange.Maximum;

        public Type OperandType { get; private set; }

        protected void Initialize<T>(T minimum, T maximum)
            where T : System.IComparable
        {
            _customRange = new CustomRange<T>(minimum, maximum);
            OperandType = typeof(T);
        }

        /// <summary>
        /// The casts unbox, which needs the boxed values to be exactly T, so the Type-based
        /// constructor converts them first.
        /// </summary>
        protected void Initialize<T>(object minimum, object maximum)
            where T : System.IComparable
        {
            _customRange = new CustomRange<T>((T)minimum, (T)maximum);
            OperandType = typeof(T);
        }

        public CustomRangeAttribute(int minimum, int maximum) : this()
        {
            Initialize(minimum, maximum);
        }

        public CustomRangeAttribute(double minimum, double maximum) : this()
        {
            Initialize(minimum, maximum);
        }

        public CustomRangeAttribute(Type type, object minimum, object maximum) : this()
        {
            OperandType = type;
            var opType = Type.GetTypeCode(OperandType);
            // Both bounds go through the converter keyed by the operand's TypeCode before
            // Initialize<T> unboxes them as T.
            minimum = Services.Services.Converter.ByTypeCode(minimum, opType);
            maximum = Services.Services.Converter.ByTypeCode(maximum, opType);

            // Only these four TypeCodes are accepted. Any other operand type throws, and so does a
            // double passed as a Type.
            switch (opType)
            {
                case TypeCode.Boolean: Initialize<bool>(minimum, maximum); break;
                case TypeCode.Byte: Initialize<byte>(minimum, maximum); break;
                case TypeCode.UInt16: Initialize<ushort>(minimum, maximum); break;
                case TypeCode.Int32: Initialize<int>(minimum, maximum); break;
                default: throw new InvalidOperationException(DataAnnotationsResources.RangeAttribute_Must_Set_Operand_Type);
            }
        }
        /// <summary>
        /// Every public constructor chains here to set the validation error message accessor.
        /// </summary>
        private CustomRangeAttribute() : base(() => DataAnnotationsResources.RangeAttribute_ValidationError)
        {
        }

        /// <summary>
        /// The value is cast to T, so a value of a different boxed type, such as a long checked
        /// against an int range, throws InvalidCastException instead of returning false.
        /// </summary>
        public override bool IsValid(object value)
        {
            return _customRange.IsValid(value);
        }

        public virtual object Fix(object value)
        {
            return _customRange.Fix(value);
        }
    }

    internal class CustomRange<T> : ICustomRange where T : System.IComparable
    {
        public CustomRange(T minimum, T maximum)
        {
            Minimum = minimum;
            Maximum = maximum;
        }

        public T Minimum
        {
            get;
            protected set;
        }

        public T Maximum
        {
            get;
            protected set;
        }

        object ICustomRange.Minimum => Minimum;

        object ICustomRange.Maximum => Maximum;

        public bool IsValid(T value)
        {
            // Both ends are inclusive: for the range 1..10, both 1 and 10 are valid and 11 is not.
            return Minimum.CompareTo(value) <= 0
                && Maximum.CompareTo(value) >= 0;
        }

        public T Fix(T value)
        {
            // Example for 1..10: 5 stays 5, 0 is below Minimum and becomes 1, and 15 falls to the
            // last branch and becomes 10.
            if (IsValid(value))
                return value;
            else if (Minimum.CompareTo(value) > 0)
                return Minimum;
            else
                return Maximum;
        }

        object ICustomRange.Fix(object value)
        {
            return Fix((T)value);
        }

        bool ICustomRange.IsValid(object value) => IsValid((T)value);
    }
}
