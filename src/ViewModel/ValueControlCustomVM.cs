using C2Wpf.Common.Converters;
using C2Wpf.Common.Mvvm;
using System;
using System.Windows.Input;

namespace EVVEREL.LogicSentenceControl.ViewModel
{
    /// <summary>
    /// Provides a data binding for value control that is rendered as text edit box and edit button.
    /// </summary>
    public class ValueControlCustomVM : ValueControlTextVM
    {
        /// <summary>
        /// message showing service.
        /// </summary>
        IMessageBoxService m_messageBoxService;
        /// <summary>
        /// The underlying control this view model wraps. 
        /// </summary>
        ValueControls.IValueControlCustom m_valueControl;
        /// <summary>
        /// Command to implement edit button.
        /// </summary>
        public ICommand CmdEdit { get; set; }

        /// <summary>
        /// Text to be shown on the button.
        /// </summary>
        public string ButtonCaption { get; }

        /// <summary>
        /// Whether the text in the control may be edited manually through the text box.
        /// </summary>
        public bool IsEditable { get; set; }
        /// <summary>
        /// Creates the view model for the control.
        /// </summary>
        /// <param name="valueControl">The control to wrap.</param>
        /// <param name="model">The sentence being edited.</param>
        /// <param name="messageBoxService">Message showing service.</param>

        public ValueControlCustomVM(ValueControls.IValueControlCustom valueControl, LogicSentenceItem model, IMessageBoxService messageBoxService)
            : base(model)
        {
            C2Common.Ensure.ParamNotNull(messageBoxService, nameof(messageBoxService));

            this.m_messageBoxService = messageBoxService;
            this.m_valueControl = valueControl;
            // Caption and IsEditable are copied once here. Later changes on the control are not
            // picked up.
            this.ButtonCaption = valueControl.ButtonCaption;
            this.IsEditable = valueControl.IsManualEditAllowed;
            // Each click opens the control's Edit with the current value.
            this.CmdEdit = new RelayCommand(OnEditButtonClick);
        }

        /// <summary>
        /// Execute on Edit button click.
        /// </summary>
        private void OnEditButtonClick()
        {
            try
            {
                // The result goes through the Value setter. It is written to the sentence and
                // marks the row dirty even when Edit returns the same value. If Edit throws, Value
                // is left as it was and the error is shown.
                this.Value = this.m_valueControl.Edit(this.Value);
            }
            catch (Exception ex)
            {
                m_messageBoxService.Show(ex, Properties.Resources.IDS_ERROR_EDIT_VALUE);
            }
        }
    }
}
