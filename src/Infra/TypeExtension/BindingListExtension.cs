using System.Collections.Generic;
using System.ComponentModel;

namespace Infra.TypeExtension
{
    public static class BindingListExtension
    {
        /// <summary>
        /// Refills without raising a ListChanged for each item; the caller's RaiseListChangedEvents
        /// setting is restored afterwards and one Reset follows when it is on.
        /// </summary>
        public static void Replace<T>(this BindingList<T> source, IEnumerable<T> dataToReplace)
        {
            var raiseListChangedEvents = source.RaiseListChangedEvents;
            source.RaiseListChangedEvents = false;
            source.Clear();
            foreach (var item in dataToReplace)
                source.Add(item);
            source.RaiseListChangedEvents = raiseListChangedEvents;
            source.ResetBindings();
        }
    }
}
