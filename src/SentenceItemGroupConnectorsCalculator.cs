/*
 * Answers layout questions about the sentence tree used when drawing group connectors: which group
 * at a given nesting level a row opens, and how many leaf rows a group spans. Level 0 means the
 * groups directly inside the root.
 */
using System.Collections.Generic;
using System.Linq;
namespace EVVEREL.LogicSentenceControl
{
    internal class SentenceItemGroupConnectorsCalculator
    {
        public LogicSentenceGroup GetGroupWhereSentenceIsFirstMember(int nGroupLevel, LogicSentenceItem sentenceItem, LogicSentenceGroup sentenceRoot)
        {
            // Example: with root [A, (B, (C, D))], level 0 holds (B, (C, D)) and level 1 holds (C,
            // D). B opens the level 0 group and C opens the level 1 group.
            var groups = GetAllGroupsOnLevel(sentenceRoot.Items.OfType<LogicSentenceGroup>(), nGroupLevel);

            foreach (var group in groups)
            {
                if (IsFirstSentenceInGroup(sentenceItem, group))
                {
                    return group;
                }
            }

            // Null when the row opens no group at that level.
            return null;
        }

        public int GetTotalChildsCount(LogicSentenceGroup parentGroup)
        {
            // Only leaf rows are counted; subgroups add their own leaves recursively, so (A, (B,
            // C)) gives 3.
            int _count = parentGroup.Items.Where(x => !(x is LogicSentenceGroup)).Count();

            foreach (var group in parentGroup.Items.OfType<LogicSentenceGroup>())
            {
                _count += GetTotalChildsCount(group);
            }

            return _count;
        }

        private IEnumerable<LogicSentenceGroup> GetAllGroupsOnLevel(IEnumerable<LogicSentenceGroup> parentGroups, int nLevel)
        {
            if (nLevel == 0)
            {
                return parentGroups;
            }

            // Each step replaces the set with all subgroups one level deeper. A level beyond the
            // tree's depth yields an empty set.
            return GetAllGroupsOnLevel(parentGroups.SelectMany(x => x.Items.OfType<LogicSentenceGroup>()), nLevel - 1);
        }

        private bool IsFirstSentenceInGroup(LogicSentenceItem sentenceItem, LogicSentenceGroup parentGroup)
        {
            // An empty group has no first item, so nothing leads it.
            if (parentGroup.Items.FirstOrDefault() == sentenceItem)
            {
                return true;
            }

            // A leading subgroup passes the question down, so a row that opens an inner group also
            // opens every group that inner group leads.
            var subGroup = parentGroup.Items.FirstOrDefault() as LogicSentenceGroup;

            if (subGroup == null)
            {
                return false;
            }

            return IsFirstSentenceInGroup(sentenceItem, subGroup);
        }

        /// <summary>
        /// Collects the groups on the path from the root to the one holding the row, deepest first
        /// and root last.
        /// </summary>
        private List<LogicSentenceGroup> GetParentGroups(LogicSentenceItem sentenceItem, LogicSentenceGroup root)
        {
            List<LogicSentenceGroup> list = new List<LogicSentenceGroup>();

            foreach (var group in root.Items.OfType<LogicSentenceGroup>())
            {
                List<LogicSentenceGroup> subList = GetParentGroups(sentenceItem, group);

                if (subList.Count > 0)
                {
                    list.AddRange(subList);

                    if (!list.Contains(root))
                    {
                        list.Add(root);
                    }
                }
            }

            if (root.Items.Contains(sentenceItem) && !list.Contains(root))
            {
                list.Add(root);
            }

            return list;
        }
    }
}
