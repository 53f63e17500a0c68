/*
 * Applies the manager's row and group edits to parsed sentences, where _ marks a blank row, and
 * checks the resulting shape and the warnings sent to a recording message box service instead of
 * being shown.
 */
using EVVEREL.LogicSentenceControl;
using EVVEREL.LogicSentenceControl.Properties;
using Xunit;
using static LogicSentenceControl.Tests.Sentences;

namespace LogicSentenceControl.Tests
{
    public class LogicSentenceManagerTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the recorded warnings start empty every
        /// time.
        /// </summary>
        readonly RecordingMessageBoxService m_messages = new RecordingMessageBoxService();

        LogicSentenceManager Manager(LogicSentenceGroup root) => new LogicSentenceManager(root, m_messages);

        /// <summary>
        /// Adding above a group's first row, or below its last, puts the blank row outside the
        /// group; rows in between keep it inside.
        /// </summary>
        [Theory]
        [InlineData("A", true, "A _ [B C D] E")]
        [InlineData("A", false, "_ A [B C D] E")]
        [InlineData("C", true, "A [B C _ D] E")]
        [InlineData("C", false, "A [B _ C D] E")]
        [InlineData("D", true, "A [B C D] _ E")]
        [InlineData("B", false, "A _ [B C D] E")]
        public void AddPutsABlankRowBesideTheSelectedOne(string strSelected, bool bBelow, string strExpected)
        {
            var root = Parse("A [B C D] E");

            Manager(root).Add(Find(root, strSelected), bBelow ? EnumInsertDirection.Below : EnumInsertDirection.Above);

            Assert.Equal(strExpected, Shape(root));
        }

        [Fact]
        public void AnEmptySentenceGetsOneBlankRow()
        {
            var root = new LogicSentenceGroup();

            // Constructing the manager is enough: an empty sentence is expected to receive one
            // blank row.
            Manager(root);

            Assert.Equal("_", Shape(root));
        }

        [Fact]
        public void RemoveDissolvesAGroupLeftWithOneRow()
        {
            var root = Parse("A [B C] D");

            // Removing C leaves [B], a group with one row, so B moves up into the parent.
            Manager(root).Remove(FindAll(root, "C"));

            Assert.Equal("A B D", Shape(root));
        }

        [Fact]
        public void GroupPutsTheRowsInAGroupWhereTheFirstStood()
        {
            var root = Parse("A B C D");

            Manager(root).Group(FindAll(root, "B C"));

            Assert.Equal("A [B C] D", Shape(root));
            Assert.Empty(m_messages.Warnings);
        }

        [Fact]
        public void GroupTakesAWholeSubgroupAsOneRow()
        {
            var root = Parse("A [B C] D");

            Manager(root).Group(FindAll(root, "B C D"));

            Assert.Equal("A [[B C] D]", Shape(root));
        }

        /// <summary>
        /// One row is too few, A and B sit at different levels, and B C already make a whole group;
        /// each refusal leaves the sentence unchanged and raises exactly one warning.
        /// </summary>
        [Theory]
        [InlineData("B", nameof(Resources.IDS_SELECT_AT_LEAST_TWO_ITEMS))]
        [InlineData("A B", nameof(Resources.IDS_CANNOT_GROUP_MSG))]
        [InlineData("B C", nameof(Resources.IDS_ITEMS_ARE_ALREADY_GROUPED))]
        public void GroupRefusesWithAWarning(string strSelected, string strResource)
        {
            var root = Parse("A [B C] D");

            Manager(root).Group(FindAll(root, strSelected));

            Assert.Equal("A [B C] D", Shape(root));
            Assert.Equal(new[] { Resources.ResourceManager.GetString(strResource) }, m_messages.Warnings);
        }

        [Fact]
        public void AnEmptyStoredGroupKeepsGroupAndAddBelowWorking()
        {
            var grouped = Parse("A [] B");
            var added = Parse("A [] [B C]");

            // The empty group lies between A and B; grouping drops it, while adding below B keeps
            // it in place.
            Manager(grouped).Group(FindAll(grouped, "A B"));
            Manager(added).Add(Find(added, "B"), EnumInsertDirection.Below);

            Assert.Equal("[A B]", Shape(grouped));
            Assert.Equal("A [] [B _ C]", Shape(added));
        }

        [Fact]
        public void UngroupSplicesTheRowsIntoTheParentInPlace()
        {
            var root = Parse("A [B [C D] E] F");

            // Selecting one row of [C D] dissolves that whole group, and its rows keep their order
            // in the parent.
            Manager(root).Ungroup(FindAll(root, "C"));

            Assert.Equal("A [B C D E] F", Shape(root));
        }
    }
}
