/*
 * Supplies change-notification helpers for bindable objects and a collection type for UI lists.
 * BindableBase raises PropertyChanged only when a setter really changes a value, either in a
 * backing field or, through reflection, in a same-named property of another object.
 * BindableCollection extends ObservableCollection with negative indices counted from the end, a
 * bulk add, and an Update that brings its items in line with a target list while leaving surviving
 * items where they are.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Sharp.Infra.Common
{
    public class BindableBase : INotifyPropertyChanged
    {
        /// <summary>
        /// Multicast event for property change notifications.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Equality is tested with object.Equals, so two nulls count as unchanged. The return value
        /// tells the caller whether the store and the notification happened.
        /// </summary>
        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string? propertyName = null)
        {
            if (object.Equals(storage, value))
                return false;
            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// propertyName defaults to the calling member, so obj must expose a public property of
        /// that same name. The change event is raised on this object, not on obj.
        /// </summary>
        protected bool SetProperty<T>(object obj, T newValue, [CallerMemberName] string? propertyName = null)
        {
            var property = obj.GetType().GetProperty(propertyName!);
            if (object.Equals(property!.GetValue(obj), newValue))
                return false;

            property!.SetValue(obj, newValue);
            OnPropertyChanged(propertyName);
            return true;
        }

        protected void OnPropertyChanged([CallerMemberName] string? propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public class BindableCollection<T> : ObservableCollection<T>, IBindableCollection<T>
    {
        public BindableCollection() : base() { }
        public BindableCollection(IEnumerable<T> collection) : base(collection) { }
        public BindableCollection(List<T> list) : base(list) { }

        /// <summary>
        /// Negative indices count back from the end. Example: with Count 5, -1 maps to 4 and -5
        /// maps to 0. Anything below -Count stays negative and the base collection rejects it.
        /// </summary>
        protected int FixIndex(int index)
        {
            if (index >= 0)
                return index;

            return Count + index;
        }

        /// <summary>
        /// Items are added one by one, so a CollectionChanged notification fires for each item.
        /// </summary>
        public void AddRange(IEnumerable<T> collection)
        {
            foreach(var item in collection)
                base.Add(item);
        }

        /// <summary>
        /// This indexer hides the base one, so negative indices only work through a
        /// BindableCollection-typed reference. Access through IList or ObservableCollection uses
        /// the base indexer unchanged.
        /// </summary>
        new public T this[int index]
        {
            get => base[FixIndex(index)];
            set => base[FixIndex(index)] = value;
        }

        public virtual new void Insert(int index, T newItem)
        {
            base.Insert(FixIndex(index), newItem);
        }

        public virtual new void RemoveAt(int index)
        {
            base.RemoveAt(FixIndex(index));
        }

        public void Update(IEnumerable<T> collection)
        {
            IList<T> list;
            // An IList is used as given. Any other sequence is copied once, because Update(IList)
            // scans it repeatedly with IndexOf.
            if (collection is IList<T> collectionList)
            {
                list = collectionList;
            }
            else
            {
                list = new List<T>(collection);
            }

            Update(list);
        }

        public void Update(IList<T> list)
        {
            // Removal walks from the end so removing an item never shifts the indices still to be
            // visited. Example: items [a,b,c] with list [c,d] drop b, then a, and then d is
            // appended, giving [c,d]. Surviving items are not reordered to match the list, and
            // duplicates in the list are added only once.
            for (int index = Count - 1; index >= 0; index--)
            {
                if (list.IndexOf(this[index]) == -1)
                {
                    RemoveItem(index);
                }
            }

            foreach (var item in list)
            {
                if (base.IndexOf(item) == -1)
                {
                    base.Add(item);
                }
            }
        }
    }
}
