using System.Collections.Generic;
using System.Linq;
using C2Common;

namespace EVVEREL.LogicSentenceControl
{
    /// <summary>
    /// A group is itself an item, so groups nest; its own LogicOperator is not what the filter
    /// converter reads.
    /// </summary>
    public class LogicSentenceGroup : LogicSentenceItem
    {
        public List<LogicSentenceItem> Items { get; private set; }

        public LogicSentenceGroup()
        {
            Items = new List<LogicSentenceItem>();
        }

        public LogicSentenceGroup(IEnumerable<LogicSentenceItem> items)
        {
            Items = new List<LogicSentenceItem>(items);
        }

        /// <summary>
        /// A group counts as valid only when it holds at least one item.
        /// </summary>
        public override bool Valid
        {
            get
            {
                return ((null != Items) && (Items.Count > 0));
            }
        }

        public override string ToString()
        {
            int count = 0;

            if(Items != null)
            {
                count = Items.Count;
            }

            return string.Format("{0} {1} items", LogicOperator, count);
        }

        public int Depth
        {
            get
            {
                return CalculateSentenceGroupDepth(this);
            }
        }

        /// <summary>
        /// Works bottom up, replacing in the caller's list any group whose items were all picked
        /// with that group, placed where its first item was.
        /// </summary>
        internal void CollapseItemsToGroups(List<LogicSentenceItem> items)
        {
            Ensure.ParamNotNull(items, "items");

            foreach (var group in Items.OfType<LogicSentenceGroup>())
            {
                group.CollapseItemsToGroups(items);
            }

            // Try to find if for the current group list of Items, we can find whole group in the items
            // -<Group1>           <- If we are for example at this level, we want to find whole group, not
            //      - Item1        the part of it
            //      - Item2
            //      - Item3
            // -Item6              <--
            var missingItems = Items.Except(items);

            // Except compares by reference here, so a single unpicked item keeps this group from
            // collapsing; an empty group has nothing to collapse.
            if (missingItems.Count() > 0 || Items.Count == 0)
            {
                return;
            }

            // If we are here, it means that we can find whole group in the items
            int i = items.IndexOf(Items.First());

            foreach(var item in Items)
            {
                items.Remove(item);
            }

            items.Insert(i, this);
        }

        /// <summary>
        /// Removes each item from this group and from every nested group, so an item is found at
        /// any depth.
        /// </summary>
        internal void RemoveItems(IEnumerable<LogicSentenceItem> itemsToRemove)
        {
            foreach (var item in itemsToRemove)
            {
                Items.Remove(item);

                foreach (var group in Items.OfType<LogicSentenceGroup>())
                {
                    group.RemoveItems(itemsToRemove);
                }
            }
        }

        internal LogicSentenceItem GetFirstItem()
        {
            var _item = Items.FirstOrDefault();
            var _group = _item as LogicSentenceGroup;
            if(_group != null)
            {
                return _group.GetFirstItem();
            }

            return _item;
        }

        /// <summary>
        /// The root counts as depth 1 and each nesting level adds 1, so a group holding one
        /// subgroup has a Depth of 2.
        /// </summary>
        private int CalculateSentenceGroupDepth(LogicSentenceGroup root, int iCurrentDepth = 0)
        {
            iCurrentDepth++;
            int _finalDepth = iCurrentDepth;

            foreach (var group in root.Items.OfType<LogicSentenceGroup>())
            {
                _finalDepth = System.Math.Max(_finalDepth, CalculateSentenceGroupDepth(group, iCurrentDepth));
            }

            return _finalDepth;
        }
    }
}
