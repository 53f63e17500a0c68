using C2Common;
using C2Wpf.Common.Mvvm;
using EVVEREL.LogicSentenceControl.ViewModel;
using EVVEREL.LogicSentenceControl.ValueControls;

namespace EVVEREL.LogicSentenceControl.ValueControls
{
    /// <summary>
    /// Creates the view model for value control based on control type.
    /// </summary>
    internal class ValueControlFactory
    {
        /// <summary>
        /// message showing service.
        /// </summary>
        IMessageBoxService m_messageBoxService;
        /// <summary>
        /// Constructs the factory and assigns the messageBoxService in the parameter.
        /// </summary>
        /// <param name="messageBoxService">Message showing service.</param>
        public ValueControlFactory(IMessageBoxService messageBoxService)
        {
            // One factory is created per value-control rebuild.
            Ensure.ParamNotNull(messageBoxService, "messageBoxService");
            m_messageBoxService = messageBoxService;
        }

        /// <summary>
        /// Creates the model for value control based on control type in the logic sentence item provided 
        /// as a parameter.
        /// </summary>
        /// <param name="item">The logic sentence being edited</param>
        /// <returns>The view model for the value control.</returns>
        public ValueControlTextVM Create(LogicSentenceItem item)
        {
            // Precondition: item.Operator must not be null. The options check runs first, so a
            // control implementing both interfaces gets the options view model. Any other non-null
            // control gets a plain text box. A null control gives null, meaning no value cell.
            IValueControlOptions control = item.Operator.ValueControl as IValueControlOptions;
            if (control != null)
            {
                return new ValueControlOptionsVM(control, item);
            }

            IValueControlCustom custControl = item.Operator.ValueControl as IValueControlCustom;
            if (custControl != null)
            {
                return new ValueControlCustomVM(custControl, item, this.m_messageBoxService);
            }

            return item.Operator.ValueControl != null ? new ValueControlTextVM(item) : null;
        }
    }
}
