using System;
using System.Collections;

namespace Sharp.Infra.Common
{
    /// <summary>
    /// Picks one of Options for a model value that runs from min upwards: Value is the index of
    /// the option chosen, as an int, so index i stands for the model value min + i.
    /// </summary>
    public class OptNumEdit<T> : ValEdit, IValueOptEdit where T : IComparable
    {
        private readonly int _min;

        public OptNumEdit(T min, T max, IEnumerable options, ExchangeData exchange) : base(exchange)
        {
            _min = Convert.ToInt32(min);
            Options = options;
        }

        public IEnumerable Options { get; }

        public int MaxSelected => 1;

        public override object Value
        {
            get => Convert.ToInt32(ReadModel()) - _min;
            set => WriteModel(Services.Services.Converter.ByTypeCode<T>(_min + Convert.ToInt32(value)));
        }
    }
}
