using C2Common;
using C2Wpf.Common.Mvvm;
using System;

namespace EVVEREL.LogicSentenceControl.ViewModel
{
    /// <summary>
    /// Provides a data binding for value control that is rendered as a text edit box.
    /// </summary>
    public class ValueControlTextVM : ViewModelBase
    {
        /// <summary>
        /// see underlying property
        /// </summary>
        private object m_value;

        /// <summary>
        /// The sentence item whose value is edited.
        /// </summary>
        private LogicSentenceItem m_underlyingSentenceItem;

        /// <summary>
        /// Raised when the value changes.
        /// </summary>
        public event EventHandler ValueChanged;

        /// <summary>
        /// Creates the view model for the control.
        /// </summary>
        /// <param name="model">The sentence being edited.</param>
        public ValueControlTextVM(LogicSentenceItem model)
        {
            // The value is written through to this item on every set.
            Ensure.ParamNotNull(model, nameof(model));
            m_underlyingSentenceItem = model;
        }

        /// <summary>
        /// The comparison value; it is written through to the sentence item.
        /// </summary>
        public object Value
        {
            get
            {
                return m_value;
            }
            set
            {
                // The two lines below run on every set, even when the value is equal. The item is
                // overwritten and listeners such as the row's dirty flag fire.
                SetProperty(ref m_value, value, "Value");
                m_underlyingSentenceItem.Value = value;
                ValueChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }
}
