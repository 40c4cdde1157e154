/*
 * Extends ValueItemViewModel with a Category string set by a constructor or the setter. The setter
 * assigns the field without raising a change notification, unlike Value.
 */
namespace Sharp.Infra.ViewModelHelpers
{
    public class CategoricalValueItemViewModel : ValueItemViewModel
    {
        string _category;

        /// <summary>
        /// Arguments reach the base in the order model, displayMember, value; the category is kept
        /// here.
        /// </summary>
        public CategoricalValueItemViewModel(object model, string displayMember, string value, string category) : base(model, displayMember, value)
        {
            _category = category;
        }

        protected CategoricalValueItemViewModel(string displayMember, string value, string category) : base(null, displayMember, value)
        {
            _category = category;
        }

        /// <summary>
        /// Leaves the category null.
        /// </summary>
        protected CategoricalValueItemViewModel(object model) : base(model)
        {
        }

        public virtual string Category
        {
            get { return _category; }

            set { _category = value; }
        }
    }





}
