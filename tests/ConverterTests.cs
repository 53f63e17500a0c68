/*
 * Tests both directions of conversion between stored filter collections and the row tree, using
 * the text notation from Sentences. They also test the names given to rows. Shape and Describe
 * turn the results into strings, and Parse turns strings into input.
 */
using ER.Shared.Settings.Filters;
using EVVEREL.LogicSentenceControl;
using Xunit;
using static LogicSentenceControl.Tests.Sentences;

namespace LogicSentenceControl.Tests
{
    public class ConverterTests
    {
        static TestFilter F(string value) => new TestFilter(value);

        [Fact]
        public void LoadSentenceBuildsTheTreeWithOrOnTheNestedGroupsFirstRow()
        {
            var stored = new FilterCollection
            {
                F("A"), F("B"), new FilterOr(),
                new FilterCollection { new FilterCollection { F("C"), new FilterOr(), F("D") }, F("E") }
            };

            var tree = new FilterCollectionConverter(new TestFilterConverter()).ConvertToTree(stored);

            // The Or marker before the nested collection shows up as an Or on that group's first
            // row, C, not as a separate entry.
            Assert.Equal("A B [[| C | D] E]", Shape(tree));
        }

        [Fact]
        public void LoadSentenceOfNoCollectionGivesAnEmptyGroup()
        {
            // A null stored collection gives an empty group, not an exception.
            Assert.Empty(new FilterCollectionConverter(new TestFilterConverter()).ConvertToTree(null).Items);
        }

        [Fact]
        public void GetResultGivesFiltersWithOrMarkersAndTheExpression()
        {
            var converter = new LogicSentenceGroupConverter();

            var filters = converter.Convert(Parse("A [| B C | D]"));

            // The Or on B, the first row of the group, comes back as an Or marker placed before
            // the group.
            Assert.Equal("A | [B C | D]", Describe(filters));
            Assert.Equal("A or ( B and C or D )", converter.Expression);
        }

        [Fact]
        public void GetResultLeavesOutInvalidRowsAndEmptyCollectionsButNamesThem()
        {
            var converter = new LogicSentenceGroupConverter();

            var filters = converter.Convert(Parse("A [_] _"));

            Assert.Equal("A", Describe(filters));
            // Blank rows and the group left empty produce no filters, but they keep their row
            // names, B and C, in the expression.
            Assert.Equal("A and ( B ) and C", converter.Expression);
        }

        /// <summary>
        /// A to Z cover indexes 0 to 25 and AA to ZZ cover the next 676, so 701 is the last
        /// two-letter name.
        /// </summary>
        [Theory]
        [InlineData(0, "A")]
        [InlineData(701, "ZZ")]
        public void RowsAreNamedLikeSpreadsheetColumns(int nIndex, string strName)
        {
            Assert.Equal(strName, new SentenceItemNameGenerator().Generate(nIndex));
        }
    }
}
