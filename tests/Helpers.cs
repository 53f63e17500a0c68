using ER.Shared.Settings.Filters;
using EVVEREL.LogicSentenceControl;

namespace LogicSentenceControl.Tests
{
    /// <summary>
    /// An operator as a host writes one: its filter names the field, the operator and the value.
    /// </summary>
    class TestOperator : Operator
    {
        public TestOperator(string strName) : base(strName) { }

        public override Filter GetAsFilter(Field field, object value) => new TestFilter(field.Name, Name, value);
    }

    class TestFilter : Filter
    {
        public TestFilter(string strField, string strOperator, object value) { Field = strField; Operator = strOperator; Value = value; }
        public string Field { get; }
        public string Operator { get; }
        public object Value { get; }
    }
}
