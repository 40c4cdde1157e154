using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

namespace Infra.Type
{
    /// <summary>
    /// Keeps originalSource beside the visible items so Search and RestoreOriginalSource can
    /// rebuild the list after filtering. Only the methods declared here update both lists; the
    /// inherited Add, Insert and Remove change only the visible items.
    /// </summary>
    [Serializable]
    public class ExtendedBindingList<T> : BindingList<T>
    {
        #region Propriedades

        private string sortPropertyName;
        private readonly List<T> originalSource = new List<T>();
        private IEnumerable<string> searchPropertiesNames = null;
        private string currentTextToSearch;

        private ListSortDirection sortDirection;

        /// <summary>
        /// Retorna ou define a propriedade utilizada na última ordenação
        /// <para>Valor retornado é nulo caso não tenha sido feita ordenação alguma.</para>
        /// </summary>
        public string SortPropertyName
        {
            get { return sortPropertyName; }
            set { sortPropertyName = value; }
        }

        /// <summary>
        /// Retorna ou define a direção atual do último Sort
        /// </summary>
        public ListSortDirection SortDirection
        {
            get { return sortDirection; }
            set { sortDirection = value; }
        }

        /// <summary>
        /// Retorna o último indice desta lista
        /// </summary>
        public int LastIndex { get { return this.Count - 1; } }

        #endregion

        #region Construtores

        /// <summary>
        /// Inicia uma instância vazia.
        /// </summary>
        public ExtendedBindingList() { }

