/*
 * Tests how the connector calculator finds the bracket a row opens at a given nesting level, using
 * Parse notation where [ ] marks a group.
 */
using EVVEREL.LogicSentenceControl;
using Xunit;
using static LogicSentenceControl.Tests.Sentences;

namespace LogicSentenceControl.Tests
{
    public class GroupConnectorsTests
    {
        [Fact]
        public void ARowOpensTheGroupsItLeadsAtEachLevel()
        {
            var root = Parse("A [[B C] D]");
            var calculator = new SentenceItemGroupConnectorsCalculator();

            var outer = calculator.GetGroupWhereSentenceIsFirstMember(0, Find(root, "B"), root);
            // Level 0 is the outermost bracket under the root, so B leads both the outer and the
            // inner group.
            var inner = calculator.GetGroupWhereSentenceIsFirstMember(1, Find(root, "B"), root);

            Assert.Equal("[B C] D", Shape(outer));
            Assert.Equal("B C", Shape(inner));
            Assert.Null(calculator.GetGroupWhereSentenceIsFirstMember(0, Find(root, "D"), root));
            Assert.Null(calculator.GetGroupWhereSentenceIsFirstMember(0, Find(root, "A"), root));
            // Rows are counted through nesting, so B, C and D give 3, and the root, outer and
            // inner groups give a depth of 3.
            Assert.Equal(3, calculator.GetTotalChildsCount(outer));
            Assert.Equal(3, root.Depth);
        }

        [Fact]
        public void AnEmptyGroupOpensNoBracket()
        {
            var root = Parse("A [] B");

            Assert.Null(new SentenceItemGroupConnectorsCalculator().GetGroupWhereSentenceIsFirstMember(0, Find(root, "A"), root));
        }
    }
}
