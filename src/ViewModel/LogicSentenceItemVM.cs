using C2Common;
using C2Common.EnumExtensions;
using C2Wpf.Common.Converters;
using C2Wpf.Common.Mvvm;
using EVVEREL.LogicSentenceControl.View;
using EVVEREL.LogicSentenceControl.ValueControls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;

namespace EVVEREL.LogicSentenceControl.ViewModel
{
    /// <summary>
    /// Provides a data binding between logic sentence and a UI that edits/displays it.
    /// </summary>
    public class LogicSentenceItemVM : ViewModelBase
    {
        #region fields
        /// <summary>
        /// Currently selected field.
        /// </summary>
        private Field m_selectedField = null;

        /// <summary>
        /// Name of currently selected operator.
        /// </summary>
        private string m_strSelectedOperator;

        /// <summary>
        /// Name of currently selected logic operator.
        /// </summary>
        private string m_strSelectedLogicOperator;

        /// <summary>
        /// The view model used for value control. 
        /// </summary>
        private ValueControlTextVM m_valueControlVM;

        /// <summary>
        /// message showing service.
        /// </summary>
        IMessageBoxService m_messageBoxService;

        /// <summary>
        /// Context menu listing the entries of Fields. A pick from it reaches OnFieldSelected,
        /// which assigns through the SelectedField setter.
        /// </summary>
        private ContextMenuFields m_menuFields;
        #endregion

        #region events

        /// <summary>
        /// Raised when value of SelectedLogicOperator changes.
        /// </summary>
        public event EventHandler SelectedLogicOperatorChanged;
        #endregion

        #region properties

        /// <summary>
        /// The parameter is the element the field menu opens beneath.
        /// </summary>
        public ICommand CmdShowContextMenu { get; }
        /// <summary>
        /// Indicates whether the sentence item has been modified since it was bound. 
        /// </summary>
        public Common.CDirtyIndicator DirtyIndicator { get; } = new Common.CDirtyIndicator();

        /// <summary>
        /// Reference to the root of the sentence tree the sentence item belongs to.
        /// </summary>
        public LogicSentenceGroup SentenceRoot { get; private set; }

        /// <summary>
        /// All available operators.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> Operators { get; private set; }

        /// <summary>
        /// All override fields available. 
        /// </summary>
        public FieldsCollection Fields { get; private set; }

        /// <summary>
        /// Short name of the sentence item.
        /// </summary>
        public string Name
        {
            // Read from the wrapped sentence on every get. No copy is kept here.
            get { return UnderlyingSentence.RowName; }
        }

        /// <summary>
        /// Whether the logic operator may be changed on the current sentence row. 
        /// </summary>
        /// <remarks>The reason this cannot be changed is that it would have no meaning (e.g. when there are
        /// no endings to concatenate).</remarks>
        public bool CanChangeLogicOperator { get; }

        /// <summary>
        /// Currently selected field. 
        /// </summary>
        public Field SelectedField
        {
            get
            {
                return m_selectedField;
            }
            set
            {
                // The backing field must be stored before FilterOperators, because reassigning the
                // filter refreshes the view and the filter reads m_selectedField.
                SetProperty(ref m_selectedField, value, "SelectedField");
                FilterOperators();

                // update the selection of the logic
                UnderlyingSentence.Field = m_selectedField;
                // Operators from the previous field may not exist on the new one, so the choice is
                // dropped. Setting SelectedOperator to null also clears Value and sets
                // ValueControlVM to null.
                UnderlyingSentence.Operator = null;
                SelectedOperator = null;
                DirtyIndicator.IsDirty = true;
            }
        }

