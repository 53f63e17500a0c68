/*
 * Test doubles for the host's side of the control, plus Sentences, a small text notation for
 * building row trees and printing trees and filters. Each TestOperator turns a row into a
 * TestFilter that keeps only the value. TestFilterConverter always maps a filter back to the
 * shared Name field and "=" operator. As a result, a round trip keeps only values and the layout
 * of groups and Or markers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C2Wpf.Common.Mvvm;
using ER.Shared.Settings.Filters;
using EVVEREL.LogicSentenceControl;
using EVVEREL.LogicSentenceControl.ValueControls;

namespace LogicSentenceControl.Tests
{
    // The host's part, as a host writes it: fields, operators, filters, value controls, a filter
    // converter and a message box service.

    class TestField : Field
    {
        public TestField(string strName, params Operator[] operators) : base(strName, null) { Operators = operators; }
        public override IEnumerable<Operator> Operators { get; }
    }

    class TestOperator : Operator
    {
        public TestOperator(string strName) : base(strName) { }
        public TestOperator(string strName, IValueControl valueControl) : base(strName, valueControl) { }
        /// <summary>
        /// The field and operator are dropped; only the value survives into the filter.
        /// </summary>
        public override Filter GetAsFilter(Field field, object value) => new TestFilter(value);
    }

    class TestFilter : Filter
    {
        public TestFilter(object value) { Value = value; }
        public object Value { get; }
    }

    class TextControl : IValueControl
    {
        /// <summary>
        /// Any non-null value is valid, an empty string included.
        /// </summary>
        public bool Validate(object value) => value != null;
    }

    class OptionsControl : TextControl, IValueControlOptions
    {
        /// <summary>
        /// The options mix an int and a string, and the factory test expects both as strings, "1"
        /// and "two".
        /// </summary>
        public List<object> GetOptions() => new List<object> { 1, "two" };
        public bool IsManualEditAllowed => false;
    }

    class CustomControl : TextControl, IValueControlCustom
    {
        /// <summary>
        /// Tests set OnEdit; if it is left null, Edit throws a NullReferenceException.
        /// </summary>
        public Func<object, object> OnEdit;
        public object Edit(object value) => OnEdit(value);
        public string ButtonCaption => "...";
        public bool IsManualEditAllowed => true;
    }

    class TestFilterConverter : IFilterConverter
    {
        public LogicSentenceItem ConvertToSentenceItem(Filter filter) =>
            new LogicSentenceItem(Sentences.Field, Sentences.Equal, ((TestFilter)filter).Value);
    }

    class RecordingMessageBoxService : IMessageBoxService
    {
        public List<string> Warnings { get; } = new List<string>();
        public List<string> Errors { get; } = new List<string>();
        public void ShowWarning(string strMessage) => Warnings.Add(strMessage);
        public void Show(Exception exception, string strMessage) => Errors.Add(strMessage);
    }

    /// <summary>
    /// Writes trees and filters as text: a letter is a row whose value is that letter, "_" a blank
    /// row, brackets a group, and "|" before a row or group makes it an Or.
    /// </summary>
    static class Sentences
    {
        /// <summary>
        /// The rows built by Parse and by TestFilterConverter share these same Operator and Field
        /// objects.
        /// </summary>
        public static readonly Operator Equal = new TestOperator("=", new TextControl());
        public static readonly Field Field = new TestField("Name", Equal);

        /// <summary>
        /// Rows are named in display order by SentenceItemNameGenerator, as the control names them.
        /// </summary>
        public static LogicSentenceGroup Parse(string text)
        {
            int pos = 0, row = 0;
            // Spaces are removed first, so "A [| B]" and "A[|B]" parse the same.
            return ParseGroup(text.Replace(" ", ""), ref pos, ref row);
        }

        static LogicSentenceGroup ParseGroup(string text, ref int pos, ref int row)
        {
            var group = new LogicSentenceGroup();
            bool bOr = false;
            while (pos < text.Length)
            {
                // Each character is one token; pos is passed by reference, so a nested call
                // continues from, and consumes, its closing bracket.
                char c = text[pos++];
                if (c == ']') break;
                // The Or flag applies to the next row only and is cleared once that row is added.
                if (c == '|') { bOr = true; continue; }
                if (c == '[') { group.Items.Add(ParseGroup(text, ref pos, ref row)); continue; }
                // An underscore gives a blank row with no field, operator or value. Any other
                // character gives a row whose value is that character as a string.
                var item = c == '_' ? new LogicSentenceItem() : new LogicSentenceItem(Field, Equal, c.ToString());
                // row is shared by reference across nesting, so names follow reading order; in "A
                // [_] _" the rows are named A, B and C.
                item.RowName = new SentenceItemNameGenerator().Generate(row++);
                item.LogicOperator = bOr ? LogicOperator.Or : LogicOperator.And;
                group.Items.Add(item);
                bOr = false;
            }
            return group;
        }

        /// <summary>
        /// A null value prints as "_". A group's own LogicOperator is not printed, only those of
        /// its rows.
        /// </summary>
        public static string Shape(LogicSentenceGroup group) => string.Join(" ", group.Items.Select(item =>
            item is LogicSentenceGroup sub ? "[" + Shape(sub) + "]"
            : (item.LogicOperator == LogicOperator.Or ? "| " : "") + (item.Value ?? "_")));

        /// <summary>
        /// The cast throws for any filter other than a collection, an Or marker or a TestFilter.
        /// </summary>
        public static string Describe(IEnumerable<Filter> filters) => string.Join(" ", filters.Select(filter =>
            filter is FilterCollection sub ? "[" + Describe(sub) + "]" : filter is FilterOr ? "|" : ((TestFilter)filter).Value));

        /// <summary>
        /// The search looks at this group's own items first, then at its subgroups in order, depth
        /// first. It returns null when no row holds the value.
        /// </summary>
        public static LogicSentenceItem Find(LogicSentenceGroup group, string value) =>
            group.Items.FirstOrDefault(x => Equals(x.Value, value))
            ?? group.Items.OfType<LogicSentenceGroup>().Select(x => Find(x, value)).FirstOrDefault(x => x != null);

        /// <summary>
        /// Values are separated by single spaces; a value with no matching row gives a null entry.
        /// </summary>
        public static List<LogicSentenceItem> FindAll(LogicSentenceGroup group, string values) =>
            values.Split(' ').Select(x => Find(group, x)).ToList();
    }
}
