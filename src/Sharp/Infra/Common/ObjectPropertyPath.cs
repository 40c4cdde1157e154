using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace Sharp.Infra.Common
{
    /// <summary>
    /// Points at one property of an object, or at element Index of a collection property. Two
    /// paths are equal when they point at the same property and element of equal objects. Setting
    /// Value raises PropertyChanged, so every binding on the path reads the new value.
    /// </summary>
    public class ObjectPropertyPath : BindableBase
    {
        public ObjectPropertyPath(object obj, string propertyName, int index = -1)
        {
            Obj = obj;
            Index = index;
            Info = new Tuple<PropertyInfo, int>(obj.GetType().GetProperty(propertyName), index);
        }

        public object Obj { get; }

        public int Index { get; }

        /// <summary>
        /// The property and the element index (-1 for the property itself).
        /// </summary>
        public Tuple<PropertyInfo, int> Info { get; }

        /// <summary>
        /// The property's own value, the whole collection for a collection property.
        /// </summary>
        public object ObjValue => Info.Item1.GetValue(Obj);

        public IEnumerable<Attribute> Attributes => Attribute.GetCustomAttributes(Info.Item1, true);

        public object Value
        {
            get => Index < 0 ? ObjValue : Services.Services.Enumerable.Find((IEnumerable)ObjValue, Index);
            set
            {
                if (Index < 0)
                    Info.Item1.SetValue(Obj, value);
                else
                    ((IList)ObjValue)[Index] = value;
                OnPropertyChanged();
            }
        }

        public override bool Equals(object obj)
        {
            return obj is ObjectPropertyPath other && Equals(Obj, other.Obj) && Info.Equals(other.Info);
        }

        public override int GetHashCode()
        {
            return (Obj?.GetHashCode() ?? 0) ^ Info.GetHashCode();
        }
    }
}
