/*
 * Turns a flat filter collection, where FilterOr markers sit between entries, into a tree of
 * sentence groups and items. Nested collections become nested groups by recursion, and plain
 * filters are handed to the supplied IFilterConverter. Each entry's connective is And unless a
 * FilterOr marker came directly before it.
 */
using System;
using System.Linq;
using ER.Shared.Settings.Filters;

namespace EVVEREL.LogicSentenceControl
{
    internal class FilterCollectionConverter
    {
        IFilterConverter m_converter;

        public FilterCollectionConverter(IFilterConverter converter)
        {
            C2Common.Ensure.ParamNotNull(converter, "converter");
            m_converter = converter;
        }

        public LogicSentenceGroup ConvertToTree(FilterCollection filterCollection)
        {
            return ProcessCollection(filterCollection);
        }

        private LogicSentenceGroup ProcessCollection(FilterCollection filters)
        {
            LogicSentenceGroup _root = new LogicSentenceGroup();

            // A null collection yields an empty group rather than an exception.
            if (filters == null)
            {
                return _root;
            }

            bool _bNextIsOR = false;
            foreach (var item in filters)
            {
                if(item is FilterOr)
                {
                    // A FilterOr is not an entry itself; it only marks the next entry as Or.
                    _bNextIsOR = true;
                    continue;
                }

                FilterCollection collection = item as FilterCollection;

                if (collection != null)
                {
                    LogicSentenceGroup _collection = ProcessCollection(collection);
                    _root.Items.Add(_collection);
                    // A group stores its connective on its first leaf item, found through any
                    // leading nested groups, so the And/Or goes there. An empty group keeps none.
                    SetLogicalOperatorOnFirstSentenceItem(_collection, _bNextIsOR ? LogicOperator.Or : LogicOperator.And);
                }
                else
                {
                    LogicSentenceItem _item = m_converter.ConvertToSentenceItem(item);

                    _item.LogicOperator = _bNextIsOR ? LogicOperator.Or : LogicOperator.And;
                    _root.Items.Add(_item);
                }

                // Reset so the marker affects one entry only: A, Or, B, C gives And, Or, And.
                _bNextIsOR = false;
            }

            return _root;
        }

        private void SetLogicalOperatorOnFirstSentenceItem(LogicSentenceGroup group, LogicOperator oper)
        {
            if(group.Items.Count < 1)
            {
                return;
            }

            var _subgroup = group.Items[0] as LogicSentenceGroup;
            if(_subgroup != null)
            {
                SetLogicalOperatorOnFirstSentenceItem(_subgroup, oper);
            }
            else
            {
                group.Items[0].LogicOperator = oper;
            }
        }
    }
}