        /// <summary>
        /// Carrega uma instância a partir de uma lista.
        /// </summary>
        /// <param name="source"></param>
        public ExtendedBindingList(List<T> source)
            : base(source)
        {
            // The base constructor wraps the caller's list, so later Clear and refills change that
            // list too; originalSource is a separate list.
            this.originalSource.AddRange(source);
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Sobrecarga de Sort que ordena a lista pela propriedade indicada.
        /// </summary>
        /// <param name="propertyName">Propriedade na qual vai ser aplicada a ordenação.</param>
        /// <param name="direction">Direção desejada para ordenação</param>
        public void Sort(string propertyName, ListSortDirection direction)
        {
            // Notifications are off while reordering so bound controls get one reset at the end
            // instead of one event per item.
            this.RaiseListChangedEvents = false;
            Sort(propertyName, direction, 0);
            this.RaiseListChangedEvents = true;
            ResetBindings();
        }

        /// <summary>
        /// Ordena a lista pela propriedade indicada.
        /// - Caso seja chamado com a mesma propriedade da ordenação anterior então efetua a ordenação de
        /// modo inverso da ordenação anterior.
        /// </summary>
        /// <param name="propertyName">Propriedade na qual vai ser aplicada a ordenação.</param>
        public void Sort(string propertyName)
        {
            this.RaiseListChangedEvents = false;
            Sort(propertyName, 0);
            this.RaiseListChangedEvents = true;
            ResetBindings();
        }

        /// <summary>
        /// Ordena a lista pela propriedade indicada.
        /// - Caso seja chamado com a mesma propriedade da ordenação anterior então efetua a ordenação de
        /// modo inverso da ordenação anterior.
        /// </summary>
        /// <param name="propertyName">Propriedade na qual vai ser aplicada a ordenação.</param>
        /// <param name="ignorable">Numero de itens com a posição final que não serão perturbados</param>
        public void Sort(string propertyName, int ignorable)
        {
            // The same property flips the direction; a new property, including the first sort,
            // starts ascending.
            if (propertyName == sortPropertyName)
                sortDirection = sortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            else
                sortDirection = ListSortDirection.Ascending;

            sortPropertyName = propertyName;

            // The last ignorable items stay at the end in their order. Example: Count 5 and
            // ignorable 2 sort the first 3 and append items 4 and 5.
            var toSort = this.Take(this.Count - ignorable).ToList();
            // This query is deferred and reads the current items, so it must be consumed before
            // reload clears them.
            var toNotSort = ignorable > 0 ? this.Reverse().Take(ignorable) : null;

            var type = typeof(T);
            // propertyName must name a public property of T whose values are mutually comparable.
            // OrderBy is stable, so equal values keep their previous order.
            var property = type.GetProperty(propertyName);
            var sortedList = sortDirection == ListSortDirection.Ascending ? toSort.OrderBy(c => property.GetValue(c, null)).ToList() :
                                                                            toSort.OrderByDescending(c => property.GetValue(c, null)).ToList();

            if (toNotSort != null)
                sortedList.AddRange(toNotSort.Reverse());

            this.reload(sortedList);
        }

        /// <summary>
        /// Ordena a lista pela propriedade indicada na direção indicada.
        /// </summary>
        /// <param name="propertyName">Propriedade na qual vai ser aplicada a ordenação.</param>
        /// <param name="direction">Direção desejada para ordenação</param>
        /// <param name="ignorable">Numero de itens com a posição final que não serão perturbados</param>
        public void Sort(string propertyName, ListSortDirection direction, int ignorable)
        {
            // Sets the direction explicitly, so a later Sort(name) on the same property flips from
            // it.
            sortDirection = direction;

            sortPropertyName = propertyName;

            var toSort = this.Take(this.Count - ignorable).ToList();
            var toNotSort = ignorable > 0 ? this.Reverse().Take(ignorable) : null;

            var type = typeof(T);
            var property = type.GetProperty(propertyName);
            var sortedList = sortDirection == ListSortDirection.Ascending ? toSort.OrderBy(c => property.GetValue(c, null)).ToList() :
                                                                            toSort.OrderByDescending(c => property.GetValue(c, null)).ToList();

            if (toNotSort != null)
                sortedList.AddRange(toNotSort.Reverse());

            this.reload(sortedList);
        }

        /// <summary>
        /// Retorna a lista ao estado de inciar sem nenhuma alteração.
        /// </summary>
        public void RestoreOriginalSource()
        {
            // Shows every item in insertion order again; SortPropertyName and SortDirection are
            // left unchanged.
            reload(originalSource);
        }

        /// <summary>
        /// Busca um valor na lista em todas as propriedades
        /// </summary>
        /// <param name="textToSearch">Texto a ser pesquisado</param>
        public void Search(string textToSearch)
        {
            Search(textToSearch, 0);
        }

        /// <summary>
        /// Busca um valor na lista na propriedade indicada
        /// </summary>
        /// <param name="propertyName">Nome da propriedade a ser pesquisada</param>
        /// <param name="textToSearch">Texto a ser pesquisado</param>
        public void Search(string propertyName, string textToSearch)
        {
            Search(new List<string>() { propertyName }, textToSearch, 0);
        }

        /// <summary>
        /// Busca um texto na lista de acordo com o nome das propriedades
        /// </summary>
        /// <param name="propertiesNames">Nomes da propriedades a serem pesquisadas</param>
        /// <param name="textToSearch">Texto a ser pesquisado</param>
        public void Search(IEnumerable<string> propertiesNames, string textToSearch)
        {
            Search(propertiesNames, textToSearch, 0);
        }

        /// <summary>
        /// Busca um texto na lista em todas as propriedades
        /// </summary>
        /// <param name="textToSearch">Texto a ser pesquisado</param>
        /// <param name="ignorable">Numero de itens com a posição final que não serão perturbados</param>
        public void Search(string textToSearch, int ignorable)
        {
            this.RaiseListChangedEvents = false;

            // No property filter, so compare looks at every public property.
            this.searchPropertiesNames = null;

            // Blank or null text shows all items and stores the text, so the next search starts
            // from originalSource.
            if (textToSearch == null || textToSearch.Trim().Length == 0)
            {
                this.currentTextToSearch = textToSearch;
                restoreOriginalSource();

                this.RaiseListChangedEvents = true;
                ResetBindings();
            }
            else
            {
                // compare uppercases property values too, which makes the match case-insensitive.
                textToSearch = textToSearch.Trim().ToUpper();

                List<T> toSearch;
                List<T> toNotSearch;

                //Se o texto mudou e não estão alinhados então pega o source original
                if (string.IsNullOrEmpty(currentTextToSearch) || !textToSearch.StartsWith(currentTextToSearch))
                {
                    // Otherwise the new text extends the previous one (for example "AB" after
                    // "A"), so every match is already visible and only the visible items are
                    // filtered.
                    toSearch = this.originalSource.Take(originalSource.Count - ignorable).ToList();
                    // ignorable must not exceed the item count, or GetRange throws.
                    toNotSearch = ignorable > 0 ? this.originalSource.GetRange(originalSource.Count - ignorable, ignorable) : new List<T>();
                }
                else
                {
                    toSearch = this.Take(this.Count - ignorable).ToList();
                    toNotSearch = ignorable > 0 ? this.ToList().GetRange(this.Count - ignorable, ignorable) : new List<T>();
                }

                // Must be set before filtering because compare reads this field.
                currentTextToSearch = textToSearch;

                var result = toSearch.Where(compare).ToList();

                if (toNotSearch.Any())
                {
                    result.AddRange(toNotSearch);
                }

                reload(result);

                this.RaiseListChangedEvents = true;
                ResetBindings();
            }
        }

        /// <summary>
        /// Busca um texto na lista de acordo com o nome das propriedades
        /// </summary>
        /// <param name="propertiesNames">Nomes da propriedades a serem pesquisadas</param>
        /// <param name="textToSearch">Texto a ser pesquisado</param>
        /// <param name="ignorable">Numero de itens com a posição final que não serão perturbados</param>
        public void Search(IEnumerable<string> propertiesNames, string textToSearch, int ignorable)
        {
            this.RaiseListChangedEvents = false;

            // compare reads this filter.
            this.searchPropertiesNames = propertiesNames;

            if (textToSearch == null || textToSearch.Trim().Length == 0)
            {
                this.currentTextToSearch = textToSearch;
                restoreOriginalSource();

                this.RaiseListChangedEvents = true;
                ResetBindings();
            }
            else
            {
                textToSearch = textToSearch.Trim().ToUpper();

                List<T> toSearch;
                List<T> toNotSearch;

                //Se o texto mudou e não estão alinhados então pega o source original
                if (string.IsNullOrEmpty(currentTextToSearch) || !textToSearch.StartsWith(currentTextToSearch))
                {
                    toSearch = this.originalSource.Take(originalSource.Count - ignorable).ToList();
                    toNotSearch = ignorable > 0 ? this.originalSource.GetRange(originalSource.Count - ignorable, ignorable) : new List<T>();
                }
                else
                {
                    toSearch = this.Take(this.Count - ignorable).ToList();
                    toNotSearch = ignorable > 0 ? this.ToList().GetRange(this.Count - ignorable, ignorable) : new List<T>();
                }

                currentTextToSearch = textToSearch;

                var result = toSearch.Where(compare).ToList();

                if (toNotSearch.Any())
                {
                    result.AddRange(toNotSearch);
                }

                reload(result);

                this.RaiseListChangedEvents = true;
                ResetBindings();

                // Cleared after the search so later Find calls look at every property, and so the
                // next search starts from originalSource: the visible items match only these
                // properties.
                searchPropertiesNames = null;
                currentTextToSearch = null;
            }
        }

        /// <summary>
        /// Remove os items atuais e coloca um novo conjunto.
        /// </summary>
        /// <param name="items"></param>
        public void Replace(IEnumerable<T> items)
        {
            // items is enumerated twice, so it must be re-enumerable, such as a list rather than a
            // one-shot query.
            bool restore = this.RaiseListChangedEvents;

            // Cleared while the caller's notification setting still applies, so bound controls may
            // see a reset here.
            this.Clear();

            RaiseListChangedEvents = false;

            foreach (T item in items)
                base.Add(item);

            originalSource.Clear();
            originalSource.AddRange(items);

            this.RaiseListChangedEvents = restore;

            ResetBindings();
        }

        /// <summary>
        /// Adiciona uma lista de itens no final da listagem.
        /// </summary>
        /// <param name="items"></param>
        public void Add(List<T> items)
        {
            // Each base.Add raises its own ItemAdded event while notifications are on.
            foreach (T item in items)
                base.Add(item);

            originalSource.AddRange(items);
        }

        /// <summary>
        /// Adiciona um item no final da listagem.
        /// </summary>
        /// <param name="item"></param>
        public void AddItem(T item)
        {
            base.Add(item);
            originalSource.Add(item);
        }

        /// <summary>
        /// Insere em uma determinada posição.
        /// </summary>
        /// <param name="index">posição</param>
        /// <param name="item">item na ser adicionado</param>
        public void InsertNewItem(int index, T item)
        {
            // The same index is used in both lists. After a search or sort they differ, so the
            // index must be valid for both and can place the item differently in each.
            base.Insert(index, item);
            originalSource.Insert(index, item);
        }
        /// <summary>
        /// Remove um item.
        /// </summary>
        /// <param name="item">item</param>
        public void RemoveItem(T item)
        {
            // Removes only the first equal occurrence from each list.
            base.Remove(item);
            originalSource.Remove(item);
        }

        /// <summary>
        /// Remove items.
        /// </summary>
        /// <param name="itens">itens</param>
        public void RemoveItens(IEnumerable<T> itens)
        {
            foreach (T item in itens)
            {
                base.Remove(item);
                originalSource.Remove(item);
            }
        }

        /// <summary>
        /// Zera as duas instâncias, a de BindingList e a instância de artificio de busca e ordenação.
        /// </summary>
        public void ClearAll()
        {
            this.Clear();
            this.originalSource.Clear();
        }

        /// <summary>
        /// Método para emular o IndexOf, porém, com busca por texto.
        /// </summary>
        /// <param name="textToSearch">Texto a ser pesquisado</param>
        /// <param name="initialPosition">Posição na qual vai iniciar a busca.</param>
        /// <returns>Se encontrar, retorna a posição absoluta.</returns>
        public int Find(string textToSearch, int initialPosition)
        {
            // Returns -1 for blank text.
            if (textToSearch == null || textToSearch.Trim().Length == 0) return -1;

            textToSearch = textToSearch.Trim().ToUpper();

            // The search starts after initialPosition, so pass -1 to start at the first item. Only
            // a start at or beyond Count wraps to 0; a start at the last index finds nothing.
            int pos = initialPosition + 1;
            if (pos > this.Count) pos = 0;

            IEnumerable<T> origem = this.Skip(pos);
            // compare reads Find's text while Find runs; the search's text is put back after it.
            var textoDaBusca = currentTextToSearch;
            currentTextToSearch = textToSearch;
            var result = origem.Where(c => compare(c)).ToList();
            currentTextToSearch = textoDaBusca;

            // IndexOf returns the first equal item, which can precede the match when duplicates
            // exist.
            return result.Any() ? this.IndexOf(result.First()) : -1;
        }

        /// <summary>
        /// Uses the caller's notification setting. An exception leaves a partly filled list.
        /// </summary>
        void restoreOriginalSource()
        {
            try
            {
                this.Clear();

                foreach (T item in originalSource)
                    base.Add(item);
            }
            catch
            {
                //ignora base vazia
            }
        }

        /// <summary>
        /// Saves and restores the notification flag so callers that disabled it get no reset here,
        /// only their own final one.
        /// </summary>
        void reload(List<T> source)
        {
            bool restore = this.RaiseListChangedEvents;

            this.RaiseListChangedEvents = false;

            this.Clear();

            foreach (T item in source)
                base.Add(item);

            this.RaiseListChangedEvents = restore;

            ResetBindings();
        }

        /// <summary>
        /// Matches when any selected property's text contains currentTextToSearch. A name in the
        /// filter that T lacks is ignored, and any exception counts as no match.
        /// </summary>
        private bool compare(T c)
        {
            try
            {
                var type = typeof(T);

                var properties = searchPropertiesNames != null && searchPropertiesNames.Any() ? type.GetProperties().Where(p => searchPropertiesNames.Contains(p.Name)) : type.GetProperties();

                foreach (var property in properties)
                {
                    //Exclusão da propriedade 'Tag'.
                    if (property.Name == "Tag")
                    {
                        continue;
                    }

                    //exclusão de propriedades com índice.
                    if (property.GetIndexParameters().Length != 0)
                    {
                        continue;
                    }

                    // Convert.ToString uses the current culture, so numbers and dates match in
                    // their local format, for example "1,5".
                    if (toString(property.GetValue(c, null)).ToUpper().Contains(currentTextToSearch))
                        return true;
                }
            }
            catch
            {
                //ignora erro de comparação
            }

            return false;

            string toString(object value)
            {
                // A null value becomes empty and never contains non-blank text.
                if (value == null) return "";

                try
                {
                    return Convert.ToString(value);
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }

        #endregion
    }
}
