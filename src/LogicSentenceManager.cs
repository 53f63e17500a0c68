/*
 * Edits the sentence tree in the root group for insert, delete, group and ungroup commands, and
 * warns through the message box service when a request cannot be carried out. Helpers find an
 * item's parent by recursive search. After structural changes, RemoveEmptyGroups dissolves any
 * group left with fewer than two entries and lifts its items into the parent. The constructor
 * makes sure the root holds at least one row.
 */
using System.Collections.Generic;
using System.Linq;
using EVVEREL.LogicSentenceControl.Properties;
using C2Common;
using C2Wpf.Common.Mvvm;

namespace EVVEREL.LogicSentenceControl
{
    internal class LogicSentenceManager
    {
        private IMessageBoxService m_messageBoxService;

        private LogicSentenceGroup m_rootGroup;

        public LogicSentenceManager(LogicSentenceGroup rootGroup, IMessageBoxService messageBoxService)
        {
            Ensure.ParamNotNull(rootGroup, "rootGroup");
            Ensure.ParamNotNull(messageBoxService, "messageBoxService");

            m_rootGroup = rootGroup;
            m_messageBoxService = messageBoxService;

            EnsureFirstSentenceExists();
        }

        public void Add(LogicSentenceItem selectedItem, EnumInsertDirection nDirection)
        {
            Ensure.ParamNotNull(selectedItem, "selectedItem");

            // A root-level item is handled directly: Above inserts at the item's own index,
            // pushing it down, and Below inserts at index + 1.
            int itemIndex = m_rootGroup.Items.IndexOf(selectedItem);

            if (itemIndex > -1)
            {
                // Item that is selecte to do InsertBelow or InserNew is ont the root element
                if (nDirection == EnumInsertDirection.Below)
                {
                    itemIndex++;
                }

                m_rootGroup.Items.Insert(itemIndex, new LogicSentenceItem());
            }
            else
            {
                // Item that is selecte to do InsertBelow or InserNew is below in the child group
                if (nDirection == EnumInsertDirection.Below)
                {
                    // For nested items, the helpers search the child groups recursively.
                    TryInsertItemAfterInChildren(m_rootGroup, selectedItem);
                }
                else
                {
                    TryInsertItemBeforeInChildren(m_rootGroup, selectedItem);
                }
            }
        }

        public void Remove(IEnumerable<LogicSentenceItem> itemsToRemove)
        {
            foreach (var sentenceItem in itemsToRemove)
            {
                // Clean-up runs after each removal, so a group reduced to one entry is dissolved
                // before the next item is looked up.
                GetParentGroup(sentenceItem, m_rootGroup).Items.Remove(sentenceItem);
                RemoveEmptyGroups(m_rootGroup);
            }
        }

        public void Group(List<LogicSentenceItem> itemsToGroup)
        {
            Ensure.ParamNotNull(itemsToGroup, "itemsToGroup");

            // Fewer than two picked rows cannot form a group.
            if (itemsToGroup.Count < 2)
            {
                m_messageBoxService.ShowWarning(Resources.IDS_SELECT_AT_LEAST_TWO_ITEMS);
                return;
            }

            // At first flatten all items collapsed in group on the lowest level in the full tree.
            foreach(var group in m_rootGroup.Items.OfType<LogicSentenceGroup>())
            {
                // Any nested group whose entries were all picked replaces them in the pick list,
                // so the whole group is grouped instead of being split. Example: picking A, B and
                // C, where B and C form group G, turns the list into A, G.
                group.CollapseItemsToGroups(itemsToGroup);
            }

            // Compare if only one parent group contain all the items to make new group
            var parentGroups = GetParents(m_rootGroup, itemsToGroup).ToList();

            // Every picked entry must sit directly in the same group; picks that span levels are
            // refused.
            if(parentGroups.Count != 1)
            {
                m_messageBoxService.ShowWarning(Resources.IDS_CANNOT_GROUP_MSG);
                return;
            }

            // If, after collapsing, the only entry left is a group, the pick was exactly an
            // existing group.
            if(itemsToGroup.Count() == 1)
            {
                if(itemsToGroup.First() is LogicSentenceGroup)
                {
                    m_messageBoxService.ShowWarning(Resources.IDS_ITEMS_ARE_ALREADY_GROUPED);
                    return;
                }
            }

            // Create new LogicSentenceGroup from items to be grouped, insert it where that item was, remove the items
            var newGroup = new LogicSentenceGroup(itemsToGroup);
            var parent = GetParentGroup(itemsToGroup.First(), m_rootGroup);

            // The new group takes the position of the earliest picked entry. Example: parent [A,
            // B, C, D] with B and C picked gives index 1 and the result [A, (B, C), D].
            int index = itemsToGroup.Min(x => parent.Items.IndexOf(x));

            // The index is read before this removal because removing first would shift the
            // positions.
            m_rootGroup.RemoveItems(itemsToGroup);

            if (parentGroups.Count > 0)
            {
                parentGroups.First().Items.Insert(index, newGroup);
            }
            else
            {
                m_rootGroup.Items.Add(newGroup);
            }

            // Groups that lost entries to the new group may now be small enough to dissolve.
            RemoveEmptyGroups(m_rootGroup);
        }

