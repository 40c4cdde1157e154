/*
 * Builds property-editing view models from a model object by reflection. Each public property, or
 * each element of a collection property by index, becomes an ObjectPropertyPath. Values whose type
 * code is Object are expanded recursively one level deeper, and the results are flattened into one
 * list in which each parent is followed by its sub-items. CreateCollectionOpp gathers the paths
 * alone, and GetEnumDisplayAttribute lists an enum's values with their display names.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.Reflection;
using System.Linq;
using Sharp.Infra.Common;
using Sharp.Infra.ViewModelHelpers;


namespace Sharp.Infra.Services
{
    public static partial class Services
    {
        public static Tuple<Enum[], string[]> GetEnumDisplayAttribute(Enum enm)
        {
            // Find all options of enum
            var type = enm.GetType();
            type = Nullable.GetUnderlyingType(type) ?? type;

            var values = Enum.GetValues(type);

            var names = new List<string>();
            var items = new List<Enum>();
            // Values whose display name is null or empty are dropped from both lists together, so
            // names[i] always belongs to items[i].
            foreach (var o in values)
            {
                var name = EnumConverter.GetDisplay(o as Enum);
                // Exclude string null because it is forbiden by wpf converter ou displayMember
                if (name != null && name.Length > 0)
                {
                    names.Add(name);
                    items.Add(o as Enum);
                }
            }
            return new Tuple<Enum[], string[]>(items.ToArray(), names.ToArray());
        }

        private static void CreateItemVm(ObjectPropertyPath opp, HierarchicalPropItemViewModel parent, int level, System.Collections.IList items)
        {
            PropertyViewModel item;
            BindableCollection<HierarchicalPropItemViewModel> subItems = null;

            // Objects are expanded into their own properties
            if (opp.Value != null && Type.GetTypeCode(opp.Value.GetType()) == TypeCode.Object)
                subItems = CreateHitemVmCollection(opp.Value, parent, level + 1);

            // A top-level leaf becomes a plain property view model; anything nested or with
            // sub-items becomes a hierarchical item that records its level.
            if ((subItems == null || subItems.Count == 0) && level == 0)
                item = new PropertyViewModel(opp);
            else
            {
                var hitem = new HierarchicalPropItemViewModel(opp);
                if (subItems != null)
                    hitem.SubItems = subItems;
                hitem.Level = level;
                item = hitem;
            }

            // Items with no display member are not listed, though their sub-items still are.
            if (item.DisplayMember != null)
                items.Add(item);

            // Sub-items are appended right after their parent and take its category, so the flat
            // list reads depth first.
            if (subItems?.Count > 0)
                foreach (var sub in subItems)
                {
                    items.Add(sub);
                    sub.Category = item.Category;
                }
        }

        private static PropertyInfo[] GetPropertyList(object model, IEnumerable<string> propsList)
        {
            // With no name list, every public property of the model's runtime type is used;
            // otherwise the named properties are looked up in the given order.
            if (propsList == null)
                return model.GetType().GetProperties();

            var props = new PropertyInfo[propsList.Count()];
            var names = propsList.GetEnumerator();
            for (int i = 0; i < props.Length; i++)
            {
                names.MoveNext();
                props[i] = model.GetType().GetProperty(names.Current);
            }
            return props;
        }

        internal static bool IsCollectionProperty(PropertyInfo pi)
        {
            // String is excluded because it is enumerable over its characters but is edited as one
            // value.
            return pi.PropertyType != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(pi.PropertyType);
        }

        private static void CreateCollectionItemVm(object model, HierarchicalPropItemViewModel parent, int level, System.Collections.IList items, IEnumerable<string> propsList = null)
        {
            foreach (var pi in GetPropertyList(model, propsList))
            {
                if (IsCollectionProperty(pi))
                {
                    int index = 0;
                    // A null collection is treated as empty, and each element gets a path holding
                    // its index, starting at 0.
                    var e = ((pi.GetValue(model) as System.Collections.IEnumerable) ?? Array.Empty<object>()).GetEnumerator();
                    while (e.MoveNext())
                        CreateItemVm(new ObjectPropertyPath(model, pi.Name, index++), parent, level, items);
                }
                else
                    CreateItemVm(new ObjectPropertyPath(model, pi.Name), parent, level, items);
            }
        }

        /// <summary>
        /// Collects a path to each property, and to each element of a collection property by index.
        /// The same list is appended to and returned.
        /// </summary>
        public static IList<ObjectPropertyPath> CreateCollectionOpp(object model, IList<ObjectPropertyPath> oppList = null, IEnumerable<string> propsList = null)
        {
            // A new list is created only when none is passed; a passed list keeps its earlier
            // entries.
            if (oppList == null)
                oppList = new List<ObjectPropertyPath>();

            foreach (var pi in GetPropertyList(model, propsList))
            {
                if (IsCollectionProperty(pi))
                {
                    int index = 0;
                    var e = ((pi.GetValue(model) as System.Collections.IEnumerable) ?? Array.Empty<object>()).GetEnumerator();
                    while (e.MoveNext())
                        oppList.Add(new ObjectPropertyPath(model, pi.Name, index++));
                }
                else
                    oppList.Add(new ObjectPropertyPath(model, pi.Name));
            }
            return oppList;
        }

        private static BindableCollection<HierarchicalPropItemViewModel> CreateHitemVmCollection(object model, HierarchicalPropItemViewModel parent = null, int level = 0, IEnumerable<string> propsList = null)
        {
            var collection = new BindableCollection<HierarchicalPropItemViewModel>();
            CreateCollectionItemVm(model, parent, level, collection, propsList);
            return collection;
        }

        public static BindableCollection<PropertyViewModel> CreateItemVmArrayByProperties(object model, IEnumerable<string> propsList = null)
        {
            var collection = new BindableCollection<PropertyViewModel>();
            // Starts at level 0 with no parent, so leaves at this level become plain property view
            // models.
            CreateCollectionItemVm(model, null, 0, collection, propsList);
            return collection;
        }
    }
}
