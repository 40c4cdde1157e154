using System;
using System.Collections;

namespace Sharp.Infra.Common.Extensions
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// The position of the first element n for which func(obj, n) holds, or -1.
        /// </summary>
        public static int Find(this IEnumerable en, object obj, Func<object, object, bool> func)
        {
            return Services.Services.Enumerable.Find(en, obj, func);
        }
    }
}