        public void Ungroup(List<LogicSentenceItem> itemsToUngroup)
        {
            Ensure.ParamNotNull(itemsToUngroup, "itemsToUngroup");
            // Each group that directly holds a picked entry is dissolved and its entries move up
            // one level. If the root is among them, it has no parent to merge into and stays as it
            // is.
            foreach (var item in GetParents(m_rootGroup, itemsToUngroup))
            {
                RemoveGroup(item, m_rootGroup);
            }
        }

        private LogicSentenceGroup GetParentGroup(LogicSentenceItem sentence, LogicSentenceGroup group)
        {
            // Items are matched by reference because sentence items do not override Equals.
            if (group.Items.Contains(sentence))
            {
                return group;
            }

            foreach (var item in group.Items.OfType<LogicSentenceGroup>())
            {
                var subItem = GetParentGroup(sentence, item);
                if (subItem != null)
                {
                    return subItem;
                }
            }

            // Null when the item is nowhere under this group.
            return null;
        }

        private void RemoveEmptyGroups(LogicSentenceGroup groupParent)
        {
            // Collect all subGroups that can be removed
            List<LogicSentenceGroup> groupToBeRemoved = new List<LogicSentenceGroup>();
            foreach (var group in groupParent.Items.OfType<LogicSentenceGroup>())
            {
                // Groups with zero or one entry are dissolved into their parent.
                if (group.Items.Count < 2)
                {
                    groupToBeRemoved.Add(group);
                }

                // Recurse first so nested groups are cleaned as well. Removal waits until after
                // the loop because the list is being enumerated.
                RemoveEmptyGroups(group);
            }

            // Remove collected subGroups
            foreach (var group in groupToBeRemoved)
            {
                RemoveGroup(group, groupParent);
            }
        }

        private void RemoveGroup(LogicSentenceGroup group, LogicSentenceGroup groupParent)
        {
            int nIndex = groupParent.Items.IndexOf(group);

            if (nIndex >= 0)
            {
                groupParent.Items.Remove(group);
                // The group's entries go in at its old index, keeping their order in the sentence.
                groupParent.Items.InsertRange(nIndex, group.Items);
            }
            else
            {
                // If the group is not a direct child, search deeper. RemoveGroup cleans up again
                // afterwards, so dissolving can cascade.
                foreach (var item in groupParent.Items.OfType<LogicSentenceGroup>())
                {
                    RemoveGroup(group, item);
                }
            }

            RemoveEmptyGroups(groupParent);
        }

        private void TryInsertItemAfterInChildren(LogicSentenceGroup parentGroup, LogicSentenceItem addAfterItem)
        {
            foreach (var item in parentGroup.Items.OfType<LogicSentenceGroup>())
            {
                int i = item.Items.IndexOf(addAfterItem);

                // Inserting below the last entry of a group puts the new row after the group in
                // its parent, outside the brackets.
                if (i >= 0 && i == item.Items.Count - 1)
                {
                    i = parentGroup.Items.IndexOf(item);
                    parentGroup.Items.Insert(i + 1, new LogicSentenceItem());
                    break;
                }
                else if (i >= 0)
                {
                    item.Items.Insert(i + 1, new LogicSentenceItem());
                    break;
                }
                else
                {
                    // Not in this group, so search its subgroups.
                    TryInsertItemAfterInChildren(item, addAfterItem);
                }
            }
        }

        private void TryInsertItemBeforeInChildren(LogicSentenceGroup parentGroup, LogicSentenceItem addBeforeItem)
        {
            foreach (var item in parentGroup.Items.OfType<LogicSentenceGroup>())
            {
                int itemIndex = item.Items.IndexOf(addBeforeItem);

                // Inserting above the first entry of a group puts the new row before the group in
                // its parent.
                if (itemIndex == 0)
                {
                    itemIndex = parentGroup.Items.IndexOf(item);
                    parentGroup.Items.Insert(itemIndex, new LogicSentenceItem());
                    break;
                }
                else if (itemIndex >= 0)
                {
                    item.Items.Insert(itemIndex, new LogicSentenceItem());
                    break;
                }
                else
                {
                    TryInsertItemBeforeInChildren(item, addBeforeItem);
                }
            }
        }

        private void EnsureFirstSentenceExists()
        {
            // The constructor calls this so that an empty root starts with one blank row.
            if(m_rootGroup.Items.Count == 0)
            {
                m_rootGroup.Items.Add(new LogicSentenceItem());
            }
        }

        private IEnumerable<LogicSentenceGroup> GetParents(LogicSentenceGroup rootGroup, IEnumerable<LogicSentenceItem> items)
        {
            List<LogicSentenceGroup> parents = new List<LogicSentenceGroup>();
            foreach (var sentence in rootGroup.Items.OfType<LogicSentenceGroup>())
            {
                parents.AddRange(GetParents(sentence, items));
            }

            // A group counts as a parent when it directly holds any picked entry; matching is by
            // reference. Child groups are added before their parent.
            if (rootGroup.Items.Intersect(items).Count() > 0)
            {
                parents.Add(rootGroup);
            }

            return parents;
        }
    }
}
