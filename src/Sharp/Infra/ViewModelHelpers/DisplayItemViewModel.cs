/*
 * Pairs a model object, fixed at construction, with a notifying display string that views bind to.
 * RefreshDisplay raises a DisplayMember change without assigning it, so views reread the label
 * even when it was not set through the property.
 */
using System.ComponentModel.DataAnnotations;
using Sharp.Infra.Common;

namespace Sharp.Infra.ViewModelHelpers
{
    public class DisplayItemViewModel : BindableBase, IDisplayableMember, IItemViewModel
    {
        protected string _displayMember;


        private readonly object _model;



        protected DisplayItemViewModel(object model)
        {
            _model = model;
        }

        public DisplayItemViewModel(object model, string displayMember)
        {
            _model = model;
            _displayMember = displayMember;

        }




        public virtual string DisplayMember
        {
            get { return _displayMember; }

            set { SetProperty(ref _displayMember, value); }
        }

        public virtual object Model
        {
            get { return _model; }
        }

        public virtual void RefreshDisplay()
        {
            OnPropertyChanged("DisplayMember");
        }
    }
}
