/*
 * Walks two sequences side by side and yields Pair values holding a running index and one item
 * from each. In the default disjunctive mode, enumeration continues while either source still has
 * items, and the exhausted side reads as null (or default in the generic version). In conjunctive
 * mode, it stops as soon as either source runs out. Each enumerator remembers per source whether
 * it is exhausted and stops calling MoveNext on it after the first false. The generic and
 * non-generic versions follow the same logic; only the generic enumerator disposes its sources.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Sharp.Infra.Common
{
    public struct Pair
    {
        public Pair(int index, Object frst, Object sec)
        {
            Index = index;
            First = frst;
            Second = sec;
        }


        public int Index { get; }

        public Object First { get; }

        public Object Second { get; }
    }

    public class Pairenumerable: IEnumerable
    {
        protected IEnumerable firstlist;
        protected IEnumerable secondlist;
        /// <summary>
        /// true gives the "either has items" rule, and false gives the "both have items" rule.
        /// </summary>
        protected bool disjunktiv = true;

        public Pairenumerable(IEnumerable list1, IEnumerable list2, bool disjunctive_mode = true)
        {
            firstlist  = list1;
            secondlist = list2;
            disjunktiv = disjunctive_mode;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Each call starts fresh enumerators on both sources, so the pairing can be walked
            // again whenever the sources allow it.
            return new Pairenumerator(firstlist.GetEnumerator(), secondlist.GetEnumerator(), disjunktiv);
        }

        public class Pairenumerator: IEnumerator
        {
            public Pairenumerator(IEnumerator enum1, IEnumerator enum2, bool mode = true)
            {
                firstenum  = enum1;
                secondenum = enum2;
                disjunktiv = mode;
            }
            protected IEnumerator firstenum;
            protected IEnumerator secondenum;
            protected bool disjunktiv;
            /// <summary>
            /// Both flags start true so the first MoveNext advances both sources. Once a flag turns
            /// false, it never becomes true again except through Reset.
            /// </summary>
            protected bool firstenumhasnext=true;
            protected bool secondenumhasnext=true;
            /// <summary>
            /// Starts at -1 so the first successful MoveNext yields index 0.
            /// </summary>
            int index = -1;
            public Pair Current => new 
                                    (
                                        index,
                                        firstenumhasnext ? firstenum.Current : null,
                                        secondenumhasnext? secondenum.Current : null
                                    );

            object IEnumerator.Current => Current;

            public bool MoveNext()
            {
                // Trace with first [1,2,3] and second [a]: step 1 gives (0,1,a). Step 2 finds
                // second exhausted and gives (1,2,null) in disjunctive mode but returns false in
                // conjunctive mode. Step 3 gives (2,3,null), and step 4 returns false because both
                // sources are spent.
                index++;
                if(firstenumhasnext)
                    firstenumhasnext = firstenum.MoveNext();

                if (secondenumhasnext)
                    secondenumhasnext = secondenum.MoveNext();

                    return (disjunktiv  && (secondenumhasnext || firstenumhasnext))
                        || (!disjunktiv && (secondenumhasnext && firstenumhasnext));
            }

            public void Reset()
            {
                // Resets both sources and clears the flags, so it works only for sources whose
                // enumerators support Reset.
                index = -1;
                firstenum.Reset();
                firstenumhasnext = true;
                secondenum.Reset();
                secondenumhasnext = true;
            }
        }
    }

    public struct Pair<T1,T2>
    {
        public Pair(int index, T1 frst, T2 sec)
        {
            Index  = index;
            First  = frst;
            Second = sec;
        }

        public int Index { get; }

        public T1 First { get; }

        public T2 Second { get; }
    }

    public class Pairenumerable<T1, T2> : IEnumerable<Pair<T1,T2>>
    {
        protected IEnumerable<T1> firstlist;
        protected IEnumerable<T2> secondlist;
        protected bool disjunktiv = true;

        public Pairenumerable(IEnumerable<T1> list1, IEnumerable<T2> list2, bool disjunctive_mode = true)
        {
            firstlist  = list1;
            secondlist = list2;
            disjunktiv = disjunctive_mode;
        }

        /// <summary>
        /// Both GetEnumerator methods build the same enumerator type; the non-generic path boxes
        /// each Pair.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new Pairenumerator(firstlist.GetEnumerator(), secondlist.GetEnumerator(), disjunktiv);
        }

        IEnumerator<Pair<T1, T2>> IEnumerable<Pair<T1, T2>>.GetEnumerator()
        {
            return new Pairenumerator(firstlist.GetEnumerator(), secondlist.GetEnumerator(), disjunktiv);
        }

        public class Pairenumerator: IEnumerator<Pair<T1,T2>>
        {
            public Pairenumerator(IEnumerator<T1> enum1, IEnumerator<T2> enum2, bool mode = true)
            {
                firstenum  = enum1;
                secondenum = enum2;
                disjunktiv = mode;
            }
            protected IEnumerator<T1> firstenum;
            protected IEnumerator<T2> secondenum;
            protected bool disjunktiv;
            protected bool firstenumhasnext=true;
            protected bool secondenumhasnext=true;
            int index = -1;
            /// <summary>
            /// An exhausted side reads as default. For value types like int, that 0 cannot be told
            /// apart from a real 0 item, so use Index together with the source lengths when that
            /// matters.
            /// </summary>
            public Pair<T1,T2> Current => new 
                                    (
                                        index,
                                        firstenumhasnext ? firstenum.Current : default(T1),
                                        secondenumhasnext? secondenum.Current : default(T2)
                                    );

            /// <summary>
            /// Disposes both source enumerators, which the non-generic enumerator never does.
            /// </summary>
            public void Dispose()
            {
                firstenum.Dispose();
                secondenum.Dispose();
            }

            object IEnumerator.Current => Current;

            /// <summary>
            /// Same stepping and mode rules as the non-generic MoveNext above.
            /// </summary>
            public bool MoveNext()
            {
                index++;
                if(firstenumhasnext)
                    firstenumhasnext = firstenum.MoveNext();

                if (secondenumhasnext)
                    secondenumhasnext = secondenum.MoveNext();

                    return (disjunktiv  && (secondenumhasnext || firstenumhasnext))
                        || (!disjunktiv && (secondenumhasnext && firstenumhasnext));
            }

            public void Reset()
            {
                index = -1;
                firstenum.Reset();
                firstenumhasnext = true;
                secondenum.Reset();
                secondenumhasnext = true;
            }
        }
    }

}
