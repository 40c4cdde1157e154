/*
 * Keeps a list of view models in step with the model list it wraps, one view model per model and
 * in the same order. The constructors and the Model setter rebuild every view model through NewVm,
 * while Add, Remove, Insert, RemoveAt and Clear apply each change to both lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Sharp.Infra.Common;


namespace Sharp.Infra.ViewModelHelpers
{
    public abstract class ViewModelCollection<Tvm, Tl, Tm> : BindableCollection<Tvm>, IBindableCollection<Tvm> where Tvm : BaseViewModel<Tm> where Tl : IList<Tm>
    {
        IList<Tm> _modelList;

        protected abstract Tvm NewVm(Tm model);

        public ViewModelCollection(Tl col)
        {
            _modelList = col;
            // NewVm runs here, inside the base constructor, before the deriving class's
            // constructor body.
            SyncVmList();
        }

        public ViewModelCollection(IList<Tm> range)
        {
            _modelList = range;
            SyncVmList();
        }

        private void SyncVmList()
        {
            base.Clear();
            foreach (var m in _modelList)
                base.Add(NewVm(m));
        }

        private void SyncMList()
        {
            _modelList.Clear();
            foreach (var vm in Items)
                _modelList.Add(vm.Model);
        }

        public IList<Tm> Model
        {
            get => _modelList;
            set
            {
                _modelList = value;
                SyncVmList();
            }
        }

        public void Add(Tvm item)
        {
            // Duplicates in either list are rejected before anything changes; when CanAdd refuses,
            // the item is left out without an error.
            if (_modelList.Contains(item.Model))
                throw new ArgumentException("Unsync lists: the model list already have the item");
            if (Contains(item))
                throw new ArgumentException("Unsync lists: the viewmodel list already have the item");
            if (!CanAdd())
                return;

            _modelList.Add(item.Model);
            base.Add(item);
        }


        public bool Remove(Tvm item)
        {
            var removedFromModels = _modelList.Remove(item.Model); // Retorna valor indicando sucesso ou falha
            var removedFromViewModels = base.Remove(item);
            // Both removals have already run when a mismatch is found, so the exception comes
            // after one list has changed.
            if (removedFromModels != removedFromViewModels)
            {
                if (removedFromModels)
                    throw new ArgumentException("Unsync lists: the viewmodel list haven't the item");
                throw new ArgumentException("Unsync lists: the model list haven't the item");
            }

            return removedFromModels;
        }

        public void Insert(int index, Tvm newItem)
        {
            if (!CanAdd())
                return;

            index = FixIndex(index);
            _modelList.Insert(index, newItem.Model);
            InsertItem(index, newItem);
        }

        public void RemoveAt(int index)
        {
            index = FixIndex(index);
            _modelList.RemoveAt(index);
            base.RemoveAt(index);
        }

        /// <summary>
        /// Declared with new, so a call through a reference typed as the base collection clears
        /// only the view models.
        /// </summary>
        public new void Clear()
        {
            _modelList.Clear();
            base.Clear();
        }

        public bool CanAdd()
        {
            if (_modelList is List<Tm>)
            {
                // For a List, a capacity of 0 means no limit; otherwise the capacity is the limit,
                // so a List created with capacity 4 takes at most 4 items here.
                if ((_modelList as List<Tm>).Capacity <= 0)
                    return true;
                return (_modelList as List<Tm>).Capacity > _modelList.Count;
            }

            return true;
        }

        public void Update()
        {
            SyncVmList();
        }

        public void Move(int oldIndex, int newIndex)
        {
            // The move is made on the model list and then every view model is rebuilt, so existing
            // view model instances are replaced.
            var item = Model[oldIndex];
            Model.RemoveAt(oldIndex);
            Model.Insert(newIndex, item);
            SyncVmList();
        }
    }
}
