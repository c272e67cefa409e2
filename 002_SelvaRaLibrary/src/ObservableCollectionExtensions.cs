/*
 * Sorts an ObservableCollection in place by moving items rather than replacing the contents, so
 * observers receive move notifications. Each Sort builds a sorted copy with LINQ. It then fills
 * positions from the front, moving each sorted item from wherever it now sits to its target index.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SelvaRa.Library
{
    public static class ObservableCollectionExtensions
    {
        public static void Sort<T>(this ObservableCollection<T> collection, bool sortDescending = false)
            where T : IComparable
        {
            List<T> sorted = (sortDescending ? collection.OrderByDescending(x => x) : collection.OrderBy(x => x)).ToList();
            for (int i = 0; i < sorted.Count(); i++)
                collection.Move(IndexFrom(collection, sorted[i], i), i);
        }

        public static void Sort<TSource, TKey>(this ObservableCollection<TSource> collection, Func<TSource, TKey> keySelector, bool sortDescending = false)
        {
            List<TSource> sorted = (sortDescending ? collection.OrderByDescending(keySelector) : collection.OrderBy(keySelector)).ToList();
            for (int i = 0; i < sorted.Count(); i++)
                collection.Move(IndexFrom(collection, sorted[i], i), i);
        }

        /// <summary>
        /// The search begins at start because every earlier position already holds its final item;
        /// with duplicates, any equal item found serves equally well.
        /// </summary>
        private static int IndexFrom<T>(ObservableCollection<T> collection, T item, int start)
        {
            int index = start;
            while (!EqualityComparer<T>.Default.Equals(collection[index], item))
                index++;
            return index;
        }
    }
}
