/*
 * Sums the products of paired elements of two decimal sequences, and gives zero when either
 * sequence is null or empty or the lengths differ.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Infra.Service
{
    public class CollectionHelper
    {
        public static decimal SumProduct(IEnumerable<decimal> valores1, IEnumerable<decimal> valores2)
        {
            return new CollectionHelper().sumProduct(valores1, valores2);
        }

        private decimal sumProduct(IEnumerable<decimal> valores1, IEnumerable<decimal> valores2)
        {
            if (valores1 == null) return decimal.Zero;
            if (valores2 == null) return decimal.Zero;
            if (!valores1.Any()) return decimal.Zero;
            if (!valores2.Any()) return decimal.Zero;
            if (valores1.Count() != valores2.Count()) return decimal.Zero;

            var retorno = new decimal();

            // Each sequence is walked again by Count and by every ElementAt call. For [1, 2] and
            // [3, 4] the result is 1×3 + 2×4 = 11.
            for (int i = 0; i < valores1.Count(); i++)
            {
                retorno = retorno + (valores1.ElementAt(i) * valores2.ElementAt(i));
            }

            return retorno;
        }
    }
}
