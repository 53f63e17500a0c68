/*
 * Backs a value editor for an operator whose value control offers predefined options. Value and
 * its write-through to the sentence item come from ValueControlTextVM. This class adds the option
 * strings and an editability flag taken from the wrapped control.
 */
using C2Common;
using C2Wpf.Common.Converters;
using C2Wpf.Common.Mvvm;
using System.Collections.ObjectModel;
using System.Linq;
using EVVEREL.LogicSentenceControl.ValueControls;


namespace EVVEREL.LogicSentenceControl.ViewModel
{
    public class ValueControlOptionsVM : ValueControlTextVM
    {
        #region fields
        /// <summary>
        /// see underlying property
        /// </summary>
        IValueControlOptions m_valueControl;
        /// <summary>
        /// see underlying property
        /// </summary>
        ObservableCollection<string> m_items;
        #endregion

        #region properties

        /// <summary>
        /// available selections
        /// </summary>
        public ObservableCollection<string> Items
        {
            get
            {
                return m_items;
            }
            set
            {
                SetProperty(ref m_items, value, "Items");
            }
        }

        /// <summary>
        /// Whether a manually entered value is allowed. 
        /// </summary>
        public bool IsEditable
        {
            get
            {
                // Read from the wrapped control on each get rather than cached, and no change
                // notification is raised for it.
                return m_valueControl.IsManualEditAllowed;
            }
        }
        #endregion

        public ValueControlOptionsVM(IValueControlOptions valueControl, LogicSentenceItem model) : base(model)
        {
            Ensure.ParamNotNull(valueControl, "valueControl");
            m_valueControl = valueControl;
            // GetOptions is read once here and each option becomes its ToString text, so Items
            // holds display strings and does not follow later changes to the options.
            Items = new ObservableCollection<string>(this.m_valueControl.GetOptions().Select(x => x.ToString()));
        }
    }
}
