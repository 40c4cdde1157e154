/*
 * Property view model that can hold child items and a settable Level, for tree displays. Assigning
 * SubItems makes this item the Parent of every child then in the collection; children added to the
 * collection later do not go through this setter.
 */
using System.ComponentModel.DataAnnotations;

using Sharp.Infra.Common;



namespace Sharp.Infra.ViewModelHelpers
{
    public class HierarchicalPropItemViewModel : PropertyViewModel

    {
        protected BindableCollection<HierarchicalPropItemViewModel> _subItems;


        /// <summary>
        /// Runs PropertyViewModel's attribute-reading constructor, which the other constructor here
        /// skips.
        /// </summary>
        public HierarchicalPropItemViewModel(ObjectPropertyPath opp) : base(opp)
        {


        }

        public HierarchicalPropItemViewModel(ObjectPropertyPath opp, string displayMember, string category = null, string value = null) : base(opp, displayMember, category, value)
        {



        }



        public BindableCollection<HierarchicalPropItemViewModel> SubItems
        {
            get
            {
                return _subItems;

            }
            set
            {
                _subItems = value;

                foreach (var s in _subItems)
                {
                    s.Parent = this;
                }


            }
        }

        public new HierarchicalPropItemViewModel Parent { set; get; }

        public override int Level { get; set; }


    }
}
