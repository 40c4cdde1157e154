/*
 * Display item carrying a string Value that raises a change notification through SetProperty when
 * set. The constructors fill the field directly, so construction raises none. The protected
 * constructor leaves both the label and the value null.
 */
namespace Sharp.Infra.ViewModelHelpers
{
    public class ValueItemViewModel : DisplayItemViewModel, IValueItemVm
    {

        protected string _value;

        public virtual string Value
        {
            get { return _value; }
            set { SetProperty(ref _value, value); }
        }

        protected ValueItemViewModel(object model) : base(model)
        {
        }



        public ValueItemViewModel(object model, string displayMember, string value) : base(model, displayMember)
        {
            _value = value;
        }

        public ValueItemViewModel(string displayMember, string value) : base(null, displayMember)
        {
            _value = value;
        }





    }
}
