/*
 * Checks when value controls, rows and groups count as valid, and that fields and operators
 * compare by name regardless of case.
 */
using System.Collections.Generic;
using EVVEREL.LogicSentenceControl;
using Xunit;

namespace LogicSentenceControl.Tests
{
    public class ValidityTests
    {
        [Fact]
        public void AMissingValueIsReportedWithTheEmbeddedText()
        {
            var result = Sentences.Equal.ValidateValueControl(null);

            Assert.False(result.Valid);
            Assert.Equal("You must enter a value, select a menu item or enter a field within quotation marks", result.ErrorMessage);
            Assert.True(Sentences.Equal.ValidateValueControl("x").Valid);
        }

        [Fact]
        public void ARowNeedsFieldAndOperatorAndAValueOnlyWhereTheOperatorTakesOne()
        {
            var noValue = new TestOperator("is set");

            Assert.False(new LogicSentenceItem().Valid);
            Assert.False(new LogicSentenceItem(Sentences.Field, Sentences.Equal, null).Valid);
            Assert.True(new LogicSentenceItem(Sentences.Field, Sentences.Equal, "x").Valid);
            // Whether a value is required depends on the operator: with this operator a row is
            // complete without one.
            Assert.True(new LogicSentenceItem(Sentences.Field, noValue, null).Valid);
        }

        [Fact]
        public void FieldsAndOperatorsThatCompareEqualByNameAreOneKeyInASet()
        {
            // Names that differ only in case give one set entry, so equality and hashing ignore
            // case.
            Assert.Single(new HashSet<Field> { new TestField("Price"), new TestField("price") });
            Assert.Single(new HashSet<Operator> { new TestOperator("Like"), new TestOperator("like") });
        }

        [Fact]
        public void AGroupIsValidOnlyWithRows()
        {
            Assert.False(new LogicSentenceGroup().Valid);
            // A group holding one blank row is valid, so group validity rests on having rows, not
            // on each row being complete.
            Assert.True(Sentences.Parse("_").Valid);
        }
    }
}