        /// <summary>
        /// Currently selected operator. 
        /// </summary>
        public string SelectedOperator
        {
            get
            {
                return m_strSelectedOperator;
            }
            set
            {
                SetProperty(ref m_strSelectedOperator, value, "SelectedOperator");
                // Matched by ordinal name within the current field's operators. This is null when
                // no field is set or no name matches.
                UnderlyingSentence.Operator = UnderlyingSentence.Field?.Operators.FirstOrDefault(x => string.Compare(x.Name, SelectedOperator, StringComparison.Ordinal) == 0);
                // Cleared before CreateValueControlVM, which copies UnderlyingSentence.Value into
                // the new control. A new operator therefore starts with no value.
                UnderlyingSentence.Value = null;
                CreateValueControlVM();
                DirtyIndicator.IsDirty = true;
            }
        }

        /// <summary>
        /// Currently selected logic operator. 
        /// </summary>
        public string SelectedLogicOperator
        {
            get
            {
                return m_strSelectedLogicOperator;
            }
            set
            {
                SetProperty(ref m_strSelectedLogicOperator, value, "SelectedLogicOperator");
                // The description text is mapped back to the enum value, with LogicOperator.None
                // passed as the default. For example, "Or" becomes LogicOperator.Or.
                UnderlyingSentence.LogicOperator = EnumExtensions.FromDescription<LogicOperator>(LogicOperator.None, SelectedLogicOperator, false);

                // raise the event that value should be validated
                SelectedLogicOperatorChanged?.Invoke(this, EventArgs.Empty);
                DirtyIndicator.IsDirty = true;
            }
        }

        /// <summary>
        /// The logic tree node the view model is wrapping. 
        /// </summary>
        public LogicSentenceItem UnderlyingSentence { get; private set; }

