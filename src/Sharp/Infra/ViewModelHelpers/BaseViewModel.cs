/*
 * Base for view models that wrap one model value, with a DisplayMember text for lists and helpers
 * that raise its change notification when a property affecting the display changes. Equality
 * compares the runtime type and the model, so two wrappers of equal models are equal.
 */
using System;
using System.Runtime.CompilerServices;
using Sharp.Infra.Common;


namespace Sharp.Infra.ViewModelHelpers
{
    /// <summary>
    /// This base class is useful for view model errors that not directly implements a property
    /// The subclass must call OnDisplayMemberPropertyChanged on setters
    /// </summary>
    public abstract class BaseViewModel<T> : BindableBase, IDisplayableMember
    {
        private T _model;

        public BaseViewModel(T model)
        {
            _model = model;
        }

        public BaseViewModel()
        {
        }

        public virtual T Model
        {
            get => _model;
            set => SetProperty(ref _model, value);
        }

        public abstract string DisplayMember { get; }


        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (GetType() != obj.GetType())
                return false;

            // A view model whose model is null equals nothing, itself included.
            if (Model == null)
                return false;

            return Model.Equals((((BaseViewModel<T>) obj).Model));
        }

        public override int GetHashCode()
        {
            return Model.GetHashCode();
        }

        public static bool operator ==(BaseViewModel<T> lhs, BaseViewModel<T> rhs)
        {
            // Two null references are equal; a null left side against a non-null right side is
            // not.
            if (lhs is null)
                if (rhs is null)
                    return true;
                else
                    return false;

            return lhs.Equals(rhs);
        }

        public static bool operator !=(BaseViewModel<T> lhs, BaseViewModel<T> rhs)
        {
            return !(lhs == rhs);
        }
        
        protected void OnDisplayMemberPropertyChanged()
        {
            OnPropertyChanged(nameof(DisplayMember));
        }

        /// <summary>
        /// Raises the notification for the calling property and then for DisplayMember, so a
        /// display bound under either name refreshes.
        /// </summary>
        protected void OnDisplayPropertyChanged([CallerMemberName] string propertyName = null)
        {
            //Must use OnPropertyChanged because the user may has used diferent name for
            //DisplayMember
            OnPropertyChanged(propertyName);
            OnDisplayMemberPropertyChanged();
        }

        protected bool SetDisplayProperty<T2>(ref T2 storage, T2 value, [CallerMemberName] string propertyName = null)
        {
            // DisplayMember is announced only when SetProperty reports that the value changed.
            var changed = SetProperty(ref storage, value, propertyName);
            if (changed)
                OnDisplayMemberPropertyChanged();
            return changed;
        }

        public virtual void RefreshDisplay()
        {
            OnDisplayMemberPropertyChanged();
        }
    }
}
