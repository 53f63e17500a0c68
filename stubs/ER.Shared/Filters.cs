// Stand-in for the ER.Shared library: only the members this project calls.
using System.Collections;
using System.Collections.Generic;

namespace ER.Shared.Settings.Filters
{
    /// <summary>
    /// One stored condition; hosts derive their own filters from it.
    /// </summary>
    public abstract class Filter
    {
    }

    /// <summary>
    /// Marker that makes the next entry of a collection an Or; an entry without one is an And.
    /// </summary>
    public class FilterOr : Filter
    {
    }

    /// <summary>
    /// A filter made of other filters, kept in order.
    /// </summary>
    public class FilterCollection : Filter, IEnumerable<Filter>
    {
        private readonly List<Filter> m_filters = new List<Filter>();

        public void Add(Filter filter)
        {
            m_filters.Add(filter);
        }

        public bool Remove(Filter filter)
        {
            return m_filters.Remove(filter);
        }

        public IEnumerator<Filter> GetEnumerator()
        {
            return m_filters.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
