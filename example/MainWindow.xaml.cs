/*
 * Runs the example as a WPF application. Its window builds a field tree of three top-level fields
 * plus a "More" sub-collection holding Notes, and creates the sentence view model with a converter
 * over that same tree. It loads a stored sentence into the view model and only then binds the
 * control to it. The button handler reads the result back and shows it as text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ER.Shared.Settings.Filters;
using EVVEREL.LogicSentenceControl;
using EVVEREL.LogicSentenceControl.ViewModel;

namespace LogicSentenceExample
{
    public partial class MainWindow : Window
    {
        private readonly LogicSentenceControlVM m_sentenceVM;

        [STAThread]
        public static void Main()
        {
            // STAThread on Main is required because WPF windows must run on a single-threaded
            // apartment thread.
            new Application().Run(new MainWindow());
        }

        public MainWindow()
        {
            InitializeComponent();

            // "is empty" has no value control, so a row using it has no value to enter.
            var notes = new ExampleField("Notes", new ExampleOperator("contains", new TextValue()), new ExampleOperator("is empty"));
            var fields = new FieldsCollection("Fields", new Field[]
            {
                new ExampleField("Name", new ExampleOperator("=", new TextValue()), new ExampleOperator("contains", new TextValue())),
                new ExampleField("Color", new ExampleOperator("=", new ColorValue())),
                new ExampleField("Created", new ExampleOperator("after", new DateValue())) { SepareteFromNext = true },
            });
            // Notes sits one level down, in the "More" sub-collection; the stored sentence below
            // still refers to it by name.
            fields.SubContainer.Add(new FieldsCollection("More", new Field[] { notes }));

            // The converter gets the same collection as the view model, so names in stored filters
            // resolve against the fields the user sees.
            m_sentenceVM = new LogicSentenceControlVM(fields, new ExampleFilterConverter(fields), new MessageBoxService());

            // Name = Smith or ( Color = Red and Notes is empty )
            m_sentenceVM.LoadSentence(new FilterCollection
            {
                new ExampleFilter("Name", "=", "Smith"),
                new FilterOr(),
                new FilterCollection { new ExampleFilter("Color", "=", "Red"), new ExampleFilter("Notes", "is empty", null) },
            });

            // The DataContext is set after LoadSentence, so the control first binds to a view
            // model that already holds the sentence.
            m_ctrlSentence.DataContext = m_sentenceVM;
        }

        private void OnGetResult(object sender, RoutedEventArgs e)
        {
            FilterCollection filters = m_sentenceVM.GetResult();
            // A null result shows nothing.
            if (filters != null)
            {
                MessageBox.Show(Describe(filters), "Result");
            }
        }

        /// <summary>
        /// Groups become parenthesised and Or markers become "or", while entries without a marker
        /// are joined by a space only. For example, Name = Smith, an Or marker and a group holding
        /// Color = Red and Notes is empty print as "Name = Smith or (Color = Red Notes is empty )".
        /// </summary>
        private static string Describe(IEnumerable<Filter> filters)
        {
            return string.Join(" ", filters.Select(filter =>
                filter is FilterCollection ? "(" + Describe((FilterCollection)filter) + ")"
                : filter is FilterOr ? "or" : filter.ToString()));
        }
    }
}
