using System;

namespace Sharp.Infra.Common
{
    /// <summary>
    /// Edits a value within Min..Max; a written value is converted to the operand type first.
    /// </summary>
    public class RangeEdit : ValEdit, IRangeEdit
    {
        private readonly TypeCode _typeCode;

        public RangeEdit(Type type, object min, object max, ExchangeData exchange) : base(exchange)
        {
            _typeCode = Type.GetTypeCode(type);
            Min = min;
            Max = max;
        }

        public object Min { get; }

        public object Max { get; }

        public override object Value
        {
            get => ReadModel();
            set => WriteModel(Services.Services.Converter.ByTypeCode(value, _typeCode));
        }
    }

    public class RangeEdit<T> : RangeEdit where T : IComparable
    {
        public RangeEdit(T min, T max, ExchangeData exchange) : base(typeof(T), min, max, exchange)
        {
        }

        public new T Min => (T)base.Min;

        public new T Max => (T)base.Max;
    }

    /// <summary>
    /// The model holds an integer scaled by 10^DecPlaces; Value is in shown units, so with
    /// DecPlaces 1 the model value 123 reads as 12.3. Min and Max stay in model units.
    /// </summary>
    public class RangeIntAsDecimaEdit : RangeEdit
    {
        public RangeIntAsDecimaEdit(Type type, object min, object max, int decPlaces, ExchangeData exchange) : base(type, min, max, exchange)
        {
            DecPlaces = decPlaces;
        }

        public int DecPlaces { get; }

        public override object Value
        {
            get => Services.Services.IntAsDecimal.ToDouble(Convert.ToInt32(base.Value), DecPlaces);
            set => base.Value = Services.Services.IntAsDecimal.FromDouble(Convert.ToDouble(value), DecPlaces);
        }
    }
}
