// Stand-in for the C2Wpf.Common library: only the members this project calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace C2Wpf.Common
{
    /// <summary>
    /// An observable list that can take several items at once.
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }
    }
}
