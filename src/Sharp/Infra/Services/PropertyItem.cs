/*
 * Holds an immutable property mapping entry, made of the property name, an index, a size and a
 * count that defaults to 1, all fixed at construction.
 */
using System;
using Sharp.Infra.Common;

namespace Sharp.Infra.Services
{
    public class PropertyItem: IPropertyMap
    {
        public PropertyItem(string property, int index, int size, int count = 1)
        {
            Property = property;
            Index = index;
            Size = size;
            Count = count;

        }

        public string Property { get; }

        public int Index { get; }

        public int Size { get; }

        public int Count { get; }

    }

    public static class Builder
    {
        public static void Build(object objToBuild, byte[] arr)
        {
        }
    }
}
