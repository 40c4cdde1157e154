namespace Sharp.Infra.Common
{
    /// <summary>
    /// An option for the UIs: a typed value and the text shown for it.
    /// </summary>
    public class OptionDTO : IValueDisplayable
    {
        public OptionDTO(object value, string display)
        {
            Value = value;
            DisplayMember = display;
        }

        public object Value { get; }

        public string DisplayMember { get; }

        /// <summary>
        /// The text is fixed at construction, so there is nothing to recompute.
        /// </summary>
        public void RefreshDisplay()
        {
        }

        public override string ToString()
        {
            return DisplayMember;
        }
    }
}
