/*
 * Tests ValueControlFactory, which picks a value cell view model from the kind of the row
 * operator's value control. They also check that setting a cell's value writes it to its row. A
 * custom control's Edit result is written back in the same way. When Edit throws, the value is
 * kept and one error reaches the message service.
 */
using System;
using EVVEREL.LogicSentenceControl;
using EVVEREL.LogicSentenceControl.Properties;
using EVVEREL.LogicSentenceControl.ValueControls;
using EVVEREL.LogicSentenceControl.ViewModel;
using Xunit;

namespace LogicSentenceControl.Tests
{
    public class ValueControlTests
    {
        readonly RecordingMessageBoxService m_messages = new RecordingMessageBoxService();

        static LogicSentenceItem Row(IValueControl control)
        {
            // Without a control, the operator is built with the one-argument constructor and has
            // no value control.
            var op = control == null ? new TestOperator("is set") : new TestOperator("=", control);
            return new LogicSentenceItem(new TestField("Name", op), op, null);
        }

        /// <summary>
        /// Each call builds a new factory, but all of them report to the same recording message
        /// service.
        /// </summary>
        ValueControlTextVM Create(LogicSentenceItem row) => new ValueControlFactory(m_messages).Create(row);

        [Fact]
        public void TheFactoryPicksTheValueCellAfterTheOperatorsControl()
        {
            var options = Assert.IsType<ValueControlOptionsVM>(Create(Row(new OptionsControl())));
            // Option values come out as strings, so the int 1 appears as "1".
            Assert.Equal(new[] { "1", "two" }, options.Items);
            Assert.IsType<ValueControlCustomVM>(Create(Row(new CustomControl())));
            Assert.IsType<ValueControlTextVM>(Create(Row(new TextControl())));
            // An operator without a value control gets no value cell at all.
            Assert.Null(Create(Row(null)));
        }

        [Fact]
        public void SettingTheValueWritesItToTheRow()
        {
            var row = Row(new TextControl());

            Create(row).Value = "x";

            Assert.Equal("x", row.Value);
        }

        [Fact]
        public void EditWritesWhatTheCustomControlReturns()
        {
            var row = Row(new CustomControl { OnEdit = value => value + "!" });
            var cell = (ValueControlCustomVM)Create(row);
            cell.Value = "x";

            cell.CmdEdit.Execute(null);

            Assert.Equal("x!", row.Value);
        }

        [Fact]
        public void AFailedEditIsShownAndKeepsTheValue()
        {
            // This edit always throws, to drive the error path.
            var row = Row(new CustomControl { OnEdit = value => throw new InvalidOperationException() });
            var cell = (ValueControlCustomVM)Create(row);
            cell.Value = "x";

            cell.CmdEdit.Execute(null);

            Assert.Equal("x", row.Value);
            // The row keeps "x", and exactly one error is recorded, carrying the edit-error
            // resource text.
            Assert.Equal(new[] { Resources.IDS_ERROR_EDIT_VALUE }, m_messages.Errors);
        }
    }
}
