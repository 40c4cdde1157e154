/*
 * Converts a value to a target type through a map from type code to Convert call, chosen either by
 * a generic type argument or by an explicit type code.
 */
using System;
using System.Collections.Generic;

namespace Sharp.Infra.Services
{
    public static partial class Services
    {
        public static class Converter
        {
            static Dictionary<TypeCode, Func<object, object>> _converterMap = new Dictionary<TypeCode, Func<object, object>>
                {
                    [TypeCode.Boolean] = o => Convert.ToBoolean(o),
                    [TypeCode.Byte] = o => Convert.ToByte(o),
                    [TypeCode.UInt16] = o => Convert.ToUInt16(o),
                    [TypeCode.UInt32] = o => Convert.ToUInt32(o),
                    [TypeCode.Int32] = o => Convert.ToInt32(o),
                    [TypeCode.Double] = o => Convert.ToDouble(o)

                };

            public static T ByTypeCode<T>(object value) where T: IComparable
            {
                // Example: ByTypeCode<byte>("12") looks up TypeCode.Byte and returns 12; a type
                // code missing from the map throws KeyNotFoundException.
                return (T)_converterMap[Type.GetTypeCode(typeof(T))](value);
            }

            public static object ByTypeCode(object value, TypeCode toTypeCode)
            {
                return _converterMap[toTypeCode](value);
            }

        }
    }
}
