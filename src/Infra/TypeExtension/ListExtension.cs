using System;
using System.Collections.Generic;
using System.Linq;

namespace Infra.TypeExtension
{
    public static class ListExtension
    {
        #region Métodos Extendidos

        /// <summary>
        /// Quebra uma lista em blocos de tamanho fixo
        /// </summary>
        /// <typeparam name="T">Tipo da classe</typeparam>
        /// <param name="source">Lista fonte</param>
        /// <param name="size">Tamanho do bloco</param>
        /// <returns> IEnumerable de blocos de lista </returns>
        public static IEnumerable<List<T>> Split<T>(this List<T> source, int size)
        {
            // Chunks are copies in order; the last one holds the remainder, so 10 items with size
            // 4 give 4, 4 and 2.
            for (var i = 0; i < source.Count; i += size)
            {
                yield return source.GetRange(i, Math.Min(size, source.Count - i));
            }
        }
        #endregion

        /// <summary>
        /// Index of the last element, or -1 for a null or empty list.
        /// </summary>
        public static int LastIndex<T>(this List<T> source)
        {
            if (source == null || source.Count == 0)
                return -1;

            return source.Count - 1;
        }
    }
}
