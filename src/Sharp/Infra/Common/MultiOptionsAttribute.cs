/*
 * Provides a list of selectable options for UI. The options come from one of four sources: a
 * static method, IValueDisplayable items, an enum type, or plain strings, each paired with initial
 * selection flags. Constructors only store the source as a tuple in _options. The first read of
 * Options dispatches on the tuple's type in Initialize and replaces _options with the built
 * OptionSelectableDTO array, so later reads reuse it. Most sources pass through
 * InitializeAsValuesAndStrings, which zips values, display strings and flags together. A
 * MaxSelected of -1 resolves to the option count on first read.
 */
using Sharp.Infra.Common.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using static Sharp.Infra.Services.Services;
using System.Windows.Controls;

namespace Sharp.Infra.Common
{
    public class MultiOptionsAttribute : System.ComponentModel.DataAnnotations.ValidationAttribute, IOptionsAttribute
    {
        protected int _maxSelected;
        protected object _options;
        public MultiOptionsAttribute(Type type, string staticMethodName, int maxSelected = 1)
        {
            _options = new Tuple<Type, string>(type, staticMethodName);
            MaxSelected = maxSelected;
        }

        public MultiOptionsAttribute(object options, bool[] isSelected = null, int maxSelected = 1)
        {
            // options arrives as object and is cast with as, so the stored tuple always has the
            // IValueDisplayable shape that Initialize tests for.
            _options = new Tuple<IEnumerable<Common.IValueDisplayable>, IEnumerable<bool>>(options as IEnumerable<Common.IValueDisplayable>, isSelected);
            MaxSelected = maxSelected;
        }

        protected MultiOptionsAttribute(Type enumType, bool[] isSelected, int maxSelected = 1)
        {
            _options = new Tuple<Type, IEnumerable<bool>>(enumType, isSelected);
            MaxSelected = maxSelected;
        }

        public MultiOptionsAttribute(IEnumerable<string> options, bool[] isSelected, int maxSelected = 1)
        {
            _options = new Tuple<IEnumerable<string>, IEnumerable<bool>>(options, isSelected);
            MaxSelected = maxSelected;
        }

        protected IEnumerable<OptionSelectableDTO> InitializeAsValuesAndStrings(IEnumerable<object> values, IEnumerable<string> options, IEnumerable<bool> isSelected)
        {
            var optionsIterator = options.GetEnumerator();
            var valuesIterator = values.GetEnumerator();
            var isSelectedIterator = isSelected.GetEnumerator();

            var list = new List<OptionSelectableDTO>();
            // Values step first, and the others only while values last, so a display string is
            // never read past the last value; options and isSelected step together with &.
            // hasValue keeps a value taken in the round where the others ran out.
            bool hasValue;
            while ((hasValue = valuesIterator.MoveNext()) && optionsIterator.MoveNext() & isSelectedIterator.MoveNext())
            {
                list.Add(new OptionSelectableDTO(valuesIterator.Current, optionsIterator.Current, isSelectedIterator.Current));
            }

            // Fails when values outlast the other two. Example: with 3 values and 2 strings, the
            // third round takes a value, options fails to advance, and the error follows. Extra
            // display strings are not checked, since they are never stepped past the last value.
            if (hasValue || valuesIterator.MoveNext())
                throw new ArgumentException($"Iterator de valor maior que os outros ({values})");

            // Flags longer than the values are rejected here as well.
            if (isSelectedIterator.MoveNext())
                throw new ArgumentException($"Iterator de valor maior que os outros ({values})");

            return list.ToArray();
        }

        protected IEnumerable<OptionSelectableDTO> InitializeAsEnum(Type enumType, IEnumerable<bool> isSelected)
        {
            // Nullable enum types are unwrapped so that a property typed as, for example, MyEnum?
            // still lists MyEnum's members.
            var enumValues = Enum.GetValues(Nullable.GetUnderlyingType(enumType) ?? enumType).GetEnumerator();

            // Values and Strings share one enumerator. Values advances it, and Strings reads its
            // Current without advancing. Because values step first, each string is the display
            // text of the value just taken. Strings never ends on its own and relies on the zip
            // loop to stop.
            IEnumerable<object> Values()
            {
                while (enumValues.MoveNext()) yield return enumValues.Current;
            }

            IEnumerable<string> Strings()
            {
                while (enumValues.Current is not null) yield return ((Enum)enumValues.Current).GetDisplay();
            }
            return InitializeAsValuesAndStrings(Values(), Strings(), isSelected);
        }

