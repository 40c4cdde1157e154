namespace Sharp.Infra.Common
{
    /// <summary>
    /// Edits a string shown on an LCD, under the rules of its validator.
    /// </summary>
    public class StringLcdEdit : ValEdit
    {
        private readonly StringLcdValidator _validator;

        public StringLcdEdit(StringLcdValidator validator, ExchangeData exchange) : base(exchange)
        {
            _validator = validator;
        }

        public override object Value
        {
            get => ReadModel();
            set => WriteModel((string)value);
        }

        /// <summary>
        /// True when the mask allows upper case letters but not lower case ones.
        /// </summary>
        public bool IsOnlyUpperCase()
        {
            return _validator.LcdCharMask.HasFlag(LcdCharsMask.UCase) && !_validator.LcdCharMask.HasFlag(LcdCharsMask.LCase);
        }

        public bool IsValidChar(char c)
        {
            return _validator.IsValidChar(c);
        }
    }
}
