using System;

namespace Sharp.Infra.Common
{
    /// <summary>
    /// Base of the value editors: Value goes to and from the model through the ExchangeData given
    /// to the constructor, and each write is reported to NotifierValueChanged as text.
    /// </summary>
    public abstract class ValEdit : IValEdit
    {
        private readonly ExchangeData _exchange;
        private Action<string> _notifier;

        protected ValEdit(ExchangeData exchange)
        {
            _exchange = exchange;
        }

        public abstract object Value { get; set; }

        /// <summary>
        /// The view's own hook for reading or pushing what it shows.
        /// </summary>
        public ExchangeData ExchangeSourceData { protected get; set; }

        public Action<string> NotifierValueChanged { set => _notifier = value; }

        protected object ReadModel()
        {
            return _exchange();
        }

        protected void WriteModel(object value)
        {
            _exchange(value);
            _notifier?.Invoke(value?.ToString());
        }
    }
}
