/*
 * Keeps a back/forward history of the screens shown in an INavigable host, storing only each
 * screen's type. Assigning Content records an entry, while Previus and Next move along the history
 * and build a fresh instance from the stored type's parameterless constructor, so earlier screen
 * state is not restored. Initialize must run first.
 */
using System;
using System.Collections.Generic;

namespace Sharp.Infra.View {
    public class ContentNavigator {
        private INavigable _navigable;
        private List<Type> _items = new List<Type>();
        /// <summary>
        /// -1 marks an empty history.
        /// </summary>
        private int _index = -1;

        public ContentNavigator() {
        }
        public void Initialize(INavigable navigable) {
            _navigable = navigable;
        }
        public object Content {
            get => _navigable.Content;
            set {
                _navigable.Content = value;
                // A new screen takes the slot after the current one and overwrites any entry
                // already there; the entries after it are dropped.
                _index++;
                if (_index == _items.Count)
                    _items.Add(value.GetType());
                else _items[_index] = value.GetType();
                // Example: with history [A,B,C] at index 0, assigning D gives [A,D].
                _items.RemoveRange(_index + 1, _items.Count - _index - 1);
                _navigable.NextEnable = false;
                _navigable.PrevEnable = _index > 0;
            }
        }
        /// <summary>
        /// Expects an earlier entry to exist, which PrevEnable reports.
        /// </summary>
        public void Previus() {
            _index--;
            var vm = _items[_index];
            _navigable.Content = Activator.CreateInstance(vm);
            if (_index == 0)
                _navigable.PrevEnable = false;
            _navigable.NextEnable = true;
        }
        public void Next() {
            _index++;
            var vm = _items[_index];
            _navigable.Content = Activator.CreateInstance(vm);
            if (_index == _items.Count - 1)
                _navigable.NextEnable = false;
            _navigable.PrevEnable = true;
        }
    }
}
