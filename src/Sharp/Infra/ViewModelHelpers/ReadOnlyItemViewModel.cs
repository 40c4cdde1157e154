/*
 * Display-only item whose Value is fixed at construction: its setter discards writes, so a two-way
 * binding cannot change it. Category and DisplayMember are plain auto-properties that raise no
 * notifications. RefreshDisplay raises changes for DisplayMember and Value so bound views reread
 * both.
 */
using System.ComponentModel;
using System.Windows.Data;
using Sharp.Infra.Common;

namespace Sharp.Infra.ViewModelHelpers
{
    public class ReadOnlyItemViewModel : BindableBase, IValueItemVm, IItemViewModel, IHierarchicalItemVm

    {
        #region Variables
        protected string _value;
        IValueConverter _converter;
        #endregion
        #region IHierarchicalItemViewModel


        public string Category { get; set; }

        public string DisplayMember { get; set; }

        
        /// <summary>
        /// Always reports level 0 and ignores writes.
        /// </summary>
        public virtual int Level { get => 0; set { } }

        public string Value
        {
            get
            {
                return _value;
            }

            set { }
        }

        public ReadOnlyItemViewModel(object model, string value, string displayMember, string category = null)
        {
            Model = model;
            _value = value;
            DisplayMember = displayMember;

            Category = category;
        }
        #endregion
        #region IItemViewModel Members
        public object Model { get; }

        public void RefreshDisplay()
        {
            OnPropertyChanged("DisplayMember");
            OnPropertyChanged("Value");
        }
        #endregion
    }


}
