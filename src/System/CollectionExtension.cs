/*
 * Treats a null collection and one with zero items alike, returning true for either case.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace System
{
    public static class CollectionExtension
    {
        [DebuggerStepThrough]
        public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
        {
            return collection == null || collection.Count == 0;
        }
    }
}