        protected IEnumerable<OptionSelectableDTO> InitializeAsStrings(IEnumerable<string> options, IEnumerable<bool> isSelected)
        {
            // String options get their zero-based positions as boxed int values. options.Count()
            // is re-evaluated at each step.
            IEnumerable<object> Positions()
            {
                int n = 0;
                while (n < options.Count()) yield return n++;
            }
            return InitializeAsValuesAndStrings(Positions(), options, isSelected);
        }

        protected IEnumerable<OptionSelectableDTO> InitializeIValueOptions(IEnumerable<Common.IValueDisplayable> options, IEnumerable<bool> isSelected)
        {
            static IEnumerable<object> Values(IEnumerator<Common.IValueDisplayable> ent)
            {
                while (ent.MoveNext()) yield return ent.Current.Value;
            }
            static IEnumerable<string> Strings(IEnumerator<Common.IValueDisplayable> ent)
            {
                while (ent.Current is not null) yield return ent.Current.DisplayMember;
            }
            var ent = options.GetEnumerator();

            // The same shared-enumerator scheme as the enum case. When no flags are given, each
            // option starts unselected through one false per option.
            return InitializeAsValuesAndStrings(Values(ent), Strings(ent), isSelected ?? options.Select(o => false));
        }

        protected IEnumerable<OptionSelectableDTO> InitializeAsStaticMethod(Type type, string staticMethodName)
        {
            // The method is looked up without binding flags and invoked with no target and no
            // arguments, so it must be public, static and parameterless. Its result is used as is,
            // with no length checks.
            var options = type.GetMethod(staticMethodName).Invoke(null, null);
            if (options is IEnumerable<OptionSelectableDTO>)
                return options as IEnumerable<OptionSelectableDTO>;
            throw new ArgumentException("O argumento *options* não é do tipo válido.");
        }

        protected IEnumerable<OptionSelectableDTO> Initialize(object options)
        {
            if (options is Tuple<Type, string>)
                return InitializeAsStaticMethod((options as Tuple<Type, string>).Item1, (options as Tuple<Type, string>).Item2);

            if (options is Tuple<IEnumerable<Common.IValueDisplayable>, IEnumerable<bool>>)
                return InitializeIValueOptions((options as Tuple<IEnumerable<Common.IValueDisplayable>, IEnumerable<bool>>).Item1, (options as Tuple<IEnumerable<Common.IValueDisplayable>, IEnumerable<bool>>).Item2);

            if (options is Tuple<Type, IEnumerable<bool>>)
                return InitializeAsEnum((options as Tuple<Type, IEnumerable<bool>>).Item1, (options as Tuple<Type, IEnumerable<bool>>).Item2);

            if (options is Tuple<IEnumerable<string>, IEnumerable<bool>>)
                return InitializeAsStrings((options as Tuple<IEnumerable<string>, IEnumerable<bool>>).Item1, (options as Tuple<IEnumerable<string>, IEnumerable<bool>>).Item2);

            throw new ArgumentException("O argumento *options* não é do tipo válido.");
        }

        public string GetValue(object value)
        {
            // Linear search using Equals. A value with no matching option throws instead of
            // returning null.
            foreach (var item in Options)
            {
                if (item.Value.Equals(value))
                    return item.DisplayMember;
            }
            throw new ArgumentException($"Valor não encontrado ({value})");
        }

        public int MaxSelected
        {
            get
            {
                // -1 means every option can be selected: with 4 options it becomes 4. Reading it
                // builds Options if that has not happened yet.
                if (_maxSelected == -1)
                    _maxSelected = Options.Count();
                return _maxSelected;
            }
            protected set { _maxSelected = value; }
        }

        public IEnumerable<OptionSelectableDTO> Options
        {
            get
            {
                // After the first build, _options already holds the array, so Initialize does not
                // run again.
                if (_options is not IEnumerable<OptionSelectableDTO>) _options = Initialize(_options);
                return _options as IEnumerable<OptionSelectableDTO>;
            }
        }

        IEnumerable<IValueDisplayable> IOptionsAttribute.Options => this.Options;
    }
}
