/*
 * Walks a sentence tree depth-first and builds the matching filter collection. It puts a FilterOr
 * marker before each Or entry and turns nested groups into nested collections, the layout
 * FilterCollectionConverter reads. Alongside, it writes a readable expression of row names joined
 * by and/or, with parentheses for groups. Convert ends by pruning collections that were left
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ER.Shared.Settings.Filters;

namespace EVVEREL.LogicSentenceControl
{
    /// <summary>
    /// Class that converts tree list of LogicSentenceItems and LogicSentenceGroups to FilterCollection.
    /// </summary>
    internal class LogicSentenceGroupConverter
    {
        /// <summary>
        /// This is never cleared, so the expression covers every tree converted by the same
        /// instance.
        /// </summary>
        StringBuilder m_sentence = new StringBuilder();

        public FilterCollection Convert(LogicSentenceGroup sentenceGroup)
        {
            FilterCollection filters = new FilterCollection();

            BuildFiltersCollection(sentenceGroup, filters);

            RemoveEmptyCollections(filters);

            return filters;
        }

        public string Expression
        {
            get
            {
                // An expression of one character or less is reported as empty.
                if(m_sentence.Length <= 1)
                {
                    return string.Empty;
                }

                return m_sentence.ToString();
            }
        }

        protected internal void RemoveEmptyCollections(FilterCollection filters)
        {
            // ToArray takes a snapshot so items can be removed during the loop. Children are
            // pruned first, so a collection that holds only empty collections is removed too.
            foreach (var item in filters.OfType<FilterCollection>().ToArray())
            {
                RemoveEmptyCollections(item);

                if (item.Count() <= 0)
                {
                    // Remove last filter if there are no filters in collection
                    filters.Remove(item);
                }
            }
        }

        private void BuildFiltersCollection(LogicSentenceGroup group, FilterCollection filters)
        {
            foreach (var item in group.Items)
            {
                var itemAsGroup = item as LogicSentenceGroup;
                // Empty groups are not Valid and fall to the leaf branch. There they add no
                // filter, but their connective text and any FilterOr are still written.
                if (itemAsGroup != null && itemAsGroup.Valid)
                {
                    // The first entry of a group gets no connective, so its stored operator is
                    // ignored.
                    if (item != group.Items[0])
                    {
                        // A group's connective is read from its first leaf, where
                        // FilterCollectionConverter stores it.
                        if (GetLogicOperatorFromGroup(itemAsGroup) == LogicOperator.Or)
                        {
                            filters.Add(new FilterOr());
                            m_sentence.Append(" or ");
                        }
                        else
                        {
                            m_sentence.Append(" and ");
                        }
                    }

                    FilterCollection collection = new FilterCollection();

                    m_sentence.Append("( ");

                    BuildFiltersCollection(itemAsGroup, collection);

                    filters.Add(collection);

                    m_sentence.Append(" )");
                }
                else
                {
                    if (item != group.Items[0])
                    {
                        if (item.LogicOperator == LogicOperator.Or)
                        {
                            filters.Add(new FilterOr());
                            m_sentence.Append(" or ");
                        }
                        else
                        {
                            m_sentence.Append(" and ");
                        }
                    }

                    if (item.Valid)
                    {
                        Filter filt = item.Operator.GetAsFilter(item.Field, item.Value);
                        filters.Add(filt);
                    }

                    m_sentence.Append(item.RowName);
                }
            }
        }

        private LogicOperator GetLogicOperatorFromGroup(LogicSentenceGroup group)
        {
            // An empty group defaults to And.
            if(group.Items.Count < 1)
            {
                return LogicOperator.And;
            }

            var _subgroup = group.Items[0] as LogicSentenceGroup;
            if (_subgroup != null)
            {
                return GetLogicOperatorFromGroup(_subgroup);
            }
            else
            {
                return group.Items[0].LogicOperator;
            }
        }
    }
}
