/*
 * Wraps a plain string as a view model whose display text is the string itself; setting Value to a
 * different string updates the model and raises change notifications, DisplayMember included.
 */
using Sharp.Infra.Common;

namespace Sharp.Infra.ViewModelHelpers
{
    public class ViewModelString : BaseViewModel<string>
    {
        public ViewModelString() : base("")
        {
        }

        public ViewModelString(string s) : base(s)
        {
        }

        public override string DisplayMember => Model;

        public string Value
        {
            get => Model;
            set
            {
                if (Model != value)
                {
                    Model = value;
                    OnPropertyChanged();
                    OnDisplayMemberPropertyChanged();
                }
            }
        }

    }
}