        /// <summary>
        /// A view model to the value control for comparison value of currently selected operator.
        /// </summary>
        public ValueControlTextVM ValueControlVM
        {
            get
            {
                return m_valueControlVM;
            }
            set
            {
                SetProperty(ref m_valueControlVM, value, "ValueControlVM");
            }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Creates the view model for sentence item.
        /// </summary>
        /// <param name="fields">Fields sent to the UI. Required to fill in the combobox.</param>
        /// <param name="sentence">The sentence item the view model wraps.</param>
        /// <param name="root">The root of the sentence. Used to determinining whether the item is the fist
        /// item in the list (the item cannot change logic operator then).</param>
        /// <param name="messageBoxService">Message showing service.</param>
        public LogicSentenceItemVM(FieldsCollection fields, LogicSentenceItem sentence, LogicSentenceGroup root, IMessageBoxService messageBoxService)
        {
            Ensure.ParamNotNull(sentence, nameof(sentence));
            Ensure.ParamNotNull(root, nameof(root));
            Ensure.ParamNotNull(fields, nameof(fields));
            Ensure.ParamNotNull(messageBoxService, nameof(messageBoxService));

            // Backing fields are assigned directly instead of through the setters. Loading an
            // existing sentence then keeps its operator and value and leaves DirtyIndicator clean.
            this.m_messageBoxService = messageBoxService;
            this.UnderlyingSentence = sentence;

            this.Fields = fields;
            m_menuFields = new ContextMenuFields(this.Fields);
            m_menuFields.OnFieldSelected += OnFieldSelected;
            // Distinct operator names across all fields. For example, fields with "=", "<" and
            // "=", "Like" give "=", "<", "Like". The default view's filter narrows this to the
            // selected field.
            this.Operators = new System.Collections.ObjectModel.ObservableCollection<string>(
                                this.Fields.GetAllFields().SelectMany(x => x.Operators.Select(y => y.Name)).Distinct());
            FilterOperators();
            CmdShowContextMenu = new RelayCommand<UIElement>(OnShowContextMenu);
            
            this.m_strSelectedLogicOperator = EnumExtensions.ToDescription(sentence.LogicOperator);

            m_selectedField = sentence.Field;
            // Applied again once m_selectedField is set, so the refreshed view shows this field's
            // operators.
            FilterOperators();
            m_strSelectedOperator = sentence.Operator?.Name;

            this.SentenceRoot = root;
            // Reference comparison with the root's first item. It is evaluated only once, here.
            CanChangeLogicOperator = SentenceRoot.GetFirstItem() != this.UnderlyingSentence;

            // Builds the value control from the sentence's existing operator and value.
            CreateValueControlVM();
        }
        #endregion

        #region internal methods

        /// <summary>
        /// Validates the view model.
        /// </summary>
        /// <returns>Validation result.</returns>
        internal ValidationResult Validate()
        {
            if (String.IsNullOrEmpty(this.SelectedLogicOperator) && null != this.SelectedField)
            {
                return new ValidationResult(ValidationResult.ValidationErrorType.FieldNotDefined, Properties.Resources.IDS_ERR_SELECT_AND_OR_MSG);
            }

            // Checks run as field, operator, value. The first failure is returned.
            if (this.SelectedField == null)
            {
                return new ValidationResult(ValidationResult.ValidationErrorType.FieldNotDefined, Properties.Resources.IDS_ERR_SELECT_FIELD_MSG);
            }

            if (string.IsNullOrEmpty(this.SelectedOperator))
            {
                return new ValidationResult(ValidationResult.ValidationErrorType.OperatorNotDefined, Properties.Resources.IDS_ERR_SELECT_OPERATOR_MSG);
            }

            // check the value control
            if (ValueControlVM != null)
            {
                // Reached only when an operator name is selected and a value control exists. With
                // no value control the row is valid.
                return UnderlyingSentence.Operator.ValidateValueControl(ValueControlVM?.Value);
            }
            return new ValidationResult();
        }

        /// <summary>
        /// Filters the operator list to allow only those operators that are supported by current field.
        /// </summary>
        private void FilterOperators()
        {
            // The field is found by ordinal name in Fields, not by reference. When no entry has
            // the selected field's name, every operator is hidden.
            CollectionViewSource.GetDefaultView(Operators).Filter = item =>
            {
                var field = this.Fields.GetAllFields().FirstOrDefault(x => string.Compare(x.Name, m_selectedField?.Name, StringComparison.Ordinal) == 0);
                if (null == field)
                    return false;
                return field.Operators.Any(x => string.Compare(x.Name, item as string, StringComparison.Ordinal) == 0);
            };
        }

        /// <summary>
        /// Creates new value control view model based on the selection. 
        /// </summary>
        private void CreateValueControlVM()
        {
            // Without an operator there is no value cell.
            if (SelectedOperator == null)
            {
                ValueControlVM = null;
            }
            else
            {
                ValueControlFactory factory = new ValueControlFactory(m_messageBoxService);
                ValueControlVM = factory.Create(this.UnderlyingSentence);
                if (ValueControlVM != null)
                {
                    // The value is copied before ValueChanged is subscribed, so building the
                    // control never marks the row dirty. Only later edits do.
                    ValueControlVM.Value = UnderlyingSentence.Value;

                    // mark the view model dirty if the value changes
                    ValueControlVM.ValueChanged += (sender, args) => DirtyIndicator.IsDirty = true;
                }
            }
        }

        private void OnShowContextMenu(UIElement parent)
        {
            try
            {
                // The menu opens directly below the given element.
                m_menuFields.PlacementTarget = parent;
                m_menuFields.Placement = PlacementMode.Bottom;
                m_menuFields.IsOpen = true;
            }
            catch(Exception)
            {

            }
        }

        private void OnFieldSelected(object sender, FieldSelectedEventArgs args)
        {
            try
            {
                Field newField = args.FieldSelected;

                if (null == newField)
                {
                    return;
                }

                // Reference comparison. Re-picking the current field does nothing, so its operator
                // and value are kept.
                if (newField != this.SelectedField)
                {
                    this.SelectedField = args.FieldSelected;
                }
            }
            catch(Exception)
            {

            }
        }

        #endregion
    }
}
