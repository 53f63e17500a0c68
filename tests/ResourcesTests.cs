using Xunit;

namespace LogicSentenceControl.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void MissingValueIsReportedWithTheEmbeddedText()
        {
            var result = new TestOperator("=").ValidateValueControl(null);

            Assert.False(result.Valid);
            Assert.Equal("You must enter a value, select a menu item or enter a field within quotation marks", result.ErrorMessage);
        }
    }
}
