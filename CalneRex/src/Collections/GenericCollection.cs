/*
 * Pairs an observable list with its default collection view, so bound controls and code share one
 * sorted or filtered view.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;

namespace CalneRex.Collections
{
    internal class GenericCollection<T> : ObservableCollection<T>
    {
        public ICollectionView CollectionView { get; }

        public GenericCollection()
        {
            CollectionView = CollectionViewSource.GetDefaultView(this);
        }

        /// <summary>
        /// Each item goes through Add, so n items raise n change notifications.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }
    }
}
