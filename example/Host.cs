/*
 * Supplies the host's side of the sentence control for the example: fields that list their
 * operators, operators that turn a field and a value into a stored filter, three kinds of value
 * control, a converter from stored filters back to rows, and a message box service. An
 * ExampleOperator stores only the field name, the operator name and the value.
 * ExampleFilterConverter reverses that by looking both names up in the fields collection it was
 * given. A stored filter therefore loads back only while a field and an operator with those names
 * still exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C2Wpf.Common.Mvvm;
using ER.Shared.Settings.Filters;
using EVVEREL.LogicSentenceControl;
using EVVEREL.LogicSentenceControl.ValueControls;

namespace LogicSentenceExample
{
    // The host's part: its fields, operators, value controls, filter, filter converter and message box.

    class ExampleField : Field
    {
        public ExampleField(string strName, params Operator[] operators) : base(strName, null)
        {
            // Called with no operators, params gives an empty array, so the field offers none.
            Operators = operators;
        }

        public override IEnumerable<Operator> Operators { get; }
    }

    class ExampleOperator : Operator
    {
        public ExampleOperator(string strName, IValueControl valueControl) : base(strName, valueControl) { }

        public ExampleOperator(string strName) : base(strName) { }

        public override Filter GetAsFilter(Field field, object value)
        {
            // Only names are kept, not the Field and Operator objects, so ExampleFilterConverter
            // has to find them again by name.
            return new ExampleFilter(field.Name, Name, value);
        }
    }

    class ExampleFilter : Filter
    {
        public ExampleFilter(string strField, string strOperator, object value)
        {
            FieldName = strField;
            OperatorName = strOperator;
            Value = value;
        }

        public string FieldName { get; }
        public string OperatorName { get; }
        public object Value { get; }

        public override string ToString()
        {
            // A null value prints as nothing, so a filter for Notes with "is empty" and no value
            // gives "Notes is empty " with a trailing space.
            return $"{FieldName} {OperatorName} {Value}";
        }
    }

    /// <summary>
    /// A plain text value.
    /// </summary>
    class TextValue : IValueControl
    {
        /// <summary>
        /// A value that is not a string fails, because "as string" yields null; an empty string
        /// fails as well.
        /// </summary>
        public bool Validate(object value) => !string.IsNullOrEmpty(value as string);
    }

    /// <summary>
    /// A value picked from a list.
    /// </summary>
    class ColorValue : TextValue, IValueControlOptions
    {
        public List<object> GetOptions() => new List<object> { "Red", "Green", "Blue" };

        public bool IsManualEditAllowed => false;
    }

    /// <summary>
    /// A date that the button moves on by a day.
    /// </summary>
    class DateValue : TextValue, IValueControlCustom
    {
        public object Edit(object value)
        {
            DateTime date;
            // A null or unparsable value starts from today, so the button gives tomorrow. A
            // parsable date moves on one day. Both the parse and the output use the current
            // culture's date format.
            return (DateTime.TryParse(value as string, out date) ? date : DateTime.Today).AddDays(1).ToShortDateString();
        }

        public string ButtonCaption => "+1 day";

        public bool IsManualEditAllowed => true;
    }

    class ExampleFilterConverter : IFilterConverter
    {
        private readonly FieldsCollection m_fields;

        public ExampleFilterConverter(FieldsCollection fields)
        {
            m_fields = fields;
        }

        public LogicSentenceItem ConvertToSentenceItem(Filter filter)
        {
            var stored = (ExampleFilter)filter;
            // First throws if no field carries the stored name; the cast also throws for any
            // filter that is not an ExampleFilter.
            var field = m_fields.GetAllFields().First(x => x.Name == stored.FieldName);
            return new LogicSentenceItem(field, field.Operators.First(x => x.Name == stored.OperatorName), stored.Value);
        }
    }

    class MessageBoxService : IMessageBoxService
    {
        public void ShowWarning(string strMessage)
        {
            MessageBox.Show(strMessage, "Filter", MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        public void Show(Exception exception, string strMessage)
        {
            // The error text is the given message, then the exception's own message on the next
            // line.
            MessageBox.Show(strMessage + Environment.NewLine + exception.Message, "Filter", MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
